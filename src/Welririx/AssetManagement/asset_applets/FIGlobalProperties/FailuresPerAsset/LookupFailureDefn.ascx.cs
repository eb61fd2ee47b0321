namespace Welririx.AssetManagement
{
	using System;
	using System.Web;
    using System.ComponentModel;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using Welririx.Core;
	using Welririx.UI;
	using Welririx.UI.Web.Controls;
	using Welririx.Core.Collections;


	/// <summary>
	/// Lookup control for Failure Definitions.
	/// </summary>
	public abstract class LookupFailureDefn : System.Web.UI.UserControl
	{
		/// <summary>
		/// Protected fields are bound by ASP.NET to the same-named control IDs in the .ascx markup,
		/// so renaming one breaks the binding.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
		protected Welririx.UI.Web.Controls.EditBox ebFailureCode;
		protected Welririx.UI.Web.Controls.GroupBox gbFailureLookup;
		protected Welririx.UI.Web.Controls.Grid gdSearch;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

        /// <summary>
        /// InitializeComponent runs before base.OnInit so the Load handler is attached before the
        /// Load event fires.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }



	}
}
