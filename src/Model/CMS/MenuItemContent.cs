using System;

namespace CALRIBEX.TELRARA.Model.CMS
{
    public class MenuItemContent
    {
        /// <summary>
        /// This overload leaves ParentID null; the other sets it, even to Guid.Empty.
        /// </summary>
        public MenuItemContent(Guid id, string label, string url, Type type)
        {
            this.ID = id;
            this.Label = label;
            this.Url = url;
            this.Type = type;
        }

        public MenuItemContent(Guid id, Guid parent, string label, string url, Type type)
        {
            this.ID = id;
            this.ParentID = parent;
            this.Label = label;
            this.Url = url;
            this.Type = type;
        }

        /// <summary>
        /// ID and ParentID stay settable after construction; Type, Label and Url are fixed.
        /// </summary>
        public Guid ID { get; set; }

        public Guid? ParentID { get; set; }

        public Type Type { get; private set; }

        public string Label { get; private set; }

        public string Url { get; private set; }
    }
}
