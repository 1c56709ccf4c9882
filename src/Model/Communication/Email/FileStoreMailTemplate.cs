using System;
using System.Collections.Generic;
using System.Xml;

namespace CALRIBEX.TELRARA.Model.Communication.Email
{
    /// <summary>
    /// E-mail template read from an HTML file whose title becomes the subject and whose whole
    /// markup becomes the body.
    /// </summary>
    public class FileStoreMailTemplate
    {
        public static FileStoreMailTemplate Load(string name)
        {
            FileStoreMailTemplate template = new FileStoreMailTemplate();
            // Path is WorkingDirectory\Templates\E-Mail\<name>.htm, so the file must be
            // well-formed XML.
            string filePath =
                String.Format("{0}\\Templates\\E-Mail\\{1}.htm", Application.Configuration.Environment.WorkingDirectory, name);
            XmlDocument doc = new XmlDocument();
            // No resolver is set, so external DTDs and entities are not fetched while loading.
            doc.XmlResolver = null;
            doc.Load(filePath);

            // Path is case-sensitive and namespace-unaware; an XHTML namespace or a missing title
            // leaves titleNode null and the next lines throw NullReferenceException.
            XmlNode titleNode = doc.SelectSingleNode("html/head/title");

            template.Body = doc.OuterXml;
            template.Subject = titleNode.InnerText;
            template.Name = name;
            return template;
        }
        public virtual string Name
        {
            get;
            set;
        }
        public virtual string Subject
        {
            get;
            set;
        }
        public virtual string Body
        {
            get;
            set;
        }
        public void Queue(object instance)
        {
            
        }
    }
}
