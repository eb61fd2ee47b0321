namespace Welririx.AssetManagement
{
    using System.Data;
    using System.Linq;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Collections;
    using Welririx.Security;

    /// <summary>
    /// An asset type: product-defined (system) or agency-defined. Its description follows its code.
    /// </summary>
    public interface IAssetType
    {
        int AssetType { get; set; }

        string Description { get; }

        bool IsSystemType();
    }

    public class AssetType : BusinessComponent, IAssetType
    {
        private const string m_TABLE = "AssetTypes";
        private const string m_KEY = "AssetType";
        private bool m_isSystem;

        public string Description { get; private set; } = "";

        /// <summary>
        /// The asset class of the type.
        /// </summary>
        public string Moniker { get; private set; } = "";

        /// <summary>
        /// The type code; setting it reads the type's description.
        /// </summary>
        int IAssetType.AssetType
        {
            get { return this.Key; }
            set
            {
                this.Key = value;
                if (this.LoadByKey().IsNoDataFound)
                {
                    this.Description = "";
                    this.Moniker = "";
                    this.m_isSystem = false;
                }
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

        protected override int Key { get; set; }

        public bool IsSystemType()
        {
            return this.m_isSystem;
        }

        protected override void ReadRow(DataRow row)
        {
            this.Key = (int)row[m_KEY];
            this.Description = Field<string>(row, "Description") ?? "";
            this.Moniker = Field<string>(row, "Moniker") ?? "";
            this.m_isSystem = Field<bool>(row, "IsSystem");
        }
    }

    /// <summary>
    /// The asset types.
    /// </summary>
    public interface IAssetTypeCollection
    {
        Result Load();

        /// <summary>
        /// The asset types whose module the licence grants.
        /// </summary>
        IAssetTypeCollection GetPurchasedAssetTypesCollection();
    }

    public class AssetTypeCollection : ComponentCollection, IAssetTypeCollection
    {
        public override Result Load()
        {
            return this.LoadRows<AssetType>(DataStore.Data.Tables["AssetTypes"].Rows.Cast<DataRow>());
        }

        public IAssetTypeCollection GetPurchasedAssetTypesCollection()
        {
            AssetTypeCollection purchased = new AssetTypeCollection();
            purchased.Items.AddRange(this.Items.Where(item => Licence.IsModulePurchased(((AssetType)item).Moniker)));
            return purchased;
        }
    }

    /// <summary>
    /// Asset class lookups.
    /// </summary>
    public static class BaseClassUtil
    {
        /// <summary>
        /// The asset class stored for the type code.
        /// </summary>
        public static string GetAssetMonikerFromTypeCode(int assetType)
        {
            AssetType type = new AssetType();
            ((IAssetType)type).AssetType = assetType;
            return type.Moniker;
        }
    }
}
