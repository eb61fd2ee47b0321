// Stand-in for the Welririx framework: the base of the applets, the logic behind the views.
namespace Welririx.UI.Web
{
    using System.Collections;
    using System.Linq;
    using Welririx.Common;
    using Welririx.Core;
    using Welririx.Core.Business.Reflection;
    using Welririx.Core.Collections;
    using Welririx.UI.Objects;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;
    using Welririx.UI.WebServerControls;

    /// <summary>
    /// An applet: its components, state and views, run by the AppletHost.
    /// </summary>
    public class VisualApplet
    {
        private readonly Hashtable m_state = new Hashtable();

        internal AppletHost Host { get; set; }

        public ComponentList CompList { get; } = new ComponentList();

        public ViewContext VContext { get; internal set; }

        /// <summary>
        /// The user's preferences, kept by the host across applets.
        /// </summary>
        public Hashtable Preferences
        {
            get { return this.Host.Preferences; }
        }

        /// <summary>
        /// The folder of the views.
        /// </summary>
        public string PagePath
        {
            get { return this.Host.ViewPath; }
        }

        /// <summary>
        /// The applet's current page.
        /// </summary>
        public Page Page
        {
            get
            {
                ViewWindow window = this.Host.WindowOf(this);
                return window == null ? null : window.Page;
            }
        }

        #region Life cycle

        public virtual Result InitView()
        {
            return Result.Success;
        }

        protected internal virtual Result InitialLoad()
        {
            return Result.Success;
        }

        protected internal virtual Result SetDefaultValues()
        {
            return Result.Success;
        }

        protected internal virtual void CleanUpStateSettings()
        {
            this.m_state.Clear();
        }

        #endregion

        #region Components and state

        public object NewComponent(string moniker)
        {
            return ServerApplication.NewComponent(moniker, this.Host.User);
        }

        public T NewComponent<T>()
        {
            return ComponentFactory.Create<T>();
        }

        public void SaveStateValue(string key, object value)
        {
            this.m_state[key] = value;
        }

        public object GetStateValue(string key)
        {
            return this.m_state[key];
        }

        public void ClearStateValue(string key)
        {
            this.m_state.Remove(key);
        }

        public Result LoadLocalString(ref string text, string key)
        {
            return ServerApplication.Strings.LoadLocalString(ref text, this, key, null);
        }

        #endregion

        #region Controls

        public WebServerControl FindControl(string id)
        {
            return FindControl(this.Page, id);
        }

        public object GetControlValue(string id)
        {
            WebServerControl control = this.FindControl(id);
            return control == null ? null : control.Value;
        }

        /// <summary>
        /// Shows the value in the control, and in the component property that the control is bound to.
        /// </summary>
        public Result SetControlValue(string id, object value)
        {
            return this.SetValue(this.FindControl(id), value);
        }

        public Result SetControlAttribute(string id, string attribute, object value)
        {
            Result result = Result.NoDataFound;
            WebServerControl control = this.FindControl(id);
            if (control != null)
            {
                PropertyPath.SetValue(control, attribute, value);
                result = Result.Success;
            }
            return result;
        }

        /// <summary>
        /// The value of the control on the current page or on the page under it.
        /// </summary>
        public T GetControlValContaining<T>(string id)
        {
            WebServerControl control = this.FindControlContaining(id);
            object value = control == null ? null : control.Value;
            return value is T ? (T)value : default(T);
        }

        /// <summary>
        /// Sets the value of the control on the current page or on the page under it.
        /// </summary>
        public Result SetControlValueContaining(string id, object value)
        {
            return this.SetValue(this.FindControlContaining(id), value);
        }

        public Result SetValidationMessage(string id, string message)
        {
            return this.SetControlAttribute(id, "ValidationMessage", message);
        }

        internal static WebServerControl FindControl(Page page, string id)
        {
            WebServerControl control = null;
            if (page != null && id != null)
            {
                page.ViewControls.TryGetValue(id, out control);
            }
            return control;
        }

        private WebServerControl FindControlContaining(string id)
        {
            return this.Host.Windows.Where(window => window.Page != null).Reverse().Take(2)
                .Select(window => FindControl(window.Page, id)).FirstOrDefault(control => control != null);
        }

        private Result SetValue(WebServerControl control, object value)
        {
            Result result = Result.NoDataFound;
            if (control != null)
            {
                control.Value = value;
                this.Host.WriteBound(this, control);
                result = Result.Success;
            }
            return result;
        }

        #endregion

        #region Windows and popups

        public Result SetViewPage(string path)
        {
            return this.Host.OpenView(this, path, false, null);
        }

        public Result OpenWindow(string path, int width, int height)
        {
            return this.Host.OpenView(this, path, true, null);
        }

        public Result OpenModalWindow(string path, int width, int height, string title)
        {
            return this.Host.OpenView(this, path, true, title);
        }

        /// <summary>
        /// Closes the modal view, then calls the applet method of the given name.
        /// </summary>
        public Result CloseModalView(string method)
        {
            this.Host.CloseTop();
            return AppletHost.Invoke(this, method, new object[0]);
        }

        public Result OpenMessageBox(string message)
        {
            this.Host.Messages.Add(message);
            return Result.Success;
        }

        public Result ReturnToHomePage()
        {
            this.Host.ReturnToHomePage();
            return Result.Success;
        }

        /// <summary>
        /// Opens the applet of the given class with the arguments; done gets the values when its popup closes.
        /// A class that no loaded assembly has (another module's popup) is only recorded as an open popup.
        /// </summary>
        public Result CallChildApplet(string name, EventDelegate done, params object[] args)
        {
            return this.Host.CallChildApplet(name, done, args);
        }

        /// <summary>
        /// Opens the generic search of another module; it is only recorded as an open popup.
        /// </summary>
        public Result OpenGenericSearchWindow(EventDelegate done, bool isPopup, bool isSingleSelect, string moniker, string bindPath)
        {
            this.Host.Windows.Add(new ViewWindow { Name = moniker, Arguments = new object[] { bindPath }, Done = done, IsSearch = true });
            return Result.Success;
        }

        #endregion
    }
}
