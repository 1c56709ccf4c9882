using System;

namespace CALRIBEX.TELRARA.Processing.Document
{
    /// <summary>
    /// Base type so callers can catch any rendering failure in one place.
    /// </summary>
    public class RenderingException: Exception
    {
        public RenderingException() {}
    }

    public class PageAlreadyRenderedException : RenderingException
    {
        /// <summary>
        /// Fixed text; no message is passed through the constructor.
        /// </summary>
        public override string Message
        {
            get
            {
                return "You cannot add new controls when the page is already rendered.";
            }
        }

        public PageAlreadyRenderedException() {}
    }
}
