/*
 * Renders a Script as downloadable output in one of three forms: the schedule PDF on its own, a
 * ZIP of that PDF plus a notes PDF, or a ZIP that also holds attachments. Each class overrides
 * Render from EntityDocument<Script>, whose interface entry point casts the entity to Script. The
 * shared base ScriptDocument builds every PDF with the Processing.Document model. It sets metadata
 * and page style, adds a title and a period line, then adds a table or category panels, and writes
 * the result with document.Render. Both PDF builders read entity.Schedule.Name, so they need a
 * script with a schedule.
 */
using System;
using System.Linq;
using System.IO;
using Ionic.Zip;
using CALRIBEX.TELRARA.Model.FileStore;
using CALRIBEX.TELRARA.Model.Planning;
using CALRIBEX.TELRARA.Processing.Document;
using CALRIBEX.TELRARA.Processing.Document.Controls;

namespace CALRIBEX.TELRARA.Model.Planning.Document
{
    using Document = CALRIBEX.TELRARA.Processing.Document;

    /// <summary>
    /// Writes the schedule PDF straight to the caller's stream with no archive; Script's attributes
    /// offer it as draaiboek_beknopt.pdf.
    /// </summary>
    public class ScriptBrief : ScriptDocument
    {
        protected override void Render(Script entity, Stream stream)
        {
            RenderScript(entity, stream);
        }
    }

    /// <summary>
    /// Renders each PDF into memory first, because ZipFile takes the entries as byte arrays.
    /// </summary>
    public class ScriptBriefAndNotes : ScriptDocument
    {
        protected override void Render(Script entity, Stream stream)
        {
            // The archive is built in memory, and nothing reaches the output stream until the Save
            // at the end.
            ZipFile zip = new ZipFile();
            Byte[] data = null;
            
            // Each PDF gets its own buffer. ToArray copies the bytes, so the buffer can be
            // disposed before the entry is added.
            using(MemoryStream buffer = new MemoryStream())
            {
                this.RenderScript(entity, buffer);
                data = buffer.ToArray();
            }

            // Entry names are fixed, so every archive holds draaiboek.pdf and then notities.pdf.
            zip.AddEntry("draaiboek.pdf", data);

            using (MemoryStream buffer = new MemoryStream())
            {
                this.RenderNotes(entity, buffer);
                data = buffer.ToArray();
            }

            zip.AddEntry("notities.pdf", data);

            zip.Save(stream);
        }
    }

    /// <summary>
    /// Same as the brief-and-notes ZIP, with the script's attachments added at the root and each
    /// item's attachments in a folder per item.
    /// </summary>
    public class ScriptDetailed : ScriptDocument
    {
        /// <summary>
        /// Builds the same two PDF entries as ScriptBriefAndNotes, then appends the attachments
        /// before one final Save.
        /// </summary>
        protected override void Render(Script entity, Stream stream)
        {
            ZipFile zip = new ZipFile();
            Byte[] data = null;

            using (MemoryStream buffer = new MemoryStream())
            {
                this.RenderScript(entity, buffer);
                data = buffer.ToArray();
            }

            zip.AddEntry("draaiboek.pdf", data);

            using (MemoryStream buffer = new MemoryStream())
            {
                this.RenderNotes(entity, buffer);
                data = buffer.ToArray();
            }

            zip.AddEntry("notities.pdf", data);

            // Script-level attachments keep their own file names and sit beside the two PDFs.
            foreach(FileInformation file in EntityHelper.GetAllAttachmentInfo(entity))
            {
                Byte[] attachment = file.GetData();
                zip.AddEntry(file.FileName, attachment);
            }

            // Null entries are skipped here. Headers are ScriptItemLines too, so their attachments
            // also get a folder named after their derived time slot.
            foreach(ScriptItemLine item in entity.Items )
            {
                if (item != null){
                    foreach(FileInformation file in item.GetFiles())
                    {
                        Byte[] attachment = file.GetData();
                        // Folder name is the item's time slot and name, e.g. "0900-0930 Opening";
                        // two items with the same slot and name share a folder.
                        String path = String.Format("{0:HHmm}-{1:HHmm} {2}", item.StartDate, item.EndDate, item.Name);
                        // A backslash separates the folder from the file name within the entry
                        // name.
                        zip.AddEntry(path + @"\" + file.FileName, attachment);
                    }
                }
            }

            zip.Save(stream);
        }
    }

