using System;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CMS
{
    [PersistedEntity]
    public class PublishSettings : StorableObject
    {
        [PersistedState]
        public virtual MenuPublishSettings Menu { get; set; }

        /// <summary>
        /// Numbering starts at 10000 and rises by 1, so the first published item's URL is
        /// "~/10000.htm".
        /// </summary>
        [PersistedGeneratedIdentifier(StartIndex = 10000, Seed = 1)]
        protected internal virtual int PublishID { get; protected set; }

        /// <summary>
        /// The URL depends only on the generated number, so it stays fixed when titles change.
        /// </summary>
        public virtual string GetUrl()
        {
            return String.Format("~/{0}.htm", PublishID);
        }
    }
}
