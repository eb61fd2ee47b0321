/*
 * Keeps a failure definition: its code, description, optional expiry date and the asset types it
 * applies to. ReadRow reads the definition and then loads its AssetFailures by key. WriteRow
 * stores the definition's columns. When ProcessCollectionsRecursively is set, AddFailureDefn and
 * Update also save each asset failure after the definition. Clear resets the fields to empty
 * defaults, and the constructor calls it so the asset failure collection always exists.
 */
namespace Welririx.AssetManagement
{
    using System;
    using System.Data;
    using Welririx.Core;
    using Welririx.Core.Business;

    /// <summary>
    /// A failure definition: a failure code that work orders report, with the asset types it applies to.
    /// </summary>
    public interface IFailure
    {
        int FailureDefinitionKey { get; set; }

        string Failure { get; set; }

        string Description { get; set; }

        DateTime ExpireDate { get; set; }

        bool HasAssets { get; set; }

        /// <summary>
        /// When set, saving the failure saves its asset types too.
        /// </summary>
        bool ProcessCollectionsRecursively { get; set; }

        AssetFailureCollection AssetFailures { get; }

        Result LoadByKey();

        /// <summary>
        /// Loads the failure of its code.
        /// </summary>
        Result LoadByID();

        /// <summary>
        /// Stores the failure under a new key.
        /// </summary>
        Result AddFailureDefn();

        void Clear();
    }

    public class Failure : BusinessComponent, IFailure
    {
        private const string m_TABLE = "Failures";
        private const string m_KEY = "FailureDefinitionKey";
        /// <summary>
        /// The code is kept in this field and read or set only through IFailure.Failure or
        /// LoadByID.
        /// </summary>
        private string m_failure = "";

        public Failure()
        {
            this.Clear();
        }

        public int FailureDefinitionKey { get; set; }

        /// <summary>
        /// The failure code.
        /// </summary>
        string IFailure.Failure
        {
            get { return this.m_failure; }
            // A null code is stored as an empty string, so LoadByID and WriteRow never see null.
            set { this.m_failure = value ?? ""; }
        }

        public string Description { get; set; }

        public DateTime ExpireDate { get; set; }

        public bool HasAssets { get; set; }

        public bool ProcessCollectionsRecursively { get; set; }

        public AssetFailureCollection AssetFailures { get; private set; }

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
            get { return this.FailureDefinitionKey; }
            set { this.FailureDefinitionKey = value; }
        }

        public Result LoadByID()
        {
            return this.Load(this.FindRow("Failure", this.m_failure));
        }

        public Result AddFailureDefn()
        {
            // The definition is inserted first, so that its new key exists before it is copied
            // into the asset failures below.
            Result result = this.Insert();
            if (this.ProcessCollectionsRecursively)
            {
                foreach (IAssetFailure assetFailure in this.AssetFailures)
                {
                    // Each entry is stamped with the parent's key before its own insert; without
                    // this step it would be saved under key 0. The results of all inserts are
                    // combined into the one returned result.
                    assetFailure.FailureDefinition.FailureDefinitionKey = this.FailureDefinitionKey;
                    result += assetFailure.AddAssetFailure();
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the failure over its stored row, and its asset types when processing collections recursively.
        /// </summary>
        public override Result Update()
        {
            // The entries' definition keys are not restamped here; each entry is saved with
            // whatever key it already holds.
            Result result = base.Update();
            if (this.ProcessCollectionsRecursively)
            {
                foreach (IAssetFailure assetFailure in this.AssetFailures)
                {
                    result += assetFailure.UpdateAssetFailure();
                }
            }
            return result;
        }

        /// <summary>
        /// ProcessCollectionsRecursively is left as it was, so a cleared failure still saves its
        /// asset failures if that flag was set.
        /// </summary>
        public void Clear()
        {
            this.FailureDefinitionKey = 0;
            this.m_failure = "";
            this.Description = "";
            // NullDefault.DateTimeDefault marks the absence of an expiry date; ReadRow and
            // WriteRow map it to and from a null column.
            this.ExpireDate = NullDefault.DateTimeDefault;
            this.HasAssets = false;
            this.AssetFailures = new AssetFailureCollection();
        }

        protected override void ReadRow(DataRow row)
        {
            this.FailureDefinitionKey = (int)row[m_KEY];
            this.m_failure = Field<string>(row, "Failure") ?? "";
            this.Description = Field<string>(row, "Description") ?? "";
            this.ExpireDate = row.IsNull("ExpireDate") ? NullDefault.DateTimeDefault : (DateTime)row["ExpireDate"];
            // HasAssets is read and written as stored; nothing here derives it from AssetFailures.
            this.HasAssets = Field<bool>(row, "HasAssets");
            // A new collection replaces the old one, so entries added in memory before a reload
            // are dropped.
            this.AssetFailures = new AssetFailureCollection { FailureDefinitionKey = this.FailureDefinitionKey };
            this.AssetFailures.Load();
        }

        protected override void WriteRow(DataRow row)
        {
            row["Failure"] = this.m_failure;
            row["Description"] = this.Description;
            row["ExpireDate"] = this.ExpireDate == NullDefault.DateTimeDefault ? (object)DBNull.Value : this.ExpireDate;
            row["HasAssets"] = this.HasAssets;
        }
    }
}
