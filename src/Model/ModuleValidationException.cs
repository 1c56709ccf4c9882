namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// A module's requirements on the loaded model are not met.
    /// </summary>
    public class ModuleValidationException : ModelException
    {
        public ModuleValidationException(string message)
            : base(message)
        {
        }
    }
}
