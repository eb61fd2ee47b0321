namespace Welririx.AssetManagement.Roadway
{
    using System.Data;
    using Welririx.Core;
    using Welririx.Core.Business;

    /// <summary>
    /// The kind of roadway feature that a failure applies to.
    /// </summary>
    public enum LinearFeatureType
    {
        RoadwayElement = 1,
        RoadwayLane = 2,
        RoadwayMarking = 3
    }

    /// <summary>
    /// A roadway feature type (element, lane or marking): a key and a code.
    /// </summary>
    public abstract class FeatureType : BusinessComponent
    {
        public string Code { get; set; } = "";

        protected override string KeyColumn
        {
            get { return "Key"; }
        }

        protected override int Key { get; set; }

        /// <summary>
        /// Loads the feature type of its code.
        /// </summary>
        public Result LoadByID()
        {
            return this.Load(this.FindRow("Code", this.Code));
        }

        protected override void ReadRow(DataRow row)
        {
            this.Key = (int)row[this.KeyColumn];
            this.Code = (string)row["Code"];
        }
    }
}
