/*
 * String constants that name modules and insert paths.
 */
namespace CALRIBEX.TELRARA.Model
{
    public static class ModuleName
    {
        /// <summary>
        /// The first two values use the InsertPath_ prefix and the other five use Module_, so the
        /// constants are not all of one kind.
        /// </summary>
        public const string HISTORY = "InsertPath_History";
        public const string APPLICATION = "InsertPath_Application";
        public const string ADMINISTRATION = "Module_Administration";
        public const string CMS = "Module_CMS";
        public const string ARCHIVE = "Module_Archive";
        public const string ACCOUNTING = "Module_Accounting";        
        public const string WEBSHOP = "Module_Webshop";
    }
}
