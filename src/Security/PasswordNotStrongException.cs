using System;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Resources;
namespace CALRIBEX.TELRARA.Security
{
     /// <summary>
    /// Issue that regards the password
    /// </summary>
    public class PasswordIssue
    {
        /// <summary>
        /// Name of the issue
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Description of the issue
        /// </summary>
        public String Description { get; set; }
    }

    /// <summary>
    /// This exception is thrown when the password failes to meet the requirements.
    /// </summary>
    public class PasswordNotStrongException : AccountException
    {
        public IEnumerable<PasswordIssue> Issues { get; private set; }

        /// <summary>
        /// The sequence is stored as given, not copied. A null is kept, and a lazy query runs again
        /// each time Issues is enumerated.
        /// </summary>
        public PasswordNotStrongException(IEnumerable<PasswordIssue> issues)
        {
            Issues = issues;
        }

        public override string Message
        {
            get
            {
                // Stays generic; the specific failures are only available through Issues.
                return "Password does not meet the requirements.";
            }
        }
    }
}
