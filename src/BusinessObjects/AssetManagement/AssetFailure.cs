/*
 * Maps rows of the AssetFailures table, each linking one failure definition to an asset type, a
 * unit type and, for roadways, a feature kind and feature key. AssetFailure holds its definition
 * and asset type as nested objects, which Clear creates and which ReadRow, CopyFrom and WriteRow
 * then read and fill. AssetFailureCollection gathers the rows of one definition key and lets
 * callers add or remove entries in memory. Failure.AddFailureDefn stamps the new definition key
 * into each entry before adding it.
 */
namespace Welririx.AssetManagement
{
    using System.Collections;
    using System.Data;
    using System.Linq;
    using Welririx.AssetManagement.Roadway;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Collections;

    /// <summary>
    /// An asset type that a failure applies to: the type, its unit type, or for roadways a feature.
    /// </summary>
    public interface IAssetFailure
    {
        int FailureAssetKey { get; set; }

        IFailure FailureDefinition { get; }

        IAssetType AssetType { get; }

        string UnitType { get; set; }

        LinearFeatureType AssetFeatureType { get; set; }

        /// <summary>
        /// Key of the roadway element, lane or marking type.
        /// </summary>
        int AssetFeature { get; set; }

        Result LoadByKey();

        Result AddAssetFailure();

        Result UpdateAssetFailure();

        Result CopyFrom(IAssetFailure assetFailure);

        void Clear();
    }

    public class AssetFailure : BusinessComponent, IAssetFailure
    {
        private const string m_TABLE = "AssetFailures";
        private const string m_KEY = "FailureAssetKey";

        public AssetFailure()
        {
            // Clear creates FailureDefinition and AssetType; without this call both stay null and
            // ReadRow or CopyFrom throw a NullReferenceException on their first nested assignment.
            this.Clear();
        }

        public int FailureAssetKey { get; set; }

        public IFailure FailureDefinition { get; private set; }

        public IAssetType AssetType { get; private set; }

        public string UnitType { get; set; }

        /// <summary>
        /// After Clear this is 0, which matches none of the LinearFeatureType members, and it stays
        /// 0 until a feature kind is assigned.
        /// </summary>
        public LinearFeatureType AssetFeatureType { get; set; }

        public int AssetFeature { get; set; }

        protected override string TableName
        {
            get { return m_TABLE; }
        }

        protected override string KeyColumn
        {
            get { return m_KEY; }
        }

        protected override int Key
        {
            get { return this.FailureAssetKey; }
            set { this.FailureAssetKey = value; }
        }

        public Result AddAssetFailure()
        {
            return this.Insert();
        }

        public Result UpdateAssetFailure()
        {
            return this.Update();
        }

        /// <summary>
        /// Copies the values of another asset failure, its asset type as a new one.
        /// </summary>
        public Result CopyFrom(IAssetFailure assetFailure)
        {
            Result result = Result.Success;
            // The key is copied as well, so the copy carries the same FailureAssetKey as its
            // source.
            this.FailureAssetKey = assetFailure.FailureAssetKey;
            // Only the definition key crosses over, into this object's own Failure, so the copied
            // definition has an empty code and description. Later changes to the source's nested
            // objects do not show here.
            this.FailureDefinition.FailureDefinitionKey = assetFailure.FailureDefinition.FailureDefinitionKey;
            // Assigning through IAssetType runs the type lookup again, so the description is read
            // afresh for the copied code.
            this.AssetType.AssetType = assetFailure.AssetType.AssetType;
            this.UnitType = assetFailure.UnitType;
            this.AssetFeatureType = assetFailure.AssetFeatureType;
            this.AssetFeature = assetFailure.AssetFeature;
            return result;
        }

        public void Clear()
        {
            this.FailureAssetKey = 0;
            this.FailureDefinition = new Failure();
            this.AssetType = new AssetType();
            this.UnitType = "";
            this.AssetFeatureType = 0;
            this.AssetFeature = 0;
        }

        protected override void ReadRow(DataRow row)
        {
            this.FailureAssetKey = (int)row[m_KEY];
            // Only the definition's key is set and the Failure is not loaded. Because of this,
            // Failure.ReadRow, which reads these rows, does not loop back into itself.
            this.FailureDefinition.FailureDefinitionKey = (int)row["FailureDefinitionKey"];
            this.AssetType.AssetType = (int)row["AssetType"];
            this.UnitType = Field<string>(row, "UnitType") ?? "";
            // A stored 0 becomes the unnamed enum value 0, matching the state Clear sets.
            this.AssetFeatureType = (LinearFeatureType)Field<int>(row, "AssetFeatureType");
            this.AssetFeature = Field<int>(row, "AssetFeature");
        }

        /// <summary>
        /// Writes every column except FailureAssetKey. The enum is stored as its int value, for
        /// example RoadwayLane is stored as 2, and 0 when no feature kind is set.
        /// </summary>
        protected override void WriteRow(DataRow row)
        {
            row["FailureDefinitionKey"] = this.FailureDefinition.FailureDefinitionKey;
            row["AssetType"] = this.AssetType.AssetType;
            row["UnitType"] = this.UnitType;
            row["AssetFeatureType"] = (int)this.AssetFeatureType;
            row["AssetFeature"] = this.AssetFeature;
        }
    }

    /// <summary>
    /// The asset types of one failure definition.
    /// </summary>
    public class AssetFailureCollection : ComponentCollection
    {
        public int FailureDefinitionKey { get; set; }

        public override Result Load()
        {
            // Rows keep table order, filtered to one definition. With the default key 0, only rows
            // stored under key 0 match.
            return this.LoadRows<AssetFailure>(DataStore.Data.Tables["AssetFailures"].Rows.Cast<DataRow>()
                .Where(row => (int)row["FailureDefinitionKey"] == this.FailureDefinitionKey));
        }

        public Result Add(IAssetFailure assetFailure)
        {
            // The entry must derive from BusinessComponent, or the cast throws
            // InvalidCastException. Duplicates are not checked, and nothing is written to the
            // table here.
            this.Items.Add((BusinessComponent)assetFailure);
            return Result.Success;
        }

        public Result RemoveByKey(int failureAssetKey)
        {
            // Every entry with the key is removed, and an unknown key still returns Success. For
            // example, RemoveByKey(0) drops all unsaved entries, since each one still has
            // FailureAssetKey 0.
            this.Items.RemoveAll(item => ((IAssetFailure)item).FailureAssetKey == failureAssetKey);
            return Result.Success;
        }
    }
}
