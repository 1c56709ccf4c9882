using System;
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Collects the validation errors of one validation run, grouped by property path. A message
    /// for the entity as a whole goes under the empty path.
    /// </summary>
    public class ValidationContext
    {
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        /// <summary>
        /// Adds an error for the property at propertyPath; a path can collect several messages.
        /// </summary>
        public void Add(string propertyPath, string message)
        {
            string key = propertyPath ?? String.Empty;
            List<string> messages;
            if (!_errors.TryGetValue(key, out messages))
            {
                messages = new List<string>();
                _errors.Add(key, messages);
            }
            messages.Add(message);
        }

        /// <summary>
        /// True once any error was added; the entity then did not pass validation.
        /// </summary>
        public bool HasErrors
        {
            get { return _errors.Count > 0; }
        }

        /// <summary>
        /// The messages per property path, in the order they were added.
        /// </summary>
        public IDictionary<string, List<string>> Errors
        {
            get { return _errors; }
        }
    }
}
