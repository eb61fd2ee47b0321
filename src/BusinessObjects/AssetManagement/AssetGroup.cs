/*
 * Loads a named asset group and the assets it covers. LoadByID finds the group's row by GroupID.
 * ReadRow keeps the row's GroupKey and uses it to gather matching AssetGroupItems rows, loading
 * each item's asset by key. It pairs each asset with the item's from and to feet.
 */
namespace Welririx.AssetManagement
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Welririx.Core;
    using Welririx.Core.Business;

    /// <summary>
    /// A named group of assets; road and linear items cover a foot range of their asset.
    /// </summary>
    public interface IAssetGroup
    {
        string GroupID { get; set; }

        List<IAssetGroupItem> GroupAssets { get; }

        /// <summary>
        /// Loads the group of its group ID, with its items.
        /// </summary>
        Result LoadByID();
    }

    public interface IAssetGroupItem
    {
        IAsset Asset { get; }

        double FeetFromEntity { get; }

        double FeetToEntity { get; }
    }

    public class AssetGroup : BusinessComponent, IAssetGroup
    {
        private const string m_TABLE = "AssetGroups";
        private const string m_KEY = "GroupKey";

        public string GroupID { get; set; } = "";

        public List<IAssetGroupItem> GroupAssets { get; } = new List<IAssetGroupItem>();

        protected override string TableName
        {
            get { return m_TABLE; }
        }

        protected override string KeyColumn
        {
            get { return m_KEY; }
        }

        /// <summary>
        /// The group key is not exposed publicly; ReadRow sets it only to join the group to its
        /// item rows.
        /// </summary>
        protected override int Key { get; set; }

        public Result LoadByID()
        {
            // GroupID must be set before the call, because the row lookup uses its current value.
            return this.Load(this.FindRow("GroupID", this.GroupID));
        }

        protected override void ReadRow(DataRow row)
        {
            this.Key = (int)row[m_KEY];
            this.GroupID = (string)row["GroupID"];
            // Clearing first keeps a second load from adding the items again to the list.
            this.GroupAssets.Clear();
            foreach (DataRow item in DataStore.Data.Tables["AssetGroupItems"].Rows.Cast<DataRow>().Where(item => (int)item[m_KEY] == this.Key))
            {
                Asset asset = new Asset { AssetKey = (int)item["AssetKey"] };
                // Each item runs its own asset lookup, so a group of n items reads the asset table
                // n times.
                asset.LoadByKey();
                // The foot values are taken as stored, with no ordering or range check between
                // from and to.
                this.GroupAssets.Add(new AssetGroupItem(asset, Field<double>(item, "FeetFromEntity"), Field<double>(item, "FeetToEntity")));
            }
        }
    }

    public class AssetGroupItem : IAssetGroupItem
    {
        public AssetGroupItem(IAsset asset, double feetFromEntity, double feetToEntity)
        {
            this.Asset = asset;
            this.FeetFromEntity = feetFromEntity;
            this.FeetToEntity = feetToEntity;
        }

        public IAsset Asset { get; }

        public double FeetFromEntity { get; }

        public double FeetToEntity { get; }
    }
}
