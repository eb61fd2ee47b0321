/*
 * Reads roadway marking types. MarkingKey reads and writes the key that FeatureType holds. The
 * class takes its key column, Code field and LoadByID lookup from FeatureType, and names
 * MarkingTypes as its table.
 */
namespace Welririx.AssetManagement.Roadway
{
    using Welririx.Core;

    public interface IMarkingTypeBase
    {
        int MarkingKey { get; set; }

        string Code { get; set; }
    }

    /// <summary>
    /// A roadway marking type.
    /// </summary>
    public interface IMarkingType : IMarkingTypeBase
    {
        Result LoadByKey();

        Result LoadByID();
    }

    public class MarkingType : FeatureType, IMarkingType
    {
        public int MarkingKey
        {
            get { return this.Key; }
            set { this.Key = value; }
        }

        protected override string TableName
        {
            get { return "MarkingTypes"; }
        }
    }
}
