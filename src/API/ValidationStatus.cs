using System.Collections.Generic;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.API
{
    /// <summary>
    /// A status that carries the validation errors (property path to messages) instead of a message.
    /// </summary>
    public class ValidationStatus : APIStatus
    {
        public ValidationStatus(StatusCode statusCode, ValidationContext result)
            : base(statusCode)
        {
            Errors = result.Errors;
        }

        public IDictionary<string, List<string>> Errors { get; private set; }
    }
}
