/*
 * Loads every stored failure definition. Load sorts the rows by FailureDefinitionKey, so
 * enumeration follows key order and not table order, and each item is a Failure.
 */
namespace Welririx.AssetManagement
{
    using System.Collections;
    using System.Data;
    using System.Linq;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Collections;

    /// <summary>
    /// All stored failure definitions, in key order.
    /// </summary>
    public interface IFailureCollection : IEnumerable
    {
        Result Load();
    }

    public class FailureCollection : ComponentCollection, IFailureCollection
    {
        public override Result Load()
        {
            return this.LoadRows<Failure>(DataStore.Data.Tables["Failures"].Rows.Cast<DataRow>().OrderBy(row => (int)row["FailureDefinitionKey"]));
        }
    }
}
