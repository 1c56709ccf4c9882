using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Processing.Document
{
    public class DocumentMetaData
    {
        public DocumentMetaData()
        {
            Keywords = new List<string>();
        }

        public string Title { get; set; }
        public string Subject { get; set; }
        public string Author { get; set; }
        public string Creator { get; set; }
        /// <summary>
        /// The list is created once and cannot be replaced, only filled.
        /// </summary>
        public List<string> Keywords { get; private set; }
    }
}
