using System;

namespace CALRIBEX.TELRARA.API
{
    /// <summary>
    /// Wraps a client-requested format and reports the concrete MIME type of the serializer
    /// actually chosen, which can differ from the requested wildcard.
    /// </summary>
    public class SupportedCommunicationFormat : ISupportedCommunicationFormat
    {
        private ICommunicationFormat _innerFormat;
        private String _realName;

        public SupportedCommunicationFormat(ICommunicationFormat innerFormat, string realName)
        {
            _innerFormat = innerFormat;
            _realName = realName;
        }

        public bool HasValue(string value)
        {
            return _innerFormat.HasValue(value);
        }

        public string GetValue(string value)
        {
            return _innerFormat.GetValue(value);
        }

        public string MimeType
        {
            get { return _realName; }
        }

        public string Version
        {
            get { return _innerFormat.Version; }
        }

        public override string ToString()
        {
            return MimeType;
        }


        public bool IsExactMatch
        {
            get { return string.Equals(MimeType, _innerFormat.MimeType, StringComparison.InvariantCultureIgnoreCase); }
        }
    }
}
