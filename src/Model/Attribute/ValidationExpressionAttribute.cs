namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Regular expression a property's value must match, with the message shown when it does not.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class ValidationExpressionAttribute : MappingAttribute
    {
        public string Expression { get; private set; }

        public string Message { get; private set; }

        /// <summary>
        /// True unless set false (as callers do), in which case an empty value is not checked.
        /// </summary>
        public bool Required { get; set; }

        public ValidationExpressionAttribute(string expression, string message)
        {
            Expression = expression;
            Message = message;
            Required = true;
        }
    }
}
