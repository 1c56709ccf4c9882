using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using CALRIBEX.TELRARA.Model.Document;
using CALRIBEX.TELRARA.Processing.Document;
using CALRIBEX.TELRARA.Processing.Document.Controls;
using CALRIBEX.TELRARA.Serialization.Rss;
using iTextSharp.text.pdf;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    public class DocumentTests
    {
        // A 1x1 PNG.
        private static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

        /// <summary>
        /// Reads the raw page content as ASCII. Text drawn on the page shows in it as PDF string
        /// literals in parentheses, which is what the assertions look for.
        /// </summary>
        private static string PageText(PdfReader reader, int page)
        {
            return Encoding.ASCII.GetString(reader.GetPageContent(page));
        }

        [Fact]
        public void DocumentRendersPagesTablesFormsAndImagesToPdf()
        {
            var document = new Processing.Document.Document(PageSize.A4);
            document.Meta.Title = "Draaiboek";
            // 10 mm is 28.35 pt (10 / 25.4 × 72), the offset that the first page's text matrix
            // shows.
            document.Style.Margin.FromMillimeter(10, 10, 10, 10);

            DocumentPage page = document.AddPage();
            page.Controls.Add(new TextBlock("Run sheet"));
            var table = new Table();
            page.Controls.Add(table);
            table.Header.AddHeaders("Wie", "Wat");
            table.Style.Border.FromPoints(1, "#adadad");
            table.RowStyle.SetBackgroundColor("#ebebeb");
            table.HeadingStyle.Font.SetColor(System.Drawing.Color.White);
            table.HeadingStyle.Border.None();
            table.AddHeading("Morning");
            TableRow row = table.AddRow();
            row.AddCell("Alice");
            row.AddCell("Lunch");
            var form = new ReadonlyForm();
            form.AddItem("Locatie", "Zaal 2");
            page.Controls.Add(form);
            var image = new ImageControl { Image = Png };
            image.Style.SetWidthFromMillimeter(20);
            page.Controls.Add(image);

            // With no rows, the table renders NoItemsMessage in their place.
            var empty = new Table { NoItemsMessage = "Nothing planned" };
            empty.Header.AddHeader("Wanneer");
            // This page takes its own size and orientation, apart from the document's.
            document.AddPage(PageSize.A4, PageOrientation.Landscape).Controls.Add(empty);

            byte[] pdf;
            using (var stream = new MemoryStream())
            {
                document.Render(stream);
                pdf = stream.ToArray();
            }

            Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
            var reader = new PdfReader(pdf);
            Assert.Equal(2, reader.NumberOfPages);
            Assert.Equal("Draaiboek", reader.Info["Title"]);
            string first = PageText(reader, 1);
            foreach (var text in new[] { "(Run sheet)", "(Wie)", "(Wat)", "(Morning)", "(Alice)", "(Lunch)", "(Locatie)", "(Zaal 2)" })
                Assert.Contains(text, first);
            // The document's 10 mm margin reaches the page; the row style's background and the
            // heading's white font reach the cells.
            Assert.Contains("1 0 0 1 28.35 801.65 Tm", first);
            // #ebebeb is 235/255 = 0.92157 for each channel.
            Assert.Contains("0.92157 0.92157 0.92157 rg", first);
            // The white heading font shows as the fill colour 1 1 1.
            Assert.Contains("1 1 1 rg", first);
            // 20 mm wide: the 1 px image is scaled to 56.69 pt.
            Assert.Contains("56.69 0 0 56.69", first);
            // A4 is 595 × 842 pt, so landscape puts 842 in the width.
            Assert.Equal(842, reader.GetPageSize(2).Width);
            Assert.Contains("(Nothing planned)", PageText(reader, 2));

            // After Render the pages are closed: adding a control afterwards throws.
            Assert.Throws<PageAlreadyRenderedException>(() => page.Controls.Add(new TextBlock("late")));
        }

        [Fact]
        public void TableControlsAreBuiltByTheTableOnly()
        {
            var page = new Processing.Document.Document().AddPage();
            var table = new Table();
            page.Controls.Add(table);

            // A table's controls come only from its header, heading and row methods; adding one
            // directly throws.
            Assert.Throws<CannotAddControlsToControlException>(() => table.Controls.Add(new TextBlock("x")));
        }

        public class Slot
        {
            public string Who { get; set; }
            public int Minutes { get; set; }
        }

        [Fact]
        public void DataBoundTableAddsARowPerItemWithTheHeaderPathsAsCells()
        {
            var table = new DataBoundTable { DataSource = new[] { new Slot { Who = "Alice", Minutes = 30 }, new Slot { Who = "Bob", Minutes = 45 } } };
            // The second argument is the member path read from each item. Its value becomes the
            // cell's single Literal.
            table.Header.AddHeader("Naam", "Who");
            table.Header.AddHeader("Duur", "Minutes");

            table.DataBind();

            Assert.Equal(2, table.Rows.Count);
            // Rows follow the order of the data source, and the int 45 is rendered as the text
            // "45".
            Assert.Equal(new[] { "Bob", "45" }, table.Rows[1].Cells.Select(c => ((Literal)c.Controls.Single()).Text));
        }

        private class TestLetter : Letter
        {
            /// <summary>
            /// The saved PDF's content comes from this override: here, one page with the receiver's
            /// name.
            /// </summary>
            protected override void Render(Processing.Document.Document document)
            {
                document.AddPage().Controls.Add(new TextBlock(Receiver.Name));
            }
        }

        [Fact]
        public void LetterSavesAsPdfWithTheReceiver()
        {
            var letter = new TestLetter();
            letter.SetName("J. Jansen");

            var reader = new PdfReader(letter.Save());

            Assert.Equal(1, reader.NumberOfPages);
            Assert.Contains("(J. Jansen)", PageText(reader, 1));
        }

        [Fact]
        public void RssFeedWritesEachItemOnceWithEnclosureOnlyWhenItHasAUrl()
        {
            var writer = new RssWriter().WriteTitle("News").WriteLink("http://127.0.0.1/").WriteDescription("d");
            writer.WriteItem("1", new DateTime(2014, 3, 3, 9, 0, 0, DateTimeKind.Utc), "First", "one", "http://127.0.0.1/1");
            // An item whose ID was already written is dropped, so the feed keeps the first title
            // and date.
            writer.WriteItem("1", DateTime.Today, "First again", "one", "http://127.0.0.1/1");
            writer.WriteItem(new RssItem { ID = "2", Title = "Second", Enclosure = new RssItemEnclosure { Url = "http://127.0.0.1/a.mp3", Size = 10, MimeType = "audio/mpeg" } });
            // An enclosure without a Url is left out of the item.
            writer.WriteItem(new RssItem { ID = "3", Title = "Third", Enclosure = new RssItemEnclosure() });

            XDocument feed;
            using (var stream = new MemoryStream(writer.Flush()))
                feed = XDocument.Load(stream);

            Assert.Equal("2.0", (string)feed.Root.Attribute("version"));
            var items = feed.Root.Element("channel").Elements("item").ToList();
            Assert.Equal(new[] { "1", "2", "3" }, items.Select(i => i.Element("guid").Value));
            Assert.Equal("First", items[0].Element("title").Value);
            // pubDate is RFC 1123 in GMT, taken from the UTC time given.
            Assert.Equal("Mon, 03 Mar 2014 09:00:00 GMT", items[0].Element("pubDate").Value);
            Assert.Equal("10", (string)items[1].Element("enclosure").Attribute("length"));
            Assert.Null(items[2].Element("enclosure"));
        }
    }
}
