// Stand-in for the Welririx framework: the rows of a grid, with the user's selection.
namespace Welririx.UI.Web
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Welririx.UI.Web.Controls;

    /// <summary>
    /// A grid's columns and rows. Rows come from a DataTable: a column's ID is the table column's name, its Bind the caption.
    /// </summary>
    public class GridState
    {
        public List<GridColumn> Columns { get; } = new List<GridColumn>();

        public GridRowCollection Rows { get; } = new GridRowCollection();

        public GridRowCollection SelectedRows
        {
            get { return new GridRowCollection(this.Rows.Where(row => row.Selected)); }
        }

        public void ClearData()
        {
            this.Rows.Clear();
        }

        public void AddData(DataTable table, bool append)
        {
            if (!append)
            {
                this.ClearData();
                this.Columns.Clear();
                foreach (DataColumn column in table.Columns)
                {
                    this.Columns.Add(new GridColumn { ID = column.ColumnName, Bind = column.Caption });
                }
            }
            foreach (DataRow row in table.Rows)
            {
                GridRow gridRow = new GridRow();
                for (int i = 0; i < this.Columns.Count; i++)
                {
                    gridRow.Cells.Add(new GridCell(this.Columns[i], row[i]));
                }
                this.Rows.Add(gridRow);
            }
        }

        public class GridRow
        {
            public GridCellCollection Cells { get; } = new GridCellCollection();

            public bool Selected { get; set; }
        }

        public class GridCell
        {
            public GridCell(GridColumn column, object value)
            {
                this.Column = column;
                this.Value = value;
            }

            public GridColumn Column { get; }

            public object Value { get; }
        }

        public class GridRowCollection : List<GridRow>
        {
            public GridRowCollection()
            {
            }

            public GridRowCollection(IEnumerable<GridRow> rows) : base(rows)
            {
            }
        }

        public class GridCellCollection : List<GridCell>
        {
            public GridCell GetByInternalColumnID(string id)
            {
                return this.Find(cell => cell.Column.ID == id);
            }
        }
    }
}
