using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CRM;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Module;


namespace CALRIBEX.TELRARA.Model.CMS
{
    /// <summary>
    /// Site-wide details held as static properties, so there is one set per application.
    /// </summary>
    [ModuleItem("CMS"), PersistedEntity]
    public static class WebSite
    {
        [PersistedState]
        public static string Name { get; set; }
        [PersistedState]
        public static Address Address { get; set; }

        [PersistedState]
        public static SocialMedia SocialMedia { get; set; }

        [PersistedState]
        public static CRM.Communication Communication { get; set; }
    }
}
