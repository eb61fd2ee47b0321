// Stand-in for the Welririx framework: the base of the business components, kept in the in-memory data store.
namespace Welririx.Core.Business
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Welririx.Core.Business.Reflection;

    /// <summary>
    /// A business component: one row of a data store table.
    /// </summary>
    public abstract class BusinessComponent
    {
        /// <summary>
        /// The table that holds the component.
        /// </summary>
        protected abstract string TableName { get; }

        /// <summary>
        /// The key column of the table.
        /// </summary>
        protected abstract string KeyColumn { get; }

        /// <summary>
        /// The component's key.
        /// </summary>
        protected internal abstract int Key { get; set; }

        /// <summary>
        /// The value at a property path such as "AssetType.Description".
        /// </summary>
        public object GetProperty(string path)
        {
            return PropertyPath.GetValue(this, path);
        }

        /// <summary>
        /// Loads the component of its key.
        /// </summary>
        public virtual Result LoadByKey()
        {
            return this.Load(this.FindRow(this.KeyColumn, this.Key));
        }

        /// <summary>
        /// Writes the component over its stored row.
        /// </summary>
        public virtual Result Update()
        {
            Result result = Result.NoDataFound;
            DataRow row = this.FindRow(this.KeyColumn, this.Key);
            if (row != null)
            {
                this.WriteRow(row);
                result = Result.Success;
            }
            return result;
        }

        /// <summary>
        /// The stored keys, in order.
        /// </summary>
        protected internal IList<int> StoredKeys()
        {
            return this.Table.Rows.Cast<DataRow>().Select(row => (int)row[this.KeyColumn]).OrderBy(key => key).ToList();
        }

        /// <summary>
        /// Copies a stored row into the component.
        /// </summary>
        protected internal abstract void ReadRow(DataRow row);

        /// <summary>
        /// Copies the component into a stored row; a component that is only read writes nothing.
        /// </summary>
        protected virtual void WriteRow(DataRow row)
        {
        }

        protected DataTable Table
        {
            get { return DataStore.Data.Tables[this.TableName]; }
        }

        /// <summary>
        /// Reads the row, or answers no data found when there is none.
        /// </summary>
        protected Result Load(DataRow row)
        {
            Result result = Result.NoDataFound;
            if (row != null)
            {
                this.ReadRow(row);
                result = Result.Success;
            }
            return result;
        }

        /// <summary>
        /// The first stored row whose column holds the value, or null.
        /// </summary>
        protected DataRow FindRow(string column, object value)
        {
            return this.Table.Rows.Cast<DataRow>().FirstOrDefault(row => object.Equals(row[column], value));
        }

        /// <summary>
        /// Stores the component as a new row under a new key. Key 1 means "none", so new keys start at 2.
        /// </summary>
        protected Result Insert()
        {
            Result result = Result.Success;
            this.Key = Math.Max(1, this.StoredKeys().DefaultIfEmpty(1).Max()) + 1;
            DataRow row = this.Table.NewRow();
            row[this.KeyColumn] = this.Key;
            this.WriteRow(row);
            this.Table.Rows.Add(row);
            return result;
        }

        /// <summary>
        /// A stored value, or the default when the column is empty.
        /// </summary>
        protected static T Field<T>(DataRow row, string column)
        {
            return row.IsNull(column) ? default(T) : (T)row[column];
        }
    }

    /// <summary>
    /// A loadable collection of business components.
    /// </summary>
    public interface IComponentCollection
    {
        int Count { get; }

        BusinessComponent this[int index] { get; }

        Result Load();
    }

    /// <summary>
    /// The in-memory data store: a DataSet opened from a schema and a data file. It stands in for the
    /// product's database; nothing is written back to the file.
    /// </summary>
    public static class DataStore
    {
        public static DataSet Data { get; private set; }

        public static void Open(string schemaPath, string dataPath)
        {
            DataSet data = new DataSet();
            data.ReadXmlSchema(schemaPath);
            data.ReadXml(dataPath, XmlReadMode.IgnoreSchema);
            Data = data;
        }
    }
}