    /// <summary>
    /// Base for the three Script outputs. RenderScript and RenderNotes each build an independent
    /// PDF and write it fully into whatever stream they are given.
    /// </summary>
    public abstract class ScriptDocument : CALRIBEX.TELRARA.Model.Document.EntityDocument<Script>
    {
        /// <summary>
        /// Builds one A4 page: a title, the date and time range, and a four-column table of who,
        /// what, start and end.
        /// </summary>
        protected void RenderScript(Script entity, Stream stream)
        {
            // Needs a Schedule; EndDate.Value is safe because EndDate always returns a value.
            String periode = String.Format("{0} ({1}-{2})",entity.StartDate.ToLongDateString(), entity.StartDate.ToShortTimeString(), entity.EndDate.Value.ToShortTimeString());
            // For example, a schedule named "Opening" gives the title "Draaiboek - Opening".
            String title = String.Format("Draaiboek - {0}",entity.Schedule.Name);
            // The alias at the top of the namespace makes Document.Document the
            // Processing.Document class rather than anything in this namespace.
            Document.Document document = new Document.Document(PageSize.A4);

            document.Meta.Author = "Sysafen";
            document.Meta.Creator = "Sysafen";
            document.Meta.Title = title;
            document.Meta.Keywords.Add("Draaiboek");
            document.Meta.Keywords.Add(entity.Schedule.Name);

            // Sets 10 mm margins on each side and a 10-point grey base font; controls inherit
            // these unless they set their own.
            document.Style.Margin.FromMillimeter(10, 10, 10, 10);
            document.Style.Font.SetSize(10);
            document.Style.Font.SetColor("#737373");

            Document.DocumentPage page = document.AddPage();
            
            Document.Controls.TextBlock titleTextBlock = new Document.Controls.TextBlock(title);
            titleTextBlock.Style.Font.SetSize(20);
            titleTextBlock.Style.SetHorizontalAlign(HorizontalAlign.Center);
            page.Controls.Add(titleTextBlock);

            Document.Controls.TextBlock subTextBlock = new Document.Controls.TextBlock(periode);
            subTextBlock.Style.Font.SetSize(12);
            subTextBlock.Style.SetHorizontalAlign(HorizontalAlign.Center);
            subTextBlock.Style.Margin.FromMillimeter(0, 0, 0, 5);
            page.Controls.Add(subTextBlock);

            Document.Controls.Table table = new Document.Controls.Table();
            table.Style.Border.FromPoints(1, "#adadad");

            table.Header.Style.SetBackgroundColor("#e1e1e1");
            table.Header.Style.Padding.FromMillimeter(2, 2, 1, 1);


            // RowStyle and AlternatingRowStyle receive the same values, so every row looks alike.
            table.RowStyle.SetBackgroundColor("#ebebeb");
            table.RowStyle.Border.Top.Set(1, SizeType.Points, "#fafafa");
            table.RowStyle.Border.Bottom.Set(1, SizeType.Points, "#c8c8c8");
            table.RowStyle.Padding.FromMillimeter(2);

            table.AlternatingRowStyle.SetBackgroundColor("#ebebeb");
            table.AlternatingRowStyle.Padding.FromMillimeter(2);
            table.AlternatingRowStyle.Border.Top.Set(1, SizeType.Points, "#fafafa");
            table.AlternatingRowStyle.Border.Bottom.Set(1, SizeType.Points, "#c8c8c8");

            // Styles the ScriptItemHeader rows as a dark band with white text and no border.
            table.HeadingStyle.SetBackgroundColor("#5d5d5d");
            table.HeadingStyle.Padding.FromMillimeter(2, 2, 1, 1);
            table.HeadingStyle.Font.SetColor(System.Drawing.Color.White);
            table.HeadingStyle.Border.None();

            page.Controls.Add(table);

            // The header order must match the order of cells added per row: resource, item text,
            // start, end.
            table.Header.AddHeader("Wie");
            table.Header.AddHeader("Wat");
            Document.Controls.TableHeaderCell timeHeader = table.Header.AddHeader("Wanneer");
            // The time header spans two columns, one for the start time and one for the end time.
            timeHeader.ColSpan = 2;
            timeHeader.Style.SetWidthFromMillimeter(30);

            // Headers become heading rows; other lines appear only if they are ScriptItems, so any
            // other subtype is left out.
            foreach (ScriptItemLine item in entity.Items){
                // The type test picks header rows first; every other line is tried as a ScriptItem
                // below.
                if (item is ScriptItemHeader){
                    ScriptItemHeader head = item as ScriptItemHeader;
                    table.AddHeading(head.Name);
                } else {
                    ScriptItem si = item as ScriptItem;
                    if (si != null){
                        Document.Controls.TableRow row = table.AddRow();
                        // Item times come from the item's position in the script. For example, a
                        // 09:00 start after one 30-minute item gives 09:30, and
                        // ScriptItemLine.EndDate always has a value.
                        String start = si.StartDate.ToShortTimeString();
                        String end = si.EndDate.Value.ToShortTimeString();
                        // An empty string stands in for a missing resource, so every row still
                        // gets four cells.
                        String resource = "";
                        if (si.Resource != null){
                            resource = si.Resource.ToString();
                        }
                        row.AddCell(resource);
                        // ScriptItemLine.ToString returns the item's Name.
                        row.AddCell(si.ToString());
                        row.AddCell(start);
                        row.AddCell(end);
                    }
                }
            }

            // The table is only written out here, after all its rows have been added.
            document.Render(stream);
        }

