/*
 * Table that builds its rows from a data source. It adds one row per item and, for each header
 * cell, one text cell whose value is looked up with that header's Value.
 */
using CALRIBEX.TELRARA.Model;
using System.Collections;
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    public class DataBoundTable : Table
    {
        public IEnumerable DataSource
        {
            get;
            set;
        }

        /// <summary>
        /// DataSource must be set, and header cells must exist first, since each item gets one cell
        /// per header cell in header order.
        /// </summary>
        public void DataBind()
        {
            foreach(var i in DataSource)
            {
                var row = this.AddRow();
                foreach(var h in Header.Cells)
                {
                    string value = ValueRetriever.GetStringValue(i, (Path)h.Value);
                    row.AddCell(value);
                }
            }

        }
    }
}
