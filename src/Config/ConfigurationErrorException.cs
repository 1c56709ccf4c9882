using CALRIBEX.TELRARA.Resources;

namespace CALRIBEX.TELRARA.Config
{
    /// <summary>
    /// The configuration cannot be used; the reason goes into the standard message.
    /// </summary>
    public class ConfigurationErrorException : TELRARAException
    {
        public ConfigurationErrorException(string reason)
            : base(string.Format(ExceptionMessage.ConfigurationErrorException, reason))
        {
        }
    }
}
