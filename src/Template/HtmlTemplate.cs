using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Template
{
    /// <summary>
    /// An HTML mail template from the Templates folder of the working directory. The title gives
    /// the subject, &lt;meta name="from" content="..."&gt; the sender and the whole markup the body;
    /// placeholders are written as &lt;% Name %&gt;.
    /// </summary>
    public class HtmlTemplate
    {
        private const string OpeningPattern = "<%";
        private const string ClosingPattern = "%>";

        private static readonly Regex TitlePattern = new Regex(@"<title[^>]*>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex FromPattern = new Regex(@"<meta\s+name\s*=\s*[""']from[""']\s+content\s*=\s*[""']([^""']*)[""']", RegexOptions.IgnoreCase);

        public string From { get; private set; }

        public string Subject { get; private set; }

        public string Body { get; private set; }

        /// <summary>
        /// True when the template file exists.
        /// </summary>
        public static bool Exists(string path)
        {
            return File.Exists(GetFileName(path));
        }

        /// <summary>
        /// Reads the template without filling its placeholders. Throws FileNotFoundException when
        /// it does not exist.
        /// </summary>
        public static HtmlTemplate Load(string name)
        {
            string markup = File.ReadAllText(GetFileName(name));
            Match title = TitlePattern.Match(markup);
            Match from = FromPattern.Match(markup);
            return new HtmlTemplate
            {
                Subject = title.Success ? WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : String.Empty,
                From = from.Success ? WebUtility.HtmlDecode(from.Groups[1].Value.Trim()) : null,
                Body = markup
            };
        }

        /// <summary>
        /// The template with its placeholders filled from the instance's members and the extra
        /// tags; null when the template does not exist.
        /// </summary>
        public static HtmlTemplate Parse(string path, object instance, params TemplateTag[] extraTags)
        {
            if (!Exists(path))
            {
                Logging.TraceWarning(typeof(HtmlTemplate), String.Format("Template '{0}' not found.", GetFileName(path)));
                return null;
            }
            HtmlTemplate template = Load(path);
            template.From = TemplateParser.Parse(template.From, instance, OpeningPattern, ClosingPattern, extraTags);
            template.Subject = TemplateParser.Parse(template.Subject, instance, OpeningPattern, ClosingPattern, extraTags);
            template.Body = TemplateParser.Parse(template.Body, instance, OpeningPattern, ClosingPattern, extraTags);
            return template;
        }

        /// <summary>
        /// {WorkingDirectory}/Templates/{path}; the callers write paths with backslashes, and a name
        /// without extension is taken as an .html file.
        /// </summary>
        private static string GetFileName(string path)
        {
            string relative = path.Replace('\\', System.IO.Path.DirectorySeparatorChar);
            if (!System.IO.Path.HasExtension(relative))
            {
                relative += ".html";
            }
            return System.IO.Path.Combine(Application.Configuration.Environment.WorkingDirectory.FullName, "Templates", relative);
        }
    }
}
