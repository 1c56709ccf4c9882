using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CMS
{
    public class MenuPublishSettings
    {
        /// <summary>
        /// Menu item and title can only be set while publishing to the menu is on.
        /// </summary>
        [DynamicEnumerator]
        [PersistedState]
        [ConditionalAvailability("PublishToMenu", true)]
        public virtual MenuItem MenuItem { get; set; }

        /// <summary>
        /// The title is required when available and is used as the settings' display text.
        /// </summary>
        [ConditionalAvailability("PublishToMenu", true)]
        [PersistedState]
        [Required]
        public virtual string MenuTitle { get; set; }

        [PersistedState]
        public virtual bool PublishToMenu { get; set; }
    }
}
