/*
 * Code-behind for a page derived from InfoViewerPage that shows a failure definition.
 * Designer-declared fields bind a navigation bar, edit boxes for the description, expiry date and
 * fail code, and an asset type grid with its columns inside a group box. OnInit runs the designer
 * setup, which sets the header title and hooks an empty Page_Load.
 */
namespace Welririx.AssetManagement
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.Utility.Exceptions;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.Core;

	public class FailureDefinitionViewer : InfoViewerPage
	{
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.EditBox ebDescription;
        protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
        protected Welririx.UI.Web.Controls.EditBox ebFailCode;
		/// <summary>
		/// The column fields of this grid share their names with the DataTable columns that the
		/// applet's OnLoadAssetTypeGrid builds.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid gAssetType;
        protected Welririx.UI.Web.Controls.GridColumn gcAssetType;
        protected Welririx.UI.Web.Controls.GridColumn gcUnitType;
        protected Welririx.UI.Web.Controls.GridColumn gcFeatureType;
        protected Welririx.UI.Web.Controls.GridColumn gcFeature;
        protected Welririx.UI.Web.Controls.GridColumn gcAssetFailureKey;
		protected Welririx.UI.Web.Controls.GroupBox gbFailDefn;
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first, so the header title and the Load handler are in
			// place before the base page initialises.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.HeaderTitle = "Failure Definition InfoViewer";
			this.Load += new System.EventHandler(this.Page_Load);

        }
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
