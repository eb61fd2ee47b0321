// Stand-in for the Welririx framework: the host that runs the applets, and the user's side of it, used by
// the start (example/) and the tests: open an applet, enter values, select grid rows, press controls, search,
// close popups and write the current page as text.
namespace Welririx.UI.Web
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.ExceptionServices;
    using System.Text;
    using Welririx.Common;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Business.Reflection;
    using Welririx.Search;
    using Welririx.Security;
    using Welririx.UI.Objects;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Controls.Charts;
    using Welririx.UI.Web.Events;
    using Welririx.UI.WebServerControls;
    using Welririx.Utility.Exceptions;

    /// <summary>
    /// Runs applets on the in-memory data store. Each user action first copies every bound control's value
    /// into its component, then calls the applet, then shows the bound component values on the current page.
    /// </summary>
    public class AppletHost
    {
        private int m_instances;

        /// <summary>
        /// Opens the data store on the schema and the data file; the views are read from Views/ beside the program.
        /// </summary>
        public AppletHost(string schemaPath, string dataPath)
        {
            DataStore.Open(schemaPath, dataPath);
            this.ViewPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Views");
            this.User = new User();
        }

        internal string ViewPath { get; }

        internal User User { get; }

        internal Hashtable Session { get; } = new Hashtable();

        internal Hashtable Preferences { get; } = new Hashtable();

        internal List<string> Messages { get; } = new List<string>();

        /// <summary>
        /// The open windows; the last is on top.
        /// </summary>
        internal List<ViewWindow> Windows { get; } = new List<ViewWindow>();

        private ViewWindow PageWindow
        {
            get { return this.Windows.LastOrDefault(window => window.Page != null); }
        }

        #region The user's actions

        /// <summary>
        /// Opens the applet of the class name and calls the InitView that fits the arguments.
        /// </summary>
        public Result Open(string appletClass, params object[] args)
        {
            Type type = ComponentFactory.FindType(appletClass);
            if (type == null)
            {
                throw new WelririxException("No applet " + appletClass);
            }
            VisualApplet applet;
            return this.Act(() => this.Start(type, args, out applet));
        }

        /// <summary>
        /// Types a value into a control of the current page.
        /// </summary>
        public void Enter(string controlId, string value)
        {
            this.Control(controlId).Value = value;
        }

        /// <summary>
        /// Selects the rows of the given indexes in a grid of the current page.
        /// </summary>
        public void Select(string gridId, params int[] rows)
        {
            GridState state = ((Grid)this.Control(gridId)).State;
            for (int i = 0; i < state.Rows.Count; i++)
            {
                state.Rows[i].Selected = rows.Contains(i);
            }
        }

        /// <summary>
        /// Presses a control of the current page: calls the applet method with the arguments.
        /// </summary>
        public Result Press(string controlId, string method, params object[] args)
        {
            VisualApplet applet = this.PageWindow.Applet;
            this.Control(controlId);
            return this.Act(() =>
            {
                applet.VContext.SourceID = controlId;
                return Invoke(applet, method, args);
            });
        }

        /// <summary>
        /// Presses Search on the current search view.
        /// </summary>
        public Result Search()
        {
            SearchApplet applet = (SearchApplet)this.PageWindow.Applet;
            return this.Act(() => applet.Search());
        }

        /// <summary>
        /// Closes the top popup and hands what it returns to its caller: the values given (as selected search
        /// rows "Column=Value" for a generic search), or else the popup's selected grid rows.
        /// </summary>
        public Result Close(params object[] values)
        {
            ViewWindow window = this.Windows.Last();
            return this.Act(() =>
            {
                Result result = Result.Success;
                this.CloseTop();
                if (window.Done != null)
                {
                    result = window.Done(ClosingValues(window, values));
                }
                return result;
            });
        }

        /// <summary>
        /// The current page as text: title, controls, grids, chart, open popups and messages.
        /// </summary>
        public string Show()
        {
            StringBuilder text = new StringBuilder();
            ViewWindow pageWindow = this.PageWindow;
            if (pageWindow == null)
            {
                text.AppendLine("[home]");
            }
            else
            {
                Page page = pageWindow.Page;
                text.AppendLine("[" + page.ViewPage + "] " + (pageWindow.Title ?? page.HeaderTitle));
                if (page is InfoViewerPage)
                {
                    InfoViewerPage viewer = (InfoViewerPage)page;
                    text.AppendLine("  Previous: " + (viewer.PreviousEnabled ? "enabled" : "disabled") + ", Next: " + (viewer.NextEnabled ? "enabled" : "disabled"));
                }
                foreach (WebServerControl control in page.ViewControls.Values)
                {
                    ShowControl(text, control);
                }
            }
            foreach (ViewWindow popup in this.Windows.Skip(this.Windows.IndexOf(pageWindow) + 1))
            {
                text.AppendLine("popup: " + popup.Name + "(" + string.Join(", ", popup.Arguments.Select(Converter.CastToString)) + ")");
            }
            foreach (string message in this.Messages)
            {
                text.AppendLine("message: " + message);
            }
            return text.ToString();
        }

        #endregion

        #region Host services of the applets

        /// <summary>
        /// Calls the public method of the name whose parameters fit the arguments best; missing trailing
        /// arguments get their type's default, text is converted to the parameter's type.
        /// </summary>
        internal static Result Invoke(object target, string method, object[] args)
        {
            MethodInfo chosen = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(candidate => candidate.Name == method && candidate.GetParameters().Length >= args.Length)
                .OrderBy(candidate => candidate.GetParameters().Length - args.Length)
                .ThenBy(candidate => candidate.GetParameters().Zip(args, (parameter, arg) => arg == null || parameter.ParameterType.IsInstanceOfType(arg)).All(fits => fits) ? 0 : 1)
                .FirstOrDefault();
            if (chosen == null)
            {
                throw new WelririxException("No method " + method + " on " + target.GetType().Name);
            }
            object[] values = chosen.GetParameters().Select((parameter, i) => i < args.Length ? PropertyPath.ConvertTo(args[i], parameter.ParameterType)
                : parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null).ToArray();
            try
            {
                return chosen.Invoke(target, values) as Result ?? Result.Success;
            }
            catch (TargetInvocationException exception)
            {
                ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Fills a grid with one row per item: each view column shows the item's value at the column's Bind.
        /// </summary>
        internal static void FillGrid(Grid grid, IEnumerable<BusinessComponent> items)
        {
            DataTable table = new DataTable();
            foreach (GridColumn column in grid.Columns)
            {
                table.Columns.Add(column.ID, typeof(object)).Caption = column.Bind;
            }
            foreach (BusinessComponent item in items)
            {
                table.Rows.Add(grid.Columns.Select(column => item.GetProperty(column.Bind)).ToArray());
            }
            grid.AddData(table, false);
        }

        internal ViewWindow WindowOf(VisualApplet applet)
        {
            return this.Windows.LastOrDefault(window => window.Applet == applet && window.Page != null);
        }

        /// <summary>
        /// Opens a view of the applet, in a new window or in place of its current page, then runs the
        /// applet's InitialLoad and shows the bound values.
        /// </summary>
        internal Result OpenView(VisualApplet applet, string path, bool newWindow, string title)
        {
            ViewWindow window = newWindow ? null : this.WindowOf(applet);
            if (window == null)
            {
                window = new ViewWindow { Applet = applet, Title = title };
                this.Windows.Add(window);
            }
            window.Load(path, this.User);
            Result result = applet.InitialLoad();
            this.ShowBound(window);
            return result;
        }

        internal void CloseTop()
        {
            ViewWindow window = this.Windows.Last();
            this.Windows.Remove(window);
            if (window.Applet != null && this.WindowOf(window.Applet) == null)
            {
                window.Applet.CleanUpStateSettings();
            }
        }

        internal void ReturnToHomePage()
        {
            while (this.Windows.Count > 0)
            {
                this.CloseTop();
            }
        }

        internal Result CallChildApplet(string name, EventDelegate done, object[] args)
        {
            Result result = Result.Success;
            Type type = ComponentFactory.FindType(name);
            if (type == null || !typeof(VisualApplet).IsAssignableFrom(type))
            {
                this.Windows.Add(new ViewWindow { Name = name, Arguments = args, Done = done });
            }
            else
            {
                VisualApplet applet;
                result = this.Start(type, args, out applet);
                ViewWindow window = this.WindowOf(applet);
                if (window != null)
                {
                    window.Done = done;
                }
            }
            return result;
        }

        /// <summary>
        /// Copies a bound control's value into its component property.
        /// </summary>
        internal void WriteBound(VisualApplet applet, WebServerControl control)
        {
            string[] bind = (control.Bind ?? "").Split(new[] { '.' }, 2);
            object component = applet.CompList.GetByID(bind[0]);
            if (component != null && bind.Length == 2 && (control is EditBox || control is DropDownBox))
            {
                PropertyPath.SetValue(component, bind[1], control.Value);
            }
        }

        #endregion

        private Result Start(Type type, object[] args, out VisualApplet applet)
        {
            applet = (VisualApplet)Activator.CreateInstance(type);
            applet.Host = this;
            applet.VContext = new ViewContext(type.Name + "_" + ++this.m_instances, this.Session);
            Result result = applet.SetDefaultValues();
            result += Invoke(applet, "InitView", args);
            return result;
        }

        private WebServerControl Control(string id)
        {
            WebServerControl control = VisualApplet.FindControl(this.PageWindow == null ? null : this.PageWindow.Page, id);
            if (control == null)
            {
                throw new WelririxException("No control " + id + " on the current page");
            }
            return control;
        }

        /// <summary>
        /// One user action: clears messages, copies the bound values in, acts, shows the bound values.
        /// </summary>
        private Result Act(Func<Result> action)
        {
            this.Messages.Clear();
            ViewWindow window = this.PageWindow;
            if (window != null)
            {
                foreach (WebServerControl control in window.Page.ViewControls.Values)
                {
                    control.ValidationMessage = null;
                    this.WriteBound(window.Applet, control);
                }
            }
            Result result = action();
            this.ShowBound(this.PageWindow);
            return result;
        }

        /// <summary>
        /// Shows the bound component values in their controls, and the items of list-bound drop-downs.
        /// </summary>
        private void ShowBound(ViewWindow window)
        {
            foreach (WebServerControl control in window == null ? new WebServerControl[0] : window.Page.ViewControls.Values.ToArray())
            {
                string[] bind = (control.Bind ?? "").Split(new[] { '.' }, 2);
                object component = window.Applet.CompList.GetByID(bind[0]);
                DropDownBox dropDown = control as DropDownBox;
                IComponentCollection list = dropDown == null ? null : window.Applet.CompList.GetByID(dropDown.ListBind) as IComponentCollection;
                if (list != null)
                {
                    dropDown.Items.Clear();
                    dropDown.Items.AddRange(Enumerable.Range(0, list.Count).Select(index => new DropDownItem
                    {
                        Text = Converter.CastToString(list[index].GetProperty(dropDown.ListBindTextProperty)),
                        Value = list[index].GetProperty(dropDown.ListBindValueProperty)
                    }));
                }
                if (component is IComponentCollection && control is Grid && bind.Length == 1)
                {
                    IComponentCollection collection = (IComponentCollection)component;
                    FillGrid((Grid)control, Enumerable.Range(0, collection.Count).Select(index => collection[index]));
                }
                else if (component != null && bind.Length == 2)
                {
                    control.Value = PropertyPath.GetValue(component, bind[1]);
                }
            }
        }

        private static object[] ClosingValues(ViewWindow window, object[] values)
        {
            if (window.IsSearch)
            {
                DataTable table = new DataTable();
                string[][] pairs = values.Select(value => Converter.CastToString(value).Split(new[] { '=' }, 2)).ToArray();
                foreach (string[] pair in pairs)
                {
                    table.Columns.Add(pair[0]);
                }
                table.Rows.Add(pairs.Select(pair => (object)pair.Last()).ToArray());
                GridState state = new GridState();
                state.AddData(table, false);
                state.Rows.ForEach(row => row.Selected = true);
                values = new object[] { state };
            }
            else if (values.Length == 0 && window.Page != null)
            {
                values = window.Page.ViewControls.Values.OfType<Grid>().Select(grid => (object)grid.State).Take(1).ToArray();
            }
            return values;
        }

        private static void ShowControl(StringBuilder text, WebServerControl control)
        {
            string line = "  " + control.ID + ": ";
            if (control is Grid)
            {
                GridState state = ((Grid)control).State;
                text.AppendLine(line + state.Rows.Count + " rows");
                text.AppendLine("    | " + string.Join(" | ", state.Columns.Select(column => column.ID)));
                foreach (GridState.GridRow row in state.Rows)
                {
                    text.AppendLine("    " + (row.Selected ? "*" : "|") + " " + string.Join(" | ", row.Cells.Select(cell => Text(cell.Value))));
                }
            }
            else if (control is ChartControl && ((ChartControl)control).Chart != null)
            {
                BarChart chart = ((ChartControl)control).Chart;
                text.AppendLine(line + chart.Title);
                text.AppendLine("    x: " + string.Join(" | ", chart.XLabels));
                foreach (BarChart.BarChartItem item in chart.Items)
                {
                    text.AppendLine("    " + item.Label + ": " + string.Join(" | ", item.Values.Select(value => Text(value))));
                }
            }
            else if (control is EditBox || control is DropDownBox || control.ValidationMessage != null)
            {
                DropDownBox dropDown = control as DropDownBox;
                line += Text(control is EditBox ? ((EditBox)control).Text : control.Value);
                if (dropDown != null && dropDown.Items.Count > 0)
                {
                    line += " (" + string.Join(", ", dropDown.Items.Select(item => Text(item.Value) + "=" + item.Text)) + ")";
                }
                line += control.Visible ? "" : " [hidden]";
                line += control.ValidationMessage == null ? "" : " ! " + control.ValidationMessage;
                text.AppendLine(line);
            }
        }

        private static string Text(object value)
        {
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                return date == NullDefault.DateTimeDefault ? "" : date.ToShortDateString();
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }
}
