using System;
using CALRIBEX.TELRARA.Resources;

namespace CALRIBEX.TELRARA.Security
{
	public class AccountException : SecurityException
	{
		public AccountException()
		{
		}

		public AccountException(string message) : base(message)
		{
		}

		public AccountException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

    public class AccountExpiredException : AccountException
    {
        /// <summary>
        /// Message is fixed and ignores any text; this class only has the parameterless
        /// constructor, so no caller message reaches the base.
        /// </summary>
        public override string Message
        {
            get { return "Your password has been expired"; }
        }
    }

	[Serializable]
	public class AccountLockedOutException : AccountException
	{

        public override string Message
        {
            get
            {
                // Read from ExceptionMessage on each access rather than a literal, unlike the
                // sibling exceptions.
                return ExceptionMessage.AccountLockedOutException;
            }
        }
	}

    [Serializable]
    public class AccountNotApprovedException : AccountException
    {
        public override string Message
        {
            get { return "Account not approved"; }
        }
    }

	[Serializable]
	public class AccountNotExistException : AccountException
	{	

        public override string Message
        {
            get
            {
                return ExceptionMessage.AccountNotExistException;
            }
        }
	}
}
