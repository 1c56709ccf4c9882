using System;
using System.Text;

namespace CALRIBEX.TELRARA.API.Description
{
    public class APIDescription
    {
        public string Title { get; set; }
        public string Version { get; set; }
        public string BaseUri { get; set; }

        /// <summary>
        /// Emits only the RAML 0.8 header block, title, version and base URI, with no resources.
        /// </summary>
        public string ToRaml()
        {
            
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("#%RAML 0.8");
            sb.AppendFormat("title: {0}", Title).AppendLine();
            sb.AppendFormat("version: {0}", Version).AppendLine();
            sb.AppendFormat("baseUri: {0}", BaseUri).AppendLine();

            return sb.ToString();
        }
    }
}
