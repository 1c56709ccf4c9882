using System;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.CMS;
using CALRIBEX.TELRARA.Model.FileStore;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// The entity store in the application as the site starts it.
    /// </summary>
    [Collection("EntityStore")]
    public class SiteStoreTests : IClassFixture<SiteStoreFixture>, IDisposable
    {
        public void Dispose()
        {
            EntityStore.Rollback();
        }

        [Fact]
        public void AnAttachmentAddedToAStoredEntityIsWrittenAtOnceAndListed()
        {
            var item = new FAQItem { Title = "Attached", Question = "q", Answer = "a" };
            item.Save();
            EntityStore.Flush();

            EntityHelper.AddAttachment(item, "notes.txt", null, new byte[] { 1, 2, 3 });
            EntityStore.Rollback();

            var attachment = FileStore.AttachmentStore.Get(item.ID).Single();
            Assert.Equal("notes.txt", attachment.FileName);
            Assert.Equal(new byte[] { 1, 2, 3 }, FileStore.Read(attachment.FileLocation));
            Assert.Equal(EntityHistoryType.Create, EntityHistory.GetChanges(attachment).Single().Type);
        }

        [Fact]
        public void ACrmClientIsStoredBesideAnApiClientInATableOfItsOwn()
        {
            var apiClient = new Security.Client.ApiKeyClient { Name = "shop", Profile = "full", IsEnabled = true };
            apiClient.GenerateKey();
            var client = new Model.CRM.Client { Naam = "Acme" };
            client.Save();
            EntityStore.Flush();

            Assert.Equal("Acme", EntityStore.Query<Model.CRM.Client>().Single(i => i.ID == client.ID).Naam);
            Assert.DoesNotContain(EntityStore.Query<Model.CRM.Client>().ToList(), i => i.ID == apiClient.ID);
            Assert.Equal("shop", EntityStore.Load<Security.Client.ApiKeyClient>(apiClient.ID).Name);
        }
    }
}
