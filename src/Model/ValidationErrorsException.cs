using CALRIBEX.TELRARA.Resources;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// An entity did not pass validation; Result holds the errors that were found.
    /// </summary>
    public class ValidationErrorsException : ModelException
    {
        public ValidationErrorsException(ValidationContext result)
            : base(ExceptionMessage.ValidationErrorsException)
        {
            Result = result;
        }

        public ValidationContext Result { get; private set; }
    }
}
