using System;
using System.Diagnostics;
using System.IO;
using System.Web;
using System.Web.Hosting;
using CALRIBEX.TELRARA.Boot;
using CALRIBEX.TELRARA.Config;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// The site's application in an ASP.NET domain of its own, as fastcgi-mono-server4 hosts it, so
    /// that requests go through site/web.config and System.Web (Response.Redirect, page compilation),
    /// which a fake context can't stand in for. The domain's directory holds the site's web.config
    /// and page, with the tests' assemblies as its bin; the application is started on the site's
    /// configuration without a store (not configured), with one more endpoint that redirects to sign in.
    /// </summary>
    public class HostedSite : MarshalByRefObject
    {
        public static HostedSite Create()
        {
            string directory = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site-host");
            Directory.CreateDirectory(directory);
            foreach (string file in new[] { "web.config", "hello.aspx" })
                File.Copy(System.IO.Path.Combine(SiteStore.SiteDirectory, file), System.IO.Path.Combine(directory, file), true);
            if (!Directory.Exists(System.IO.Path.Combine(directory, "bin")))
                Process.Start("ln", "-s .. " + System.IO.Path.Combine(directory, "bin")).WaitForExit();
            var site = (HostedSite)ApplicationHost.CreateApplicationHost(typeof(HostedSite), "/", directory);
            site.Start();
            return site;
        }

        private void Start()
        {
            var configuration = SiteStore.LoadConfiguration();
            configuration.API.Endpoints.Add(new EndpointConfiguration { Path = "secured/", TypeName = typeof(Example.GreetingApi).AssemblyQualifiedName, Securer = "SecuredWithRedirectToLogin" });
            TELRARAHandler.Start(configuration);
        }

        /// <summary>
        /// Sends GET path through HttpRuntime.
        /// </summary>
        public Answer Get(string path)
        {
            var output = new StringWriter();
            var request = new Request(path, output);
            HttpRuntime.ProcessRequest(request);
            return new Answer { Status = request.Status, Location = request.Location, Body = output.ToString() };
        }

        private class Request : SimpleWorkerRequest
        {
            public int Status;
            public string Location;

            public Request(string path, TextWriter output) : base(path, "", output)
            {
            }

            public override void SendStatus(int statusCode, string statusDescription)
            {
                Status = statusCode;
            }

            public override void SendKnownResponseHeader(int index, string value)
            {
                if (index == HeaderLocation) Location = value;
            }
        }
    }

    [Serializable]
    public class Answer
    {
        public int Status;
        public string Location;
        public string Body;
    }

    public class HostedSiteTests
    {
        private static readonly HostedSite Site = HostedSite.Create();

        [Fact]
        public void TheExamplesPageIsCompiledAndServedAtItsEndpoint()
        {
            var answer = Site.Get("api/hello");

            Assert.Equal(200, answer.Status);
            Assert.Contains("<h1>Hello from CALRIBEX.TELRARA.Example</h1>", answer.Body);
        }

        [Fact]
        public void ARedirectingSecurerAnswersWithItsRedirectAloneAndTheInstallRedirectStands()
        {
            var answer = Site.Get("api/secured/greeting");

            Assert.Equal(302, answer.Status);
            Assert.Equal("/api/administration/install", answer.Location);
            Assert.DoesNotContain("Hello", answer.Body);
        }
    }
}
