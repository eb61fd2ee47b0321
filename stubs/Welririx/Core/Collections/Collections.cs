// Stand-in for the Welririx framework: the applet's component list and the base of component collections.
namespace Welririx.Core.Collections
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using Welririx.Core.Business;

    /// <summary>
    /// The components of an applet, by ID.
    /// </summary>
    public class ComponentList
    {
        private readonly Dictionary<string, object> m_components = new Dictionary<string, object>();

        public void Add(object component, string id)
        {
            this.m_components[id] = component;
        }

        public object GetByID(string id)
        {
            object component;
            this.m_components.TryGetValue(id ?? "", out component);
            return component;
        }
    }

    /// <summary>
    /// A collection of business components read from the data store.
    /// </summary>
    public abstract class ComponentCollection : IComponentCollection, IEnumerable
    {
        protected List<BusinessComponent> Items { get; } = new List<BusinessComponent>();

        public int Count
        {
            get { return this.Items.Count; }
        }

        public BusinessComponent this[int index]
        {
            get { return this.Items[index]; }
        }

        public abstract Result Load();

        public IEnumerator GetEnumerator()
        {
            return this.Items.GetEnumerator();
        }

        /// <summary>
        /// Replaces the items with one component of each row; no data found when there is no row.
        /// </summary>
        protected Result LoadRows<T>(IEnumerable<DataRow> rows) where T : BusinessComponent, new()
        {
            Result result = Result.Success;
            this.Items.Clear();
            foreach (DataRow row in rows)
            {
                T item = new T();
                item.ReadRow(row);
                this.Items.Add(item);
            }
            if (this.Items.Count == 0)
            {
                result = Result.NoDataFound;
            }
            return result;
        }
    }
}
