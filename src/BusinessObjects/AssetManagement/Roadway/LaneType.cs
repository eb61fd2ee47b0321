/*
 * Reads roadway lane types. LaneKey reads and writes the key that FeatureType holds. The class
 * takes its key column, Code field and LoadByID lookup from FeatureType, and names LaneTypes as
 * its table.
 */
namespace Welririx.AssetManagement.Roadway
{
    using Welririx.Core;

    public interface ILaneTypeBase
    {
        int LaneKey { get; set; }

        string Code { get; set; }
    }

    /// <summary>
    /// A roadway lane type.
    /// </summary>
    public interface ILaneType : ILaneTypeBase
    {
        Result LoadByKey();

        Result LoadByID();
    }

    public class LaneType : FeatureType, ILaneType
    {
        public int LaneKey
        {
            get { return this.Key; }
            set { this.Key = value; }
        }

        protected override string TableName
        {
            get { return "LaneTypes"; }
        }
    }
}
