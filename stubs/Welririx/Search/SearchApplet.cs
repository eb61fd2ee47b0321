// Stand-in for the Welririx framework: the applet behind search views and search popups.
namespace Welririx.Search
{
    using System;
    using System.Data;
    using System.Linq;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;

    /// <summary>
    /// A search view: criteria boxes and a results grid. The grid shows a given DataTable, or else the host's
    /// search loads the collection that the grid is bound to and keeps the items whose bound criteria start
    /// with what was typed.
    /// </summary>
    public class SearchApplet : VisualApplet
    {
        private DataTable m_data;

        public Result InitView(bool isPopup, string path)
        {
            return this.InitView(isPopup, false, path, null);
        }

        public Result InitView(bool isPopup, bool isSingleSelect, string path, DataTable data)
        {
            Result result = Result.Success;
            this.m_data = data;
            result = isPopup ? this.OpenWindow(path, 0, 0) : this.SetViewPage(path);
            return result;
        }

        /// <summary>
        /// Shows the given data in the results grid.
        /// </summary>
        protected internal override Result InitialLoad()
        {
            Result result = Result.Success;
            if (this.m_data != null && this.ResultsGrid != null)
            {
                this.ResultsGrid.AddData(this.m_data, false);
            }
            return result;
        }

        private Grid ResultsGrid
        {
            get { return this.Page.ViewControls.Values.OfType<Grid>().FirstOrDefault(); }
        }

        /// <summary>
        /// The host's search.
        /// </summary>
        internal Result Search()
        {
            Result result = Result.Success;
            Grid grid = this.ResultsGrid;
            IComponentCollection collection = this.m_data == null && grid != null ? this.NewComponent(grid.Bind) as IComponentCollection : null;
            if (collection != null)
            {
                EditBox[] criteria = this.Page.ViewControls.Values.OfType<EditBox>().Where(box => box.Bind != null && box.Text.Length > 0).ToArray();
                result = collection.Load();
                AppletHost.FillGrid(grid, Enumerable.Range(0, collection.Count).Select(index => collection[index])
                    .Where(item => criteria.All(box => Converter.CastToString(item.GetProperty(box.Bind)).StartsWith(box.Text, StringComparison.OrdinalIgnoreCase))));
            }
            return result;
        }
    }
}
