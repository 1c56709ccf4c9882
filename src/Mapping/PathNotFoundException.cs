/*
 * Exception holding the Path that was not found, readable through the Path property.
 */
namespace CALRIBEX.TELRARA.Mapping
{
    public class PathNotFoundException : TELRARAException
    {
        Path path;
        public PathNotFoundException(Path path) { this.path = path; }
        public Path Path { get { return path; } }

        /// <summary>
        /// Formatted from the resource template with the stored path on each read.
        /// </summary>
        public override string Message { get { return string.Format(CALRIBEX.TELRARA.Resources.ExceptionMessage.PathNotFound, path); } }
    }
}
