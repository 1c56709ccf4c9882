using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Xml.Serialization;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Module.Endpoint;

namespace CALRIBEX.TELRARA.Config
{
    /// <summary>
    /// The site's application configuration (the XML file named in web.config, root element
    /// "application"). Sections left out of the file keep their defaults; FileStore stays null.
    /// </summary>
    [XmlRoot("application")]
    public class ApplicationConfiguration
    {
        public ApplicationConfiguration()
        {
            API = new APIConfiguration();
            Security = new SecurityConfiguration();
            Environment = new EnvironmentConfiguration();
            MailServer = new MailServerConfiguration();
            EntityStore = new EntityStoreConfiguration();
            Administrator = new AdministratorConfiguration();
            Initializers = new List<NameTypeConfiguration>();
        }

        [XmlAttribute("name")]
        public string ApplicationName { get; set; }

        /// <summary>
        /// The path below the web application that the platform serves, without a leading slash
        /// ("api/"); web.config sends every path to the start handler.
        /// </summary>
        [XmlAttribute("listenPath")]
        public string ListenPath { get; set; }

        [XmlElement("api")]
        public APIConfiguration API { get; set; }

        [XmlElement("security")]
        public SecurityConfiguration Security { get; set; }

        [XmlElement("environment")]
        public EnvironmentConfiguration Environment { get; set; }

        [XmlElement("mailServer")]
        public MailServerConfiguration MailServer { get; set; }

        [XmlElement("fileStore")]
        public FileStoreConfiguration FileStore { get; set; }

        [XmlElement("entityStore")]
        public EntityStoreConfiguration EntityStore { get; set; }

        [XmlElement("administrator")]
        public AdministratorConfiguration Administrator { get; set; }

        /// <summary>
        /// IApplicationInitializer implementations the start runs once, in this order.
        /// </summary>
        [XmlArray("initializers"), XmlArrayItem("initializer")]
        public List<NameTypeConfiguration> Initializers { get; set; }

        [XmlElement("mappingStore")]
        public MappingStoreConfiguration MappingStore { get; set; }

        [XmlElement("mediaStore")]
        public MediaStoreConfiguration MediaStore { get; set; }

        /// <summary>
        /// The Nominatim geocoding service; left out, the public service is used.
        /// </summary>
        [XmlElement("nominatim")]
        public NominatimConfiguration Nominatim { get; set; }

        /// <summary>
        /// The WCF services the start adds as routes.
        /// </summary>
        [XmlArray("services"), XmlArrayItem("service")]
        public List<ServiceEndpointConfiguration> Services { get; set; } = new List<ServiceEndpointConfiguration>();

        /// <summary>
        /// The socket server whose connections become JSON-RPC channels; null when the site serves
        /// none.
        /// </summary>
        [XmlElement("socket")]
        public SocketConfiguration Socket { get; set; }

        public static ApplicationConfiguration Load(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                return (ApplicationConfiguration)new XmlSerializer(typeof(ApplicationConfiguration)).Deserialize(stream);
            }
        }

