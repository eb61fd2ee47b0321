namespace Welririx.AssetManagement
{
    using System;
    using Welririx.Common;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Business.Reflection;
    using Welririx.UI.Web.Controls;

    /// <summary>
    /// Summary description for FailureAnalysisData.
    /// </summary>
    public class FailureAnalysisData : Page
    {
        /// <summary>
        /// These fields are bound by ID to controls in the .aspx markup. A field whose ID has no
        /// matching control stays null.
        /// </summary>
        protected DropDownItem dropDownItem1;
        protected DropDownItem ddElement;
        protected DropDownItem ddiLine;
        protected DropDownItem ddiElement;
        protected DropDownItem ddiLane;
        protected DropDownItem ddiMarking;
        protected EditBox ebDescription;
        protected EditBox ebFailType;
        protected EditBox ebStartDate;
        protected EditBox ebGroupID;
        protected Grid gAssets;
        protected GridColumn gcAssetID;
        protected GridColumn gcUnitType;
        protected GridColumn gcFailures;
        protected GridColumn gcDescription;
        protected GridColumn gcAssetType;
        protected GridColumn gcAssetKey;
        protected ChartControl cFailures;
        protected GridColumn gcChartData;
        protected EditBox ebEndDate;
        protected DropDownBox ddbUOM;
        protected NavigationBar NavigationBar1;

        private void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit, so HeaderTitle is set first. Unlike the
        /// criteria page, the title here is a fixed English string, not a localised lookup, so it
        /// stays the same for every user's language.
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
            base.HeaderTitle = "Asset Failure Analysis";
            this.Load += new EventHandler(this.Page_Load);
        }
    }
}
