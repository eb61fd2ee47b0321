namespace Welririx.AssetManagement
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Welririx.Common;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Business.Reflection;
    using Welririx.UI.Objects;
    using Welririx.UI.Web.Controls;
    using Grid = Welririx.UI.Web.Controls.Grid;
    using GridColumn = Welririx.UI.Web.Controls.GridColumn;
    using DataGrid = System.Web.UI.WebControls.DataGrid;
    using RadioButton = Welririx.UI.Web.Controls.RadioButton;
    using Button = Welririx.UI.Web.Controls.Button;

    /// <summary>
    /// Summary description for FailureCodePopup.
    /// </summary>
    public abstract class FailureCodePopup : UserControl
    {
        /// <summary>
        /// The .ascx markup supplies the concrete class for this abstract one. Protected fields are
        /// bound by ASP.NET to markup controls with the same ID, so renaming one without its
        /// control leaves it null.
        /// </summary>
        protected GridColumn gridColumn1;
        protected GridColumn gridColumn2;
        protected NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
        protected Button button1;
        protected Grid gdSearch;

        private void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Load handler is attached before the
        /// base control's own Init work.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }
    }
}