        internal static Type GetType(string typeName)
        {
            return String.IsNullOrEmpty(typeName) ? null : System.Type.GetType(typeName, true);
        }
    }

    public class APIConfiguration
    {
        public APIConfiguration()
        {
            Serializers = new List<NameTypeConfiguration>();
            Endpoints = new List<EndpointConfiguration>();
        }

        [XmlAttribute("sendErrorDetailsInMessageBody")]
        public bool SendErrorDetailsInMessageBody { get; set; }

        /// <summary>
        /// Name is the MIME type, Type the ISerializer that reads and writes it.
        /// </summary>
        [XmlArray("serializers"), XmlArrayItem("serializer")]
        public List<NameTypeConfiguration> Serializers { get; set; }

        [XmlArray("endpoints"), XmlArrayItem("endpoint")]
        public List<EndpointConfiguration> Endpoints { get; set; }
    }

    /// <summary>
    /// One endpoint: its listen path below the application's listen path, the handler type and
    /// the name of an EndpointSecurer (Anonymous, APISecured, Secured, SecuredWithRedirectToLogin).
    /// </summary>
    public class EndpointConfiguration
    {
        [XmlAttribute("path")]
        public string Path { get; set; }

        [XmlAttribute("type")]
        public string TypeName { get; set; }

        [XmlIgnore]
        public Type Type
        {
            get { return ApplicationConfiguration.GetType(TypeName); }
        }

        [XmlAttribute("securer")]
        public string Securer { get; set; }

        /// <summary>
        /// The virtual path of the page that a page handler (AspxPathHandler) serves ("~/hello.aspx").
        /// </summary>
        [XmlAttribute("page")]
        public string Page { get; set; }
    }

    public class SecurityConfiguration
    {
        [XmlAttribute("passwordValidator")]
        public string PasswordValidatorTypeName { get; set; }

        [XmlIgnore]
        public Type PasswordValidatorType
        {
            get { return ApplicationConfiguration.GetType(PasswordValidatorTypeName); }
        }
    }

    public class EnvironmentConfiguration
    {
        public EnvironmentConfiguration()
        {
            WorkingDirectoryPath = "App_Data";
        }

        /// <summary>
        /// Relative paths are taken from the application's base directory (the site root).
        /// </summary>
        [XmlAttribute("workingDirectory")]
        public string WorkingDirectoryPath { get; set; }

        [XmlIgnore]
        public DirectoryInfo WorkingDirectory
        {
            get { return new DirectoryInfo(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, WorkingDirectoryPath)); }
        }
    }

    public class MailServerConfiguration
    {
        public MailServerConfiguration()
        {
            Host = "127.0.0.1";
            Port = 25;
        }

        [XmlAttribute("host")]
        public string Host { get; set; }

        [XmlAttribute("port")]
        public int Port { get; set; }

        [XmlAttribute("from")]
        public string From { get; set; }

        /// <summary>
        /// A new client per call; the caller disposes it.
        /// </summary>
        public SmtpClient GetMailClient()
        {
            return new SmtpClient(Host, Port);
        }
    }

    public class FileStoreConfiguration
    {
        [XmlAttribute("baseUrl")]
        public string BaseUrl { get; set; }
    }

    public class EntityStoreConfiguration
    {
        public EntityStoreConfiguration()
        {
            Adapter = new EntityStoreAdapterConfiguration();
        }

        [XmlAttribute("readonly")]
        public bool Readonly { get; set; }

        [XmlAttribute("defaultSearchMode")]
        public QuickSearchMode DefaultSearchMode { get; set; }

        [XmlElement("adapter")]
        public EntityStoreAdapterConfiguration Adapter { get; set; }
    }

    public class EntityStoreAdapterConfiguration
    {
        public EntityStoreAdapterConfiguration()
        {
            CacheTimeout = 300;
        }

        /// <summary>
        /// The IAdapter implementation that stores the entities.
        /// </summary>
        [XmlAttribute("type")]
        public string TypeName { get; set; }

        [XmlIgnore]
        public Type Type
        {
            get { return ApplicationConfiguration.GetType(TypeName); }
        }

        [XmlAttribute("debug")]
        public bool Debug { get; set; }

        [XmlAttribute("cache")]
        public bool Cache { get; set; }

        /// <summary>
        /// Seconds.
        /// </summary>
        [XmlAttribute("cacheTimeout")]
        public int CacheTimeout { get; set; }
    }

    public class AdministratorConfiguration
    {
        [XmlAttribute("email")]
        public string Email { get; set; }
    }

    public class MappingStoreConfiguration
    {
        [XmlElement("adapter")]
        public MappingStoreAdapterConfiguration Adapter { get; set; }
    }

    public class MediaStoreConfiguration
    {
        /// <summary>
        /// The IMediaStore implementation.
        /// </summary>
        [XmlAttribute("type")]
        public string TypeName { get; set; }

        public IMediaStore CreateMediaStoreAdapter()
        {
            if (String.IsNullOrEmpty(TypeName)) throw new ConfigurationErrorException("mediaStore type is not set.");
            return (IMediaStore)Activator.CreateInstance(ApplicationConfiguration.GetType(TypeName));
        }
    }

    public class NominatimConfiguration
    {
        /// <summary>
        /// The service's base address, ending in "/" (e.g. "http://127.0.0.1:8085/").
        /// </summary>
        [XmlAttribute("url")]
        public string Url { get; set; }
    }

    public class SocketConfiguration
    {
        /// <summary>
        /// The port on 127.0.0.1.
        /// </summary>
        [XmlAttribute("port")]
        public int Port { get; set; }
    }
}
