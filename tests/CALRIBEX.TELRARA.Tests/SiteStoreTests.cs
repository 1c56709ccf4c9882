using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using CALRIBEX.TELRARA.Adapter.Hibernate;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Accounting;
using CALRIBEX.TELRARA.Model.Accounting.Billing;
using CALRIBEX.TELRARA.Model.Accounting.Billing.BookingLine;
using CALRIBEX.TELRARA.Model.Accounting.Daybook;
using CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine;
using CALRIBEX.TELRARA.Model.CRM;
using CALRIBEX.TELRARA.Model.Sales;
using CALRIBEX.TELRARA.Model.Sales.Shop;
using CALRIBEX.TELRARA.Model.CMS;
using CALRIBEX.TELRARA.Model.Communication.Email;
using CALRIBEX.TELRARA.Model.FileStore;
using CALRIBEX.TELRARA.Model.ProductManagement;
using CALRIBEX.TELRARA.Model.Statistics;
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
            // Undoes unflushed work so it cannot leak into later tests sharing the fixture store.
            EntityStore.Rollback();
        }

        [Fact]
        public void AnAttachmentAddedToAStoredEntityIsWrittenAtOnceAndListed()
        {
            var item = new FAQItem { Title = "Attached", Question = "q", Answer = "a" };
            item.Save();
            EntityStore.Flush();

            // No flush follows, yet the attachment survives the rollback. So it is written at
            // once, outside the unit of work.
            EntityHelper.AddAttachment(item, "notes.txt", null, new byte[] { 1, 2, 3 });
            EntityStore.Rollback();

            var attachment = FileStore.AttachmentStore.Get(item.ID).Single();
            Assert.Equal("notes.txt", attachment.FileName);
            Assert.Equal(new byte[] { 1, 2, 3 }, FileStore.Read(attachment.FileLocation));
            // Adding the attachment logs exactly one Create history entry.
            Assert.Equal(EntityHistoryType.Create, EntityHistory.GetChanges(attachment).Single().Type);
        }

        [Fact]
        public void TheSiteServesAnAttachmentAResizedMediaImageAndTheZipOfTheAttachments()
        {
            var item = new FAQItem { Title = "Served", Question = "q", Answer = "a" };
            item.Save();
            EntityStore.Flush();
            var notes = EntityHelper.AddAttachment(item, "notes.txt", null, new byte[] { 1, 2, 3 });
            // Same file name again. In the zip it becomes "notes (1).txt".
            EntityHelper.AddAttachment(item, "notes.txt", null, new byte[] { 4 });
            // 800 x 400 is 2:1, the same ratio as the 200 x 100 size asked below, and the served
            // image must be exactly that size.
            var photo = FileStore.ArtworkStore.AddArtwork(item, "photo.png", FileStoreTests.Picture(800, 400));
            EntityStore.Flush();

            var attachment = PipelineTests.Send("GET", notes.Url);
            Assert.Equal(200, attachment.Response.StatusCode);
            Assert.Equal(new byte[] { 1, 2, 3 }, ((FakeResponse)attachment.Response).Body.ToArray());
            Assert.Equal("attachment; filename=\"notes.txt\"", attachment.Response.Headers["Content-Disposition"]);
            Assert.NotNull(attachment.Response.Headers["Last-Modified"]);

            var media = PipelineTests.Send("GET", photo.GetAlternateSize(200, 100));
            Assert.Equal("image/png", media.Response.ContentType);
            using (var image = Image.FromStream(new MemoryStream(((FakeResponse)media.Response).Body.ToArray())))
                Assert.Equal(new Size(200, 100), image.Size);

            // The download-all link is relative, so /api/ is put in front.
            var package = PipelineTests.Send("GET", "/api/" + FileStore.AttachmentStore.GetDownloadAllLink(item.ID, null));
            Assert.Equal("application/zip", package.Response.ContentType);
            using (var zip = Ionic.Zip.ZipFile.Read(new MemoryStream(((FakeResponse)package.Response).Body.ToArray())))
                Assert.Equal(new[] { "notes (1).txt", "notes.txt" }, zip.EntryFileNames.OrderBy(n => n));
        }

        [Fact]
        public void AnAddressSavedWithoutALocationIsGeocoded()
        {
            var stub = GisTests.StartNominatim();
            try
            {
                var address = new Address { Street = "Dam", Number = "1", ZipCode = "1012 JS", City = "Amsterdam", Country = new Country { Code = "NL", Name = "Nederland" } };
                EntityHelper.Save(address.Country);
                EntityHelper.Save(address);
                EntityStore.Flush();
                EntityStore.Rollback();

                // Compared to 3 decimals.
                Assert.Equal(52.373, EntityStore.Query<Address>().Single(i => i.ID == address.ID).Location.Latitude, 3);
            }
            finally
            {
                // The stub process is killed even when the asserts fail.
                stub.Kill();
            }
        }

        [Fact]
        public void AHitAtMidnightCountsInTheDayItStartsAndARangeWithoutHitsCountsNone()
        {
            StatisticGroup.Hit("midnight", new DateTime(2014, 3, 3, 12, 0, 0));
            // Exactly midnight of 4 March. The 4 to 5 March range counts only this hit, not the
            // noon hit on the 3rd.
            StatisticGroup.Hit("midnight", new DateTime(2014, 3, 4));
            EntityStore.Flush();

            Assert.Equal(1, StatisticGroup.GetStatisticsCount("midnight", new DateTime(2014, 3, 4), new DateTime(2014, 3, 5)));
            // A range without hits gives 0.
            Assert.Equal(0, StatisticGroup.GetStatisticsCount("midnight", new DateTime(2015, 1, 1), new DateTime(2015, 2, 1)));
        }

        [Fact]
        public void APollOffersACollectionsElementsLoadsAnswersOfUnregisteredTypesAndCountsAVoterOnce()
        {
            var sender = new AuthorizedSender { EmailAddress = "jan@telrara.example", FriendlyName = "Jan" };
            var discount = new Discount { Code = "D10", Name = "Ten", Percentage = 10 };
            EntityHelper.Save(sender);
            EntityHelper.Save(discount);
            EntityStore.Flush();
            var list = new Example.Newsletter { Name = "News" };
            var type = new CustomerType { Code = "C", Name = "Regular" };
            // VotedEntities starts as an empty list.
            var senders = new Model.Poll.Poll { EntityType = typeof(Example.Newsletter), AnswerPath = "AuthorizedSenders", Question = "Who?", VotedEntities = new List<IEntity>() };
            var discounts = new Model.Poll.Poll { EntityType = typeof(CustomerType), AnswerPath = "Discount", Question = "Which?", VotedEntities = new List<IEntity>() };

            // Answer values are the IDs of the stored senders.
            Assert.Contains(senders.GetAnswers(), a => (Guid)a.Value == sender.ID);
            senders.UpdateValues(list, new List<Guid> { sender.ID });
            // The same vote twice still leaves one sender in the list and one voter in
            // VotedEntities.
            senders.UpdateValues(list, new List<Guid> { sender.ID });
            discounts.UpdateValue(type, discount.ID);

            Assert.Equal(new[] { sender.ID }, list.AuthorizedSenders.Select(i => i.ID));
            Assert.Equal(new IEntity[] { list }, senders.VotedEntities);
            Assert.Equal(discount.ID, type.Discount.ID);
        }

        [Fact]
        public void ASiteMessagesReplyOfSomeLinesOfHtmlIsStoredWhole()
        {
            var message = new SiteMessage { Subject = "Opening hours", Message = "<p>When are you open?</p>" };
            EntityHelper.Save(message);
            // Each line is 84 characters, so the reply is 420 characters and must come back
            // unchanged.
            var reply = String.Concat(Enumerable.Repeat("<p>We are open from nine to five on weekdays and from ten to four on Saturdays.</p>\n", 5));

            message.SendReply(reply);
            EntityStore.Flush();
            EntityStore.Rollback();

            Assert.Equal(reply, EntityStore.Load<SiteMessage>(message.ID).Reply);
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
            // The Client query must not return the API client, since the two are kept in separate
            // tables.
            Assert.DoesNotContain(EntityStore.Query<Model.CRM.Client>().ToList(), i => i.ID == apiClient.ID);
            Assert.Equal("shop", EntityStore.Load<Security.Client.ApiKeyClient>(apiClient.ID).Name);
        }
    
        [Fact]
        public void AnArticleSavedWithoutPublishSettingsGetsDefaultsAndIsFoundByItsPublishId()
        {
            var article = new Article { Title = "News", Content = "<p>Hi</p>" };
            article.Save();
            EntityStore.Flush();
            EntityStore.Rollback();

            string url = EntityStore.Load<Article>(article.ID).PublishSettings.GetUrl();
            // Drops the first 2 and last 4 characters of the URL: an 11-character URL ending
            // "10000" plus 4 characters gives Substring(2, 5) = "10000".
            int publishId = int.Parse(url.Substring(2, url.Length - 6));
            // Publish IDs are 10000 or more. The URL is passed as the failure message.
            Assert.True(publishId >= 10000, url);
            Assert.Equal(article.ID, ContentManager.GetContentByID<Article>(publishId).ID);
            Assert.Equal(article.ID, ContentManager.GetContentByID(publishId).ID);
        }

        [Fact]
        public void TheTestProductsAreStored()
        {
            Model.ProductManagement.Product.AddTestProducts();
            EntityStore.Flush();

            // AddTestProducts stores 200 products whose names start with "Product ".
            Assert.Equal(200, EntityStore.Query<Model.ProductManagement.Product>().Count(i => i.Name.StartsWith("Product ")));
        }

        [Fact]
        public void ACustomersFirstBasketIsStoredAtOnce()
        {
            var customer = new Customer { FirstName = "Ada", LastName = "Lovelace" };
            customer.Save();
            EntityStore.Flush();

            var basket = EntityStore.Load<Customer>(customer.ID).GetShoppingBasket();
            // Rolled back without a flush, yet the basket is found below, so GetShoppingBasket
            // stores a customer's first basket at once.
            EntityStore.Rollback();

            Assert.Equal(customer.ID, EntityStore.Load<ShoppingBasket>(basket.ID).Customer.ID);
        }

        [Fact]
        public void AnOutgoingInvoiceBooksItsLinesAndCarriesItsPdfFromItsFirstSave()
        {
            // The VAT, sales daybook and debtor queried below must already be in the store.
            Administration.CreateAdministration("Invoicing", "NL01BANK0123456789");
            EntityStore.Flush();
            EntityStore.Rollback();
            var vat = EntityStore.Query<Vat>().First(i => i.Percentage == 21);
            var invoice = new OutgoingInvoice
            {
                Debitor = EntityStore.Query<Model.CRM.Client>().First(i => i.Naam == "Jan Voorbeeld"),
                InvoiceNumber = "2026-001",
                InvoiceLines = new List<OutgoingInvoiceLine>
                {
                    new OutgoingInvoiceLine { Description = "Advice", Amount = 2, Price = 50, VatTarrif = vat, SalesDaybook = EntityStore.Query<SalesDaybook>().First() }
                }
            };
            // The line's back reference to the invoice is set by hand.
            invoice.InvoiceLines[0].Invoice = invoice;

            invoice.Save();
            EntityStore.Flush();
            EntityStore.Rollback();

            // The first save already marks the invoice sent and attaches invoice.pdf under
            // "Invoices".
            Assert.True(EntityStore.Load<OutgoingInvoice>(invoice.ID).IsSent);
            // 2 x 50 = 100 is booked, before VAT.
            Assert.Equal(new[] { 100m }, EntityStore.Query<InvoiceBookingLine>().Where(i => i.Description == "Advice").Select(i => i.Amount).ToList());
            Assert.Equal("invoice.pdf", FileStore.AttachmentStore.Get(invoice.ID, "Invoices").Single().FileName);

            // A sales booking dated in another period books the debtor, revenue and VAT on that date.
            var january = new DateTime(2026, 1, 31);
            // An amount of 10 books three ledger lines, for debtor, revenue and VAT, all on 31
            // January.
            EntityStore.Query<SalesDaybook>().First().WriteDebit(EntityStore.Load<OutgoingInvoice>(invoice.ID).Debitor, january, 10, vat, "January");
            EntityStore.Flush();
            EntityStore.Rollback();

            Assert.Equal(new[] { january, january, january }, EntityStore.Query<Model.Accounting.LedgerAccount.BookingLine.LedgerBookingLine>().Where(i => i.Description == "January").Select(i => i.BookingDate).ToList());
        }

        [Fact]
        public void HistoryIsLoggedByTheFirstStoreCallOfAProcess()
        {
            // The adapter as a process finds it before any session was opened.
            const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
            ((System.Collections.IList)typeof(NHibernateStorageAdapter).GetField("_knownTypes", flags).GetValue(null)).Clear();
            // These field names must match the adapter's private statics. A rename makes GetField
            // return null and the test throw.
            typeof(NHibernateStorageAdapter).GetField("_sessionFactory", flags).SetValue(null, null);
            var item = new FAQItem { Title = "Logged", Question = "q", Answer = "a" };

            // After the reset, this is the first store call.
            EntityHistory.LogCustom(item, "Checked");
            EntityStore.Flush();

            Assert.Single(EntityStore.Query<EntityHistory>().Where(i => i.Description == "Checked").ToList());
        }

        [Fact]
        public void AFailedFlushLeavesNothingOfItsUnitOfWork()
        {
            new Country { Name = "Nowhere", Code = "ZZ" }.Save();
            EntityStore.Flush();

            new FAQItem { Title = "Kept out", Question = "q", Answer = "a" }.Save();
            // This country repeats the code ZZ, and the flush is expected to throw.
            new Country { Name = "Nowhere else", Code = "ZZ" }.Save();
            Assert.ThrowsAny<Exception>(() => EntityStore.Flush());
            EntityStore.Rollback();

            // The FAQ item from the same failed flush must not be stored.
            Assert.Empty(EntityStore.Query<FAQItem>().Where(i => i.Title == "Kept out").ToList());
        }
    }
}
