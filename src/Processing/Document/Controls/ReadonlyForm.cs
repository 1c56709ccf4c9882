using System.Collections.Generic;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Web;

namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    /// <summary>
    /// Building an item adds it to the owner's Items, so the owner must not be null.
    /// </summary>
    public class ReadonlyFormItem
    {
        private ReadonlyForm _owner = null;

        public string Key { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Erstellt ein Wertepaar
        /// </summary>
        /// <param name="owner">Formular, dem das Wertepaar hinzugefügt wird</param>
        /// <param name="key">Bezeichnung</param>
        /// <param name="value">Wert</param>
        public ReadonlyFormItem(ReadonlyForm owner, string key, string value)
        {
            Key = key;
            Value = value;
            _owner = owner;
            _owner.Items.Add(this);
        }
    }

    public class ReadonlyForm : StylableControl
    {
        private List<ReadonlyFormItem> _items = new List<ReadonlyFormItem>();

        public ReadonlyForm()  
        { 
        }


        /// <summary>
        /// Liste aller enthaltenen Items
        /// </summary>
        public List<ReadonlyFormItem> Items { get { return _items; } }

        /// <summary>
        /// Each item fills one row: the key in the left column and the value in the right column.
        /// Both cells have no padding or border, and the two columns get equal width.
        /// </summary>
        private void RenderItem(PdfPTable table, ReadonlyFormItem row, int rowIndex)
        {
            // title
            Phrase keyChunk = new Phrase(row.Key);
            Document.ApplyPhraseStyle(keyChunk, this.Style.AppliedStyle);

            PdfPCell title = new PdfPCell(keyChunk);
            title.Padding = 0;
            title.Border = PdfPCell.NO_BORDER;

            // value
            Phrase valueChunk = new Phrase(row.Value);
            Document.ApplyPhraseStyle(valueChunk, this.Style.AppliedStyle);

            PdfPCell value = new PdfPCell(valueChunk);
            value.Padding = 0;
            value.Border = PdfPCell.NO_BORDER;
            
            table.AddCell(title);
            table.AddCell(value);
            table.CompleteRow();
        }

        /// <summary>
        /// The table width is locked to the control's content width. Child controls are rendered
        /// after the table, so they appear below it.
        /// </summary>
        protected override void Render()
        {
            PdfPTable table = new PdfPTable(2);
            table.TotalWidth = this.ContentWidth;
            table.LockedWidth = true;
            table.HorizontalAlignment = Element.ALIGN_LEFT;

            for (int i = 0; i < Items.Count; i++)
            {
                var row = Items[i];
                RenderItem(table, row, i);
            }

            this.AddElement(table);
            base.Render();
        }

        public ReadonlyFormItem AddItem(string key, string value)
        {
            return new ReadonlyFormItem(this, key, value);
        }
    }
}
