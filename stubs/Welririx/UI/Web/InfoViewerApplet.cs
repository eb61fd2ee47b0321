// Stand-in for the Welririx framework: the applet that shows one stored component at a time.
namespace Welririx.UI.Web
{
    using System.Collections.Generic;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.UI.Web.Controls;

    /// <summary>
    /// Shows one component and steps to the next and previous stored one in key order.
    /// </summary>
    public class InfoViewerApplet : VisualApplet
    {
        private const string m_INFOCOMPONENT = "_InfoComponent";

        private BusinessComponent InfoComponent
        {
            get { return this.CompList.GetByID((string)this.GetStateValue(m_INFOCOMPONENT)) as BusinessComponent; }
        }

        /// <summary>
        /// Names the component that the viewer shows, and its key.
        /// </summary>
        public Result InitInfoViewer(int key, string componentId)
        {
            Result result = Result.Success;
            this.SaveStateValue(m_INFOCOMPONENT, componentId);
            if (this.InfoComponent != null)
            {
                this.InfoComponent.Key = key;
            }
            return result;
        }

        /// <summary>
        /// Sets whether Next and Previous can be used.
        /// </summary>
        protected internal override Result InitialLoad()
        {
            Result result = Result.Success;
            this.SetNavigation();
            return result;
        }

        public virtual Result InfoNextButtonClicked(object val, bool windowClosed)
        {
            return this.Step(1);
        }

        public virtual Result InfoPreviousButtonClicked(object val, bool windowClosed)
        {
            return this.Step(-1);
        }

        /// <summary>
        /// Saves the shown component.
        /// </summary>
        protected Result DefaultUpdateRule()
        {
            return this.InfoComponent.Update();
        }

        private void SetNavigation()
        {
            InfoViewerPage page = this.Page as InfoViewerPage;
            BusinessComponent component = this.InfoComponent;
            if (page != null && component != null)
            {
                IList<int> keys = component.StoredKeys();
                int index = keys.IndexOf(component.Key);
                page.PreviousEnabled = index > 0;
                page.NextEnabled = index >= 0 && index < keys.Count - 1;
            }
        }

        private Result Step(int step)
        {
            Result result = Result.NoDataFound;
            BusinessComponent component = this.InfoComponent;
            IList<int> keys = component.StoredKeys();
            int index = keys.IndexOf(component.Key) + step;
            if (index >= 0 && index < keys.Count)
            {
                component.Key = keys[index];
                result = component.LoadByKey();
                this.SetNavigation();
            }
            return result;
        }
    }

    /// <summary>
    /// The page of an info viewer, with its Next and Previous commands.
    /// </summary>
    public class InfoViewerPage : Page
    {
        public bool NextEnabled { get; set; }

        public bool PreviousEnabled { get; set; }
    }
}
