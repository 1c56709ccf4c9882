/*
 * A table row. Constructing it appends it to the table's Rows, and each TableCell created for it
 * appends itself to Cells. ColumnCount sums the cells' spans and IsFilled compares that with the
 * header, which lets BeforeStartRender pad short rows with empty cells before rendering.
 */
using System.Collections.Generic;
using System.Linq;

namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    public class TableRow : Control, IReadOnlyControlContainer
    {
        internal TableRow()
        {

        }

        /// <summary>
        /// Appending to table.Rows here is what adds the row to the table; its style derives from
        /// the template that Table chose.
        /// </summary>
        public TableRow(Table table, ElementStyle templateStyle)
        {
            this.Table = table;
            table.Rows.Add(this);
            this.Parent = table;
            _style = new ElementStyle(this, templateStyle, templateStyle);
        }



        public bool IsFilled
        {
            get
            {
                return ColumnCount >= Table.Header.ColumnCount;
            }
        }

        #region Style
        private ElementStyle _style;

        public ElementStyle Style
        {
            get { return _style; }
        }
        #endregion




        public Table Table
        {
            get;
            private set;
        }
        List<TableCell> _cells = new List<TableCell>();

        public List<TableCell> Cells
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
                return (from i in Cells select i).Sum(i => i.ColSpan);
            }
        }

        /// <summary>
        /// Example: with a header spanning 3 and one cell in the row, two empty cells are added. A
        /// header with no columns leaves the row unchanged.
        /// </summary>
        internal void BeforeStartRender()
        {
            while(!IsFilled)
            {
                AddCell("");
            }
        }

        /// <summary>
        /// Null becomes empty text and anything else its ToString(), wrapped in a Literal child of
        /// a new DefaultTableCell.
        /// </summary>
        public TableCell AddCell(object value)
        {
            CheckRenderStateAndThrow();

            var tableCell = new DefaultTableCell(this);
            var literal = new Literal();

            if (value == null)
            {
                literal.Text = string.Empty;
            }
            else
            {
                literal.Text = value.ToString();
            }

            tableCell.Controls.Add(literal);
            return tableCell;
        }

        public DefaultTableCell AddCell()
        {
            CheckRenderStateAndThrow();

            return new DefaultTableCell(this);
        }

        
    }
}
