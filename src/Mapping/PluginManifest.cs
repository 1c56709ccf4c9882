using System;

namespace CALRIBEX.TELRARA.Mapping
{
    public class PluginManifest
    {
        #region Public Properties

        /// <summary>
        /// Held as a string name, not a resolved Type.
        /// </summary>
        public String Type { get; set; }

        public string Name { get; set; }

        public string Location { get; set; }

        #endregion 
    }
}
