using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.Attribute;
using System.Drawing;

namespace CALRIBEX.TELRARA.Model.CMS
{
    [PersistedEntity]
    public class ItemPublishSettings : PublishSettings
    {
        /// <summary>
        /// Teaser is required and holds at most 8000 characters of HTML.
        /// </summary>
        [PersistedProperty(Length = 8000)]
        [PropertyContext("HtmlAdvanced")]
        [Required]
        public virtual string Teaser { get; set; }

        [PersistedState]
        public virtual OverviewPublishSettings OverviewPublishSettings { get; set; }


        /// <summary>
        /// Set by default on insert with a start date and date limitation enabled.
        /// </summary>
        [PersistedState]
        [PropertyContext("MiniViewContent")]
        public virtual DatePublishSettings Period { get; set; }

        [PersistedState]
        public virtual StyleSettings ThemeSettings { get; set; }

        [PersistedState]
        public virtual HomepagePublishSettings HomePage { get; set; }

        [PersistedState]
        public virtual BannerPublishSettings Banner { get; set; }

        [PersistedState]
        [PropertyContext("MiniViewListFlagsContent")]
        public virtual IList<Theme> Themes { get; set; }
    }

    /// <summary>
    /// Stored inside its owning settings rather than as its own entity.
    /// </summary>
    public class OverviewPublishSettings
    {
        [PersistedState]
        public virtual bool PublishToOverview { get; set; }
    }

    /// <summary>
    /// Colours used for background and font of the owning content or environment.
    /// </summary>
    public class StyleSettings
    {
        [PersistedState]
        public virtual Color BackgroundColor { get; set; }

        [PersistedState]
        public virtual Color FontColor { get; set; }
    }
}
