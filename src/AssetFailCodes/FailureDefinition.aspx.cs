namespace Welririx.AssetManagement
{
    using System;
    using Welririx.Common;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Business.Reflection;
    using Welririx.UI.Web.Controls;

    /// <summary>
    /// Summary description for FailureDefinition.
    /// </summary>
    public class FailureDefinition : Page
    {
        #region Controls

        /// <summary>
        /// These fields are bound by ID to controls in the .aspx markup. A field with no matching
        /// control stays null.
        /// </summary>
        protected NavigationBar NavigationBar1;
        protected EditBox ebDescription;
        protected EditBox ebExpireDate;
        protected EditBox ebFailCode;
        protected Grid gAssetType;
        protected GridColumn gcAssetType;
        protected GridColumn gcUnitType;
        protected GridColumn gcFeatureType;
        protected GridColumn gcFeature;
        protected GridColumn gcAssetFailureKey;
        protected GroupBox gbFailDefn;

        #endregion

        private void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// InitializeComponent runs first, so HeaderTitle is set before base.OnInit. The title
        /// comes from the localised FailureDefinition_TabTitle string, looked up through a new
        /// Asset component for the current user.
        /// </summary>
        protected override void OnInit(EventArgs e)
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
            string sLocalString = "";
            IAsset asset = ServerApplication.NewComponent("Welririx.AssetManagement.Asset", this.CurrentUser) as IAsset;
            ServerApplication.Strings.LoadLocalString(ref sLocalString, asset, "FailureDefinition_TabTitle", null);
            base.HeaderTitle = sLocalString;

            this.Load += new EventHandler(this.Page_Load);
        }
    }
}
