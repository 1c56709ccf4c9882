using System;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using CALRIBEX.TELRARA.Adapter;
using CALRIBEX.TELRARA.Adapter.Hibernate;
using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.API.Rest;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.CMS;
using CALRIBEX.TELRARA.Security.AccessPolicy.BuiltIn;
using CALRIBEX.TELRARA.Security.Client;
using MySqlConnector;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    public class FaqDto
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
    }

    /// <summary>
    /// The FAQ items through EntityRestApi: the body is a FaqDto.
    /// </summary>
    public class FaqRestApi : EntityRestApi<FAQItem, FaqDto>
    {
        protected override FaqDto Load(IAPIContext context, ContentPointer pointer, FAQItem instance)
        {
            return new FaqDto { Id = instance.ID, Title = instance.Title, Question = instance.Question, Answer = instance.Answer };
        }

        protected override void Create(IAPIContext context, ContentPointer pointer, FAQItem instance)
        {
            Replace(context, pointer, instance);
        }

        protected override void Update(IAPIContext context, ContentPointer pointer, FAQItem instance)
        {
            instance.Title = ((FaqDto)context.Request.Read(typeof(FaqDto))).Title;
        }

        protected override void Replace(IAPIContext context, ContentPointer pointer, FAQItem instance)
        {
            var dto = (FaqDto)context.Request.Read(typeof(FaqDto));
            instance.Title = dto.Title;
            instance.Question = dto.Question;
            instance.Answer = dto.Answer;
        }

        protected override void Delete(IAPIContext context, ContentPointer pointer, FAQItem instance)
        {
            EntityHelper.Delete(instance);
        }
    }

    public class FaqReadOnlyApi : ReadOnlyEntityAPIHandler<FAQItem, FaqDto>
    {
        protected override FaqDto GetItem(IAPIContext context, FAQItem item)
        {
            return new FaqDto { Id = item.ID, Title = item.Title };
        }
    }

    /// <summary>
    /// The store on MariaDB (as EntityStoreTests) with the FAQ module and two API key clients:
    /// profile "full" (FullAccessPolicy) and "readonly" (ReadOnlyAccessPolicy).
    /// </summary>
    public class RestStore : IDisposable
    {
        private static readonly string Database = "telrara_rest_" + System.Diagnostics.Process.GetCurrentProcess().Id;
        private static readonly string ConnectionString = "Server=127.0.0.1;Database=" + Database + ";User ID=telrara;Password=telrara";

        public readonly string FullKey;
        public readonly string ReadOnlyKey;
        public readonly Guid ItemId;

        public RestStore()
        {
            // Other tests initialize the application anew: the start's mapping step on its configuration.
            TestApplication.EnsureStarted();
            Application.Initialize(TestApplication.Configuration, TestApplication.Configuration.ListenPath);
            typeof(Boot.TELRARAHandler).GetMethod("BuildMapping", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            Application.Current.Mapping.Modules.RegisterModule(typeof(Module.FAQ));
            Application.Current.Mapping.Security.RegisterAccessPolicy<FullAccessPolicy>("full", "Full");
            Application.Current.Mapping.Security.RegisterAccessPolicy<ReadOnlyAccessPolicy>("readonly", "Read only");
            using (var adapter = new NHibernateStorageAdapter())
            {
                ((IImplementableAdapter)adapter).Implement(ConnectionString, true);
            }
            EntityStore.Rollback();
            FullKey = CreateClient("full");
            ReadOnlyKey = CreateClient("readonly");
            var item = new FAQItem { Title = "Z", Question = "q", Answer = "a" };
            item.Save();
            ItemId = item.ID;
            EntityStore.Flush();
        }

        private static string CreateClient(string profile)
        {
            var client = new ApiKeyClient { Name = profile, Profile = profile, IsEnabled = true };
            client.GenerateKey();
            return client.ClientKey;
        }

        public void Dispose()
        {
            EntityStore.Rollback();
            using (var connection = new MySqlConnection(ConnectionString.Replace(Database, "information_schema")))
            {
                connection.Open();
                new MySqlCommand("DROP DATABASE IF EXISTS `" + Database + "`", connection).ExecuteNonQuery();
            }
        }
    }

    [Collection("Application")]
    public class RestApiTests : IClassFixture<RestStore>
    {
        private readonly RestStore _store;

        public RestApiTests(RestStore store)
        {
            _store = store;
        }

        private static FakeHttpContext Send(string method, string path, string key, string body = "", string endpoint = "rest/")
        {
            var headers = new NameValueCollection { { "Content-Type", "application/json" } };
            if (key != null) headers.Add("Authorization", "apikey " + key);
            return PipelineTests.Send(method, "/api/" + endpoint + path, body, headers);
        }

        [Fact]
        public void AnApiKeyClientCreatesQueriesInPagesUpdatesReplacesAndDeletesItems()
        {
            Assert.Equal(200, Send("POST", "FAQItem/new", _store.FullKey, "{\"title\":\"A\",\"question\":\"q\",\"answer\":\"a\"}").Response.StatusCode);
            Assert.Equal(200, Send("POST", "FAQItem/new", _store.FullKey, "{\"title\":\"B\",\"question\":\"q\",\"answer\":\"a\"}").Response.StatusCode);

            var page = Send("GET", "FAQItem?start=1&amount=1", _store.FullKey);
            Assert.Equal("entities 1-1/3", page.Response.Headers["Content-Range"]);
            Assert.Single(JArray.Parse(page.Body));

            string id = (string)JArray.Parse(Send("GET", "FAQItem", _store.FullKey).Body).Single(i => (string)i["title"] == "A")["id"];
            Send("PATCH", "FAQItem/" + id, _store.FullKey, "{\"title\":\"A2\"}");
            Assert.Equal("A2", (string)JObject.Parse(Send("GET", "FAQItem/" + id, _store.FullKey).Body)["title"]);
            Send("PUT", "FAQItem/" + id, _store.FullKey, "{\"title\":\"A3\",\"question\":\"q3\",\"answer\":\"a3\"}");
            Assert.Equal("q3", (string)JObject.Parse(Send("GET", "FAQItem/" + id, _store.FullKey).Body)["question"]);

            Assert.Equal(200, Send("DELETE", "FAQItem/" + id, _store.FullKey).Response.StatusCode);
            Assert.Equal(404, Send("GET", "FAQItem/" + id, _store.FullKey).Response.StatusCode);
            Assert.Equal(2, JArray.Parse(Send("GET", "FAQItem", _store.FullKey).Body).Count);
        }

        [Fact]
        public void AReadOnlyClientMayReadButNotWriteAndNoKeyIsNotAuthenticated()
        {
            Assert.Equal(200, Send("GET", "FAQItem", _store.ReadOnlyKey).Response.StatusCode);
            Assert.Equal(403, Send("POST", "FAQItem/new", _store.ReadOnlyKey, "{\"title\":\"C\",\"question\":\"q\",\"answer\":\"a\"}").Response.StatusCode);
            Assert.Equal(401, Send("GET", "FAQItem", null).Response.StatusCode);
        }

        [Fact]
        public void TheReadOnlyHandlerServesPagedQueriesAndItemsButNoWrites()
        {
            var page = Send("GET", "FAQItem?start=0&amount=1", _store.FullKey, endpoint: "faq/");
            Assert.Equal("entities 0-0/" + JArray.Parse(Send("GET", "FAQItem", _store.FullKey).Body).Count, page.Response.Headers["Content-Range"]);
            Assert.Single(JArray.Parse(page.Body));

            Assert.Equal("Z", (string)JObject.Parse(Send("GET", "FAQItem/" + _store.ItemId, _store.ReadOnlyKey, endpoint: "faq/").Body)["title"]);
            var post = Send("POST", "FAQItem/new", _store.FullKey, "{}", "faq/");
            Assert.Equal(405, post.Response.StatusCode);
            Assert.Equal("GET", post.Response.Headers["Allow"]);
        }
    }
}
