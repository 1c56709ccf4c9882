/*
 * Holds the header cells of one Table. Each TableHeaderCell adds itself to Cells when constructed,
 * so AddHeader and AddHeaders only create cells and return them. The header's column count is the
 * sum of its cells' spans, which Table uses to size rows and the PDF table.
 */
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    public class TableHeader : Control
    {
        #region Style
        private ElementStyle _style;

        public ElementStyle Style
        {
            get { return _style; }
        }
        #endregion

        List<TableHeaderCell> _cells = new List<TableHeaderCell>();

        public TableHeader(Table table)
        {
            Table = table;
            _style = new ElementStyle(table, table.Style);
            this.Parent = table;
        }

        public Table Table
        {
            get;
            private set;
        }

        public List<TableHeaderCell> Cells
        {
            get
            {
                return _cells;
            }
        }

        internal int ColumnCount
        {
            get
            {
                // Example: two cells with spans 1 and 2 give 3.
                return (from i in Cells select i).Sum(i => i.ColSpan);
            }
        }

        /// <summary>
        /// Creates one header per string, in order; each label also becomes that cell's Value.
        /// </summary>
        public ICollection<TableHeaderCell> AddHeaders(params string[] text)
        {
            List<TableHeaderCell> result = new List<TableHeaderCell>();

            foreach (var t in text)
            {
                TableHeaderCell cell = AddHeader(t);
                result.Add(cell);
            }
            return result;
        }


        /// <summary>
        /// DataBoundTable casts Value to Path to read each item, so here the label also serves as
        /// the lookup path.
        /// </summary>
        public TableHeaderCell AddHeader(string label)
        {
            return new TableHeaderCell(this) { Label = label, Value = label };
        }


        public TableHeaderCell AddHeader(string label, string value)
        {
            return new TableHeaderCell(this) { Label = label, Value = value };
        }
    }

}
