using System;
using System.Web;
using System.Web.SessionState;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement;

namespace Welririx.AssetManagement
{
	/// <summary>
	/// This applet allows user to view all the Work Orders associated with an Asset
	/// </summary>
	public class FailuresPerAssetApplet : Welririx.UI.Web.VisualApplet
	{
		/// <summary>
		/// Keys under which SetDefaultValues registers the helper components and InitView looks
		/// them up again; both places must use the same key.
		/// </summary>
		private const string m_ASSET = "Asset" ;
         
        private const string m_WORKORDER = "WorkOrder" ;

        /// <summary>
        /// Loads the Asset and collects its asset level failure Work Orders initiated
        /// between the start and end date, then opens the grid page (AssetFailuresGrid.aspx).
        /// 
        /// Implicit method parameters:
        /// - Asset by key
        /// - Start Date
        /// - End date
        /// - Failure Defn key
        /// </summary>
        /// <param name="AssetKey">Asset key.</param>
        /// <param name="StartDate">Start date.</param>
        /// <param name="EndDate">End date.</param>
        /// <param name="FailDefnKey">Failure Defn key.</param>
        public Result InitView(int AssetKey, DateTime StartDate, DateTime EndDate, int FailDefnKey) 
        {
            Result result = Result.Success;    
            // Null when SetDefaultValues could not create or register the component, in which case
            // no Asset is loaded.
            IAsset asset = (IAsset)CompList.GetByID(m_ASSET);
            if (asset != null)
            {
                asset.AssetKey = AssetKey;
                result = asset.LoadByKey();
            }  
            IWorkOrderCollection failureWorkOrders = (IWorkOrderCollection)CompList.GetByID(m_WORKORDER); 
            IWorkOrderCollection WOHelper = (IWorkOrderCollection) NewComponent("Welririx.WorkManagement.WorkOrderCollection"); 
            if (failureWorkOrders != null && WOHelper != null)
            {
                WOHelper.Asset = AssetKey;
                WOHelper.IsAssetFailure = true;
                result += WOHelper.Load(); 
                IWorkOrder wo;
                IWorkOrder newWo;
                // Only iterate when the load succeeded and returned rows.
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    foreach (IWorkOrder workOrder in WOHelper)
                    {
                        // Both ends are exclusive. Adding a day to EndDate lets the whole end day
                        // count when EndDate is at midnight, while an order initiated exactly at
                        // StartDate is left out.
                        if (workOrder.InitiatedDateTime > StartDate && workOrder.InitiatedDateTime < EndDate.AddDays(1))
                        {
                            // A key of 1 or below means no filter, so every failure work order in
                            // the window is added.
                            if (FailDefnKey > 1)
                            {
                                //Get matching failure and if matches add work order with failure
                                foreach (IWorkOrderFailure failure in workOrder.Failures)
                                {
                                    if (failure.FailureDefinition.FailureDefinitionKey == FailDefnKey)
                                    {
                                        wo = (IWorkOrder) NewComponent("Welririx.WorkManagement.WorkOrder");
                                        if (wo == null)
                                            break;
                                        // The result collection gets its own new object filled
                                        // from the loaded one, not the helper's instance.
                                        wo.CopyFrom(workOrder); 
                                        result += failureWorkOrders.Add(wo); 
                                        // Stop at the first matching failure so a work order with
                                        // several matching failures is added only once.
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // else add all
                                newWo = (IWorkOrder) NewComponent("Welririx.WorkManagement.WorkOrder");
                                if (newWo != null)
                                {
                                    newWo.CopyFrom(workOrder); 
                                    result += failureWorkOrders.Add(newWo); 
                                } 
                            }
                        }
                    }
                }
            }
            //This method calls the grid page used to show the work orders
            result += this.OpenWindow(PagePath + "/AssetFailuresGrid.aspx", 500, 436);
            return result;
        }
      
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
        
		    result = base.InitialLoad();  

			return result;
		}
        
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			result = base.SetDefaultValues();

			// Create temporary helper objects and store for use through out these functions
			if (result.IsSuccess)
			{
                /// Create helper Asset
				IAsset assetHelper = (IAsset)NewComponent("Welririx.AssetManagement.Asset");
				if (assetHelper != null) 
					this.CompList.Add(assetHelper, m_ASSET);

																 
                /// Create helper WorkOrder Collection
                IWorkOrderCollection WOHelper = (IWorkOrderCollection) NewComponent("Welririx.WorkManagement.WorkOrderCollection"); 
                if (WOHelper != null)
					this.CompList.Add(WOHelper, m_WORKORDER);

			}

			return result;
		}
	}
}
