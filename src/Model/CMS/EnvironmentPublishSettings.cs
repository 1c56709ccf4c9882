using System;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CMS
{
    [PersistedEntity]
    public class EnvironmentPublishSettings : PublishSettings
    {
        [PersistedState]
        public virtual string Title { get; set; }

        [PersistedProperty(Length = Int32.MaxValue)]
        [PropertyContext("HtmlBasic")]
        public virtual string Description { get; set; }

        /// <summary>
        /// The content type is the lookup key for these settings, so it is not offered for editing.
        /// </summary>
        [AvailablePermission(Security.AuthorizationLevel.None)]
        [PersistedState]
        public virtual Type Type { get; set; }

        [PersistedState]
        public virtual EnvironmentHomepagePublishSettings Homepage { get; set; }

        [PersistedState]
        public virtual StyleSettings Style { get; set; }

        /// <summary>
        /// Prefers the menu title, then the type name; with neither, returns an empty string rather
        /// than null.
        /// </summary>
        public override string ToString()
        {
            if (Menu != null && !string.IsNullOrEmpty(Menu.MenuTitle))
            {
                return Menu.MenuTitle;
            }
            else if (Type == null)
            {
                return "";
            }
            else
            {
                return Type.Name;
            }
        }
    }
}