        /// <summary>
        /// Uses the same title and period layout as RenderScript, then lists the notes grouped by
        /// category instead of a table.
        /// </summary>
        protected void RenderNotes(Script entity, Stream stream)
        {
            String title = String.Format("Notities - {0}", entity.Schedule.Name);
            // The end time follows from StartDate plus the summed item durations, for example
            // 09:00 with 90 minutes gives 09:00-10:30.
            String periode = String.Format("{0} ({1}-{2})", entity.StartDate.ToLongDateString(), entity.StartDate.ToShortTimeString(), entity.EndDate.Value.ToShortTimeString());
            Document.Document document = new Document.Document(PageSize.A4);

            document.Meta.Author = "Sysafen";
            document.Meta.Creator = "Sysafen";
            document.Meta.Title = title;
            document.Meta.Keywords.Add("Draaiboek");
            document.Meta.Keywords.Add("Notities");
            document.Meta.Keywords.Add(entity.Schedule.Name);

            document.Style.Margin.FromMillimeter(10, 10, 10, 10);
            document.Style.Font.SetSize(10);
            document.Style.Font.SetColor("#737373");

            Document.DocumentPage page = document.AddPage();

            Document.Controls.TextBlock titleTextBlock = new Document.Controls.TextBlock(title);
            titleTextBlock.Style.Font.SetSize(20);
            titleTextBlock.Style.SetHorizontalAlign(HorizontalAlign.Center);
            page.Controls.Add(titleTextBlock);

            Document.Controls.TextBlock subTextBlock = new Document.Controls.TextBlock(periode);
            subTextBlock.Style.Font.SetSize(12);
            subTextBlock.Style.SetHorizontalAlign(HorizontalAlign.Center);
            subTextBlock.Style.Margin.FromMillimeter(0, 0, 0, 5);
            page.Controls.Add(subTextBlock);

            // One section per distinct note category over all items, in order of first appearance;
            // every item and its Notes must be non-null here.
            foreach (CALRIBEX.TELRARA.Model.CRM.Planning.Tasks.TaskCategory category in entity.Items.SelectMany(i => i.Notes.Keys).Distinct())
            {
                // Each category becomes one panel, holding its bold name followed by the item name
                // and note pairs.
                Document.Controls.Panel categoryPanel = new Document.Controls.Panel();
                Document.Controls.TextBlock catTxt = new Document.Controls.TextBlock(category.Name);
                catTxt.Style.Font.SetStyle(CALRIBEX.TELRARA.Processing.Document.FontStyle.Bold);
                categoryPanel.Controls.Add(catTxt);
                // Within a category, items appear in script order with the name followed by the
                // indented note.
                foreach (ScriptItemLine item in entity.Items)
                {
                    // Items without a note in this category are skipped, so a panel lists only the
                    // items that have one.
                    if (item.Notes.ContainsKey(category))
                    {
                        String value = item.Notes[category];
                        Document.Controls.TextBlock itemTxt = new Document.Controls.TextBlock(item.Name);
                        itemTxt.Style.Padding.FromMillimeter(2,0,0,0);
                        categoryPanel.Controls.Add(itemTxt);
                        Document.Controls.TextBlock valTxt = new Document.Controls.TextBlock(value);
                        valTxt.Style.Padding.FromMillimeter(4,0,0,0);
                        categoryPanel.Controls.Add(valTxt);
                    }
                }
                // The panel is added to the page only after all of its notes are in place.
                page.Controls.Add(categoryPanel);
            }

            // A script whose items carry no notes still renders, with just the title and period.
            document.Render(stream);
        }
    }
}
