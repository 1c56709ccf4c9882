namespace CALRIBEX.TELRARA.Config
{
    /// <summary>
    /// A setting the request needs is missing or wrong.
    /// </summary>
    public class ConfigurationException : TELRARAException
    {
        public ConfigurationException(string message) : base(message)
        {
        }
    }
}
