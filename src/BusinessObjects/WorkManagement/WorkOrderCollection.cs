namespace Welririx.WorkManagement
{
    using System.Collections;
    using System.Data;
    using System.Linq;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Collections;

    /// <summary>
    /// The work orders of an asset, or only its asset failures.
    /// </summary>
    public interface IWorkOrderCollection : IEnumerable
    {
        /// <summary>
        /// Key of the asset whose work orders are loaded.
        /// </summary>
        int Asset { get; set; }

        bool IsAssetFailure { get; set; }

        Result Load();

        Result Add(IWorkOrder workOrder);
    }

    public class WorkOrderCollection : ComponentCollection, IWorkOrderCollection
    {
        public int Asset { get; set; }

        public bool IsAssetFailure { get; set; }

        public override Result Load()
        {
            return this.LoadRows<WorkOrder>(DataStore.Data.Tables["WorkOrders"].Rows.Cast<DataRow>()
                .Where(row => (int)row["AssetKey"] == this.Asset && (!this.IsAssetFailure || (bool)row["IsAssetFailure"]))
                .OrderBy(row => (int)row["WorkOrderKey"]));
        }

        public Result Add(IWorkOrder workOrder)
        {
            this.Items.Add((WorkOrder)workOrder);
            return Result.Success;
        }
    }
}
