// Stand-in for the Welririx framework: the web controls of the views and the page they sit on.
namespace Welririx.UI.Web.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Welririx.Core;
    using Welririx.Security;
    using Welririx.UI.Web.Controls.Charts;
    using Welririx.UI.WebServerControls;

    /// <summary>
    /// The page of a view.
    /// </summary>
    public class Page : System.Web.UI.Page
    {
        public string HeaderTitle { get; set; }

        public User CurrentUser { get; internal set; }

        /// <summary>
        /// The file name of the view.
        /// </summary>
        public string ViewPage { get; internal set; }

        /// <summary>
        /// The view's controls by ID, in the order of the view.
        /// </summary>
        internal Dictionary<string, WebServerControl> ViewControls { get; } = new Dictionary<string, WebServerControl>();

        /// <summary>
        /// Carries out a command on the page's controls.
        /// </summary>
        public Result AddCommand(CmdChartUpdate command)
        {
            Result result = Result.NoDataFound;
            WebServerControl control;
            if (this.ViewControls.TryGetValue(command.ControlID, out control) && control is ChartControl)
            {
                ((ChartControl)control).Chart = command.Chart;
                result = Result.Success;
            }
            return result;
        }
    }

    public class EditBox : WebServerControl
    {
        public string Text { get; set; } = "";

        /// <summary>
        /// A date box gives a DateTime (the null default when empty).
        /// </summary>
        public bool Date { get; set; }

        public override object Value
        {
            get
            {
                DateTime date;
                if (!this.Date)
                {
                    return this.Text;
                }
                return DateTime.TryParse(this.Text, out date) ? date : NullDefault.DateTimeDefault;
            }
            set
            {
                if (value is DateTime)
                {
                    DateTime date = (DateTime)value;
                    this.Text = date == NullDefault.DateTimeDefault ? "" : date.ToShortDateString();
                }
                else
                {
                    this.Text = Converter.CastToString(value);
                }
            }
        }
    }

    public class DropDownBox : WebServerControl
    {
        /// <summary>
        /// ID of the component collection that lists the items, when they are not in the view.
        /// </summary>
        public string ListBind { get; set; }

        public string ListBindValueProperty { get; set; }

        public string ListBindTextProperty { get; set; }

        public string DefaultValue { get; set; }

        public string SelectedValue { get; set; }

        public List<DropDownItem> Items { get; } = new List<DropDownItem>();

        /// <summary>
        /// The selected value, else the default value, when it is an item (any value when there are no items),
        /// else the first item's.
        /// </summary>
        public override object Value
        {
            get
            {
                foreach (string candidate in new[] { this.SelectedValue, this.DefaultValue })
                {
                    if (candidate != null && (this.Items.Count == 0 || this.Items.Any(item => item.Text == candidate || (string)item.Value == candidate)))
                    {
                        return candidate;
                    }
                }
                return this.Items.Count > 0 ? this.Items[0].Value : null;
            }
            set
            {
                this.SelectedValue = Converter.CastToString(value);
            }
        }
    }

    public class DropDownItem : WebServerControl
    {
        private string m_value;

        public string Text { get; set; }

        /// <summary>
        /// The item's value; its text when none is given.
        /// </summary>
        public override object Value
        {
            get { return this.m_value ?? this.Text; }
            set { this.m_value = Converter.CastToString(value); }
        }
    }

    public class Grid : WebServerControl
    {
        public GridState State { get; } = new GridState();

        /// <summary>
        /// The columns that the view declares.
        /// </summary>
        public List<GridColumn> Columns { get; } = new List<GridColumn>();

        public void AddData(DataTable table, bool append)
        {
            this.State.AddData(table, append);
        }

        public override object Value
        {
            get { return this.State; }
        }
    }

    public class GridColumn : WebServerControl
    {
    }

    public class ChartControl : WebServerControl
    {
        public BarChart Chart { get; set; }
    }

    public class Label : WebServerControl
    {
        public string Text { get; set; }
    }

    public class NavigationBar : WebServerControl
    {
    }

    public class GroupBox : WebServerControl
    {
        public string Text { get; set; }
    }

    public class GroupArea : WebServerControl
    {
    }

    public class SearchGridLayout : WebServerControl
    {
    }

    public class Button : WebServerControl
    {
        public string Text { get; set; }
    }

    public class RadioButton : WebServerControl
    {
    }
}
