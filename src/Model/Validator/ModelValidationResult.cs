using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.Validator
{
    /// <summary>
    /// What the modules' Validate found wrong with the model.
    /// </summary>
    public class ModelValidationResult
    {
        private readonly List<string> _errors = new List<string>();

        public IEnumerable<string> Errors
        {
            get { return _errors.AsReadOnly(); }
        }

        public bool IsValid
        {
            get { return _errors.Count == 0; }
        }

        public void AddError(string message)
        {
            _errors.Add(message);
        }
    }
}
