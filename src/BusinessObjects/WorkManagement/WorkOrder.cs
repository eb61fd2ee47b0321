/*
 * Reads a work order from its row, along with the failures it reports. ReadRow fills the fields
 * and then builds the Failures list from WorkOrderFailures rows that share the order's
 * WorkOrderKey. Each WorkOrderFailure holds a Failure that carries only its definition key.
 * CopyFrom copies the public values from another order and leaves the key alone.
 */
namespace Welririx.WorkManagement
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Welririx.AssetManagement;
    using Welririx.Core;
    using Welririx.Core.Business;

    /// <summary>
    /// A work order on an asset, with the failures it reports; linear work covers a foot range.
    /// </summary>
    public interface IWorkOrder
    {
        string WorkOrderID { get; }

        string Activity { get; }

        DateTime InitiatedDateTime { get; }

        DateTime CompletedDateTime { get; }

        bool IsAssetFailure { get; }

        double LinearFromFeet { get; }

        double LinearToFeet { get; }

        List<IWorkOrderFailure> Failures { get; }

        Result CopyFrom(IWorkOrder workOrder);
    }

    /// <summary>
    /// A failure that a work order reports.
    /// </summary>
    public interface IWorkOrderFailure
    {
        IFailure FailureDefinition { get; }
    }

    public class WorkOrder : BusinessComponent, IWorkOrder
    {
        private const string m_TABLE = "WorkOrders";
        private const string m_KEY = "WorkOrderKey";

        public string WorkOrderID { get; private set; }

        public string Activity { get; private set; }

        public DateTime InitiatedDateTime { get; private set; }

        public DateTime CompletedDateTime { get; private set; }

        public bool IsAssetFailure { get; private set; }

        public double LinearFromFeet { get; private set; }

        public double LinearToFeet { get; private set; }

        public List<IWorkOrderFailure> Failures { get; private set; } = new List<IWorkOrderFailure>();

        protected override string TableName
        {
            get { return m_TABLE; }
        }

        protected override string KeyColumn
        {
            get { return m_KEY; }
        }

        /// <summary>
        /// The key is set only by ReadRow and is used to find the order's failure rows.
        /// </summary>
        protected override int Key { get; set; }

        public Result CopyFrom(IWorkOrder workOrder)
        {
            Result result = Result.Success;
            // The key is not copied, so the copy keeps its own WorkOrderKey.
            this.WorkOrderID = workOrder.WorkOrderID;
            this.Activity = workOrder.Activity;
            this.InitiatedDateTime = workOrder.InitiatedDateTime;
            this.CompletedDateTime = workOrder.CompletedDateTime;
            this.IsAssetFailure = workOrder.IsAssetFailure;
            this.LinearFromFeet = workOrder.LinearFromFeet;
            this.LinearToFeet = workOrder.LinearToFeet;
            // The list itself is new, but its IWorkOrderFailure items are shared with the source
            // order.
            this.Failures = new List<IWorkOrderFailure>(workOrder.Failures);
            return result;
        }

        protected override void ReadRow(DataRow row)
        {
            this.Key = (int)row[m_KEY];
            this.WorkOrderID = Field<string>(row, "WorkOrderID") ?? "";
            this.Activity = Field<string>(row, "Activity") ?? "";
            // A null initiated time throws on this cast, so every stored order needs one.
            this.InitiatedDateTime = (DateTime)row["InitiatedDateTime"];
            // A missing completion time becomes NullDefault.DateTimeDefault, so compare against
            // that value rather than test for null.
            this.CompletedDateTime = row.IsNull("CompletedDateTime") ? NullDefault.DateTimeDefault : (DateTime)row["CompletedDateTime"];
            this.IsAssetFailure = Field<bool>(row, "IsAssetFailure");
            this.LinearFromFeet = Field<double>(row, "LinearFromFeet");
            this.LinearToFeet = Field<double>(row, "LinearToFeet");
            // Failure rows are kept in table order. An order with no matching rows gets an empty
            // list, not null.
            this.Failures = DataStore.Data.Tables["WorkOrderFailures"].Rows.Cast<DataRow>().Where(failure => (int)failure[m_KEY] == this.Key)
                .Select(failure => (IWorkOrderFailure)new WorkOrderFailure((int)failure["FailureDefinitionKey"])).ToList();
        }
    }

    public class WorkOrderFailure : IWorkOrderFailure
    {
        public WorkOrderFailure(int failureDefinitionKey)
        {
            // Only the key is set. The Failure constructor has already cleared the other fields,
            // so its code and description stay empty until the definition is loaded.
            this.FailureDefinition = new Failure { FailureDefinitionKey = failureDefinitionKey };
        }

        public IFailure FailureDefinition { get; }
    }
}
