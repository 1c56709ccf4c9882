using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Security.Client;
using CALRIBEX.TELRARA.Security.Principal;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// The example's FAQ APIs as site/telrara.config serves them (rest/: FaqRestApi, faq/: the entity
    /// store format FaqFormat, both APISecured) in the application as the site starts it, with keys
    /// made as the README says (site/apikey: ApiKeys.Create) for the example's policies.
    /// </summary>
    [Collection("EntityStore")]
    public class RestApiTests : IClassFixture<SiteStoreFixture>, IDisposable
    {
        /// <summary>
        /// Allows everything on every type, but no entity store format.
        /// </summary>
        private class RestOnlyPolicy : Security.AccessPolicy.AccessPolicy
        {
            protected override void Set()
            {
                // FullControl on every type still gives no entity store format access, so faq/
                // answers 403 for this policy.
                AllowAll(AuthorizationLevel.FullControl);
            }
        }

        public void Dispose()
        {
            // Undoes unflushed work so it cannot leak into other tests sharing the fixture store.
            EntityStore.Rollback();
        }

        private static string Key(string profile)
        {
            // The Guid keeps key names unique across tests that share the store.
            return "apikey " + Example.ApiKeys.Create(profile + " " + Guid.NewGuid(), profile);
        }

        private static string Item(string title)
        {
            // The JSON is built by concatenation, so a title must not contain quotes or
            // backslashes.
            return "{\"title\":\"" + title + "\",\"question\":\"q\",\"answer\":\"a\"}";
        }

        private static FakeHttpContext Send(string method, string path, string authorization, string body = "")
        {
            var headers = new NameValueCollection { { "Content-Type", "application/json" } };
            // A null authorization sends no header at all. That gives 401, where a bad key gives
            // 403.
            if (authorization != null) headers.Add("Authorization", authorization);
            return PipelineTests.Send(method, "/api/" + path, body, headers);
        }

        [Fact]
        public void AKeyGetsThePolicyOfItsProfileAndAWrongKeyOrNoKeyGetsNothing()
        {
            string full = Key("full"), readOnly = Key("readonly");

            // Only the full profile may create. A read-only key is authenticated but refused, so
            // it gets 403 rather than 401.
            Assert.Equal(200, Send("POST", "rest/FAQItem/new", full, Item("A")).Response.StatusCode);
            Assert.Equal(200, Send("GET", "rest/FAQItem", readOnly).Response.StatusCode);
            Assert.Equal(403, Send("POST", "rest/FAQItem/new", readOnly, Item("B")).Response.StatusCode);
            Assert.Equal(403, Send("GET", "rest/FAQItem", "apikey wrong").Response.StatusCode);
            Assert.Equal(401, Send("GET", "rest/FAQItem", null).Response.StatusCode);
        }

        [Fact]
        public void TheRestApiCreatesQueriesInPagesUpdatesReplacesAndDeletesItems()
        {
            string key = Key("full");
            // Counted first because the shared store may already hold items from other tests.
            int count = JArray.Parse(Send("GET", "rest/FAQItem", key).Body).Count;
            Assert.Equal(200, Send("POST", "rest/FAQItem/new", key, Item("Rest A")).Response.StatusCode);
            Assert.Equal(200, Send("POST", "rest/FAQItem/new", key, Item("Rest B")).Response.StatusCode);

            // start is zero-based and the range is inclusive: start=1 with amount=1 gives
            // "entities 1-1/total".
            var page = Send("GET", "rest/FAQItem?start=1&amount=1", key);
            Assert.Equal("entities 1-1/" + (count + 2), page.Response.Headers["Content-Range"]);
            Assert.Single(JArray.Parse(page.Body));

            string id = (string)JArray.Parse(Send("GET", "rest/FAQItem", key).Body).Single(i => (string)i["title"] == "Rest A")["id"];
            // PATCH changes only the fields sent, so question stays "q". PUT below replaces every
            // field.
            Send("PATCH", "rest/FAQItem/" + id, key, "{\"title\":\"Rest A2\"}");
            var patched = JObject.Parse(Send("GET", "rest/FAQItem/" + id, key).Body);
            Assert.Equal("Rest A2", (string)patched["title"]);
            Assert.Equal("q", (string)patched["question"]);
            Send("PUT", "rest/FAQItem/" + id, key, "{\"title\":\"Rest A3\",\"question\":\"q3\",\"answer\":\"a3\"}");
            Assert.Equal("q3", (string)JObject.Parse(Send("GET", "rest/FAQItem/" + id, key).Body)["question"]);

            Assert.Equal(200, Send("DELETE", "rest/FAQItem/" + id, key).Response.StatusCode);
            Assert.Equal(404, Send("GET", "rest/FAQItem/" + id, key).Response.StatusCode);
            // Rest B is still there, so one more than the starting count remains.
            Assert.Equal(count + 1, JArray.Parse(Send("GET", "rest/FAQItem", key).Body).Count);
        }

        [Fact]
        public void TheStoreFormatServesPagedQueriesAndItemsToThePoliciesThatAllowIt()
        {
            string key = Key("full");
            Send("POST", "rest/FAQItem/new", key, Item("Format"));
            var items = JArray.Parse(Send("GET", "rest/FAQItem", key).Body);

            // The read-only key may read through the store format, and start=0 with amount=1 gives
            // "entities 0-0/N".
            var page = Send("GET", "faq/FAQItem?start=0&amount=1", Key("readonly"));
            Assert.Equal("entities 0-0/" + items.Count, page.Response.Headers["Content-Range"]);
            Assert.Single(JArray.Parse(page.Body));
            string id = (string)items.First(i => (string)i["title"] == "Format")["id"];
            Assert.Equal("Format", (string)JObject.Parse(Send("GET", "faq/FAQItem/" + id, key).Body)["title"]);
            var post = Send("POST", "faq/FAQItem/new", key, Item("No"));
            // The format serves reads only, so POST gets 405 with Allow: GET.
            Assert.Equal(405, post.Response.StatusCode);
            Assert.Equal("GET", post.Response.Headers["Allow"]);

            // The profile is registered before a key naming it is made.
            Application.Current.Mapping.Security.RegisterAccessPolicy<RestOnlyPolicy>("restonly", "REST only");
            string restOnly = Key("restonly");
            Assert.Equal(200, Send("GET", "rest/FAQItem", restOnly).Response.StatusCode);
            Assert.Equal(403, Send("GET", "faq/FAQItem", restOnly).Response.StatusCode);
        }

        [Fact]
        public void OptionsOnTheStoreFormatNeedsNoLevelOnTheContent()
        {
            // OPTIONS succeeds with a read-only key because it needs no level on the content.
            Assert.Equal(200, Send("OPTIONS", "faq/FAQItem", Key("readonly")).Response.StatusCode);
        }

        [Fact]
        public void WrongBasicPasswordsAreCountedTillTheUserIsLockedOut()
        {
            // The Guid keeps the user name unique, and IsApproved makes the password the only
            // thing checked.
            var user = new User { UserName = "ann " + Guid.NewGuid(), EmailAddress = "ann@telrara.example", IsApproved = true, Profile = "full" };
            user.ChangePassword("correct horse", false);
            user.Save();
            // The user is reached through an enabled basic client.
            new BasicApiClient { Name = "basic " + Guid.NewGuid(), IsEnabled = true, Users = new List<User> { user } }.Save();
            EntityStore.Flush();
            // Basic credentials are "user:password" in UTF-8, then Base64.
            Func<string, string> basic = password => "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user.UserName + ":" + password));

            Assert.Equal(200, Send("GET", "rest/FAQItem", basic("correct horse")).Response.StatusCode);
            // Five wrong passwords in a row. After them even the correct one is refused, so the
            // account is locked out.
            for (int i = 0; i < 5; i++)
                Assert.Equal(403, Send("GET", "rest/FAQItem", basic("wrong")).Response.StatusCode);
            Assert.Equal(403, Send("GET", "rest/FAQItem", basic("correct horse")).Response.StatusCode);
        }
    }
}
