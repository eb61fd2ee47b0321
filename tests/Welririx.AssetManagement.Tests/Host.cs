using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Xunit;

// The host and the data store are the program's single instances: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.AssetManagement.Tests
{
    /// <summary>
    /// Opens the AppletHost on the sample data, as the start does, and reads what the current page shows.
    /// </summary>
    public static class Host
    {
        public static AppletHost Open()
        {
            // Loads the assembly before the host is built, as nothing here references its types.
            Assembly.Load("Welririx.AssetManagement");
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            return new AppletHost(Path.Combine(folder, "AssetManagement.xsd"), Path.Combine(folder, "data.xml"));
        }

        /// <summary>
        /// The text that the page shows for a control, after "id: ".
        /// </summary>
        public static string Control(this AppletHost host, string id)
        {
            string prefix = "  " + id + ": ";
            // Throws unless exactly one line carries the two-space-indented prefix; "\r" is
            // trimmed so CRLF output matches. For example, "  Name: Pump" gives "Pump".
            return host.Show().Split('\n').Select(line => line.TrimEnd('\r')).Single(line => line.StartsWith(prefix)).Substring(prefix.Length);
        }

        public static DataRow[] Rows(string table, string filter)
        {
            // The filter uses DataTable expression syntax; no match gives an empty array.
            return DataStore.Data.Tables[table].Select(filter);
        }
    }
}
