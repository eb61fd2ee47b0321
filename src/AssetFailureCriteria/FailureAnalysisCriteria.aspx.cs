namespace Welririx.AssetManagement
{
    using System;
    using Welririx.Common;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Business.Reflection;
    using Welririx.UI.Web.Controls;

    /// <summary>
    /// Summary description for FailureAnalysisCriteria.
    /// </summary>
    public class FailureAnalysisCriteria : Page
    {
        /// <summary>
        /// These fields are bound by ID to controls in the .aspx markup. Renaming one without its
        /// control ID leaves it null.
        /// </summary>
        protected DropDownItem dropDownItem1;
        protected DropDownItem ddElement;
        protected DropDownItem ddiLine;
        protected DropDownItem ddiElement;
        protected DropDownItem ddiLane;
        protected DropDownItem ddiMarking;
        protected GroupArea gaCriteria;
        protected Label Label1;
        protected EditBox ebGroupID;
        protected EditBox ebStartDate;
        protected EditBox ebEndDate;
        protected EditBox ebFailType;
        protected EditBox ebDescription;
        protected DropDownBox ddbUOM;
        protected NavigationBar NavigationBar1;

        private void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit, so HeaderTitle is already set from the
        /// localised FailureAnalysis_TabTitle string, looked up via an Asset component created for
        /// the current user.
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
            ServerApplication.Strings.LoadLocalString(ref sLocalString, asset, "FailureAnalysis_TabTitle", null);
            base.HeaderTitle = sLocalString;

            this.Load += new EventHandler(this.Page_Load);
        }
    }
}
