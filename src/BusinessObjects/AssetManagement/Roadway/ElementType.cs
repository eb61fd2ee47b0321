/*
 * Reads roadway element types. ElementKey reads and writes the key that FeatureType holds. The
 * class takes its key column, Code field and LoadByID lookup from FeatureType, and names
 * ElementTypes as its table.
 */
namespace Welririx.AssetManagement.Roadway
{
    using Welririx.Core;

    public interface IElementTypeBase
    {
        int ElementKey { get; set; }

        string Code { get; set; }
    }

    /// <summary>
    /// A roadway element type.
    /// </summary>
    public interface IElementType : IElementTypeBase
    {
        Result LoadByKey();

        Result LoadByID();
    }

    public class ElementType : FeatureType, IElementType
    {
        public int ElementKey
        {
            get { return this.Key; }
            set { this.Key = value; }
        }

        protected override string TableName
        {
            get { return "ElementTypes"; }
        }
    }
}
