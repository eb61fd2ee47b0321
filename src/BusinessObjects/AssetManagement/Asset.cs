/*
 * Reads one asset row into memory and reaches its work orders on demand. ReadRow fills each field
 * from the row and turns null text columns into empty strings. It assigns the type code through
 * AssetType, whose setter looks up the type's description and asset class. WorkOrders runs a fresh
 * query of the work order table, filtered by this AssetKey, each time it is read.
 */
namespace Welririx.AssetManagement
{
    using System.Data;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.WorkManagement;

    /// <summary>
    /// An asset: its type, unit IDs, unit type and description.
    /// </summary>
    public interface IAsset
    {
        int AssetKey { get; set; }

        IAssetType AssetType { get; }

        string ID { get; }

        string ID2 { get; }

        UnitIDType UnitIDType { get; }

        UnitIDType UnitID2Type { get; }

        string UnitType { get; }

        string UnitDesc { get; }

        /// <summary>
        /// All work orders of the asset.
        /// </summary>
        IWorkOrderCollection WorkOrders { get; }

        Result LoadByKey();
    }

    public class Asset : BusinessComponent, IAsset
    {
        private const string m_TABLE = "Assets";
        private const string m_KEY = "AssetKey";

        public int AssetKey { get; set; }

        public IAssetType AssetType { get; } = new AssetType();

        public string ID { get; private set; }

        public string ID2 { get; private set; }

        public UnitIDType UnitIDType { get; } = new UnitIDType();

        public UnitIDType UnitID2Type { get; } = new UnitIDType();

        public string UnitType { get; private set; }

        public string UnitDesc { get; private set; }

        public IWorkOrderCollection WorkOrders
        {
            get
            {
                // Each get builds and loads a new collection, so two reads return two separate
                // lists that can differ if the data changed in between; keep the result when it is
                // used more than once.
                IWorkOrderCollection workOrders = new WorkOrderCollection();
                // IsAssetFailure is left false, so every work order stored under this asset key is
                // included, not only the failure ones.
                workOrders.Asset = this.AssetKey;
                workOrders.Load();
                return workOrders;
            }
        }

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
            get { return this.AssetKey; }
            set { this.AssetKey = value; }
        }

        protected override void ReadRow(DataRow row)
        {
            this.AssetKey = (int)row[m_KEY];
            // Setting the code through IAssetType runs that type's lookup; an unknown code leaves
            // the type's Description and Moniker empty instead of throwing.
            this.AssetType.AssetType = (int)row["AssetType"];
            this.ID = Field<string>(row, "ID") ?? "";
            this.ID2 = Field<string>(row, "ID2") ?? "";
            this.UnitIDType.Description = Field<string>(row, "UnitIDType") ?? "";
            this.UnitID2Type.Description = Field<string>(row, "UnitID2Type") ?? "";
            this.UnitType = Field<string>(row, "UnitType") ?? "";
            this.UnitDesc = Field<string>(row, "UnitDesc") ?? "";
        }
    }

    /// <summary>
    /// The kind of a unit ID, such as "Sign #".
    /// </summary>
    public class UnitIDType
    {
        public string Description { get; set; }
    }
}
