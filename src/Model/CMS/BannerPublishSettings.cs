using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CMS
{
    public class BannerPublishSettings
    {
        [PersistedState]
        public virtual bool PublishToBanner { get; set; }

        [DynamicEnumerator, PersistedState]
        public virtual EnvironmentPublishSettings Banner { get; set; }

        /// <summary>
        /// The string must match the PublishToBanner property name; renaming that property without
        /// updating both slogan attributes silently breaks the condition.
        /// </summary>
        [PersistedState, Required, ConditionalAvailability("PublishToBanner", true)]
        public virtual string SloganLine1 { get; set; }

        [PersistedState, Required, ConditionalAvailability("PublishToBanner", true)]
        public virtual string SloganLine2 { get; set; }
    }
}
