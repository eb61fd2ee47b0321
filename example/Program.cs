// The start: a minimal console host for the failure module. It opens the data store on a data file and
// performs the user actions of a script, one a line, through the Welririx stand-in's AppletHost:
//   open CLASS [ARG...]     opens an applet (InitView with the arguments)
//   enter CONTROL VALUE     types a value into a control of the current page
//   select GRID [ROW...]    selects grid rows by index
//   press CONTROL METHOD [ARG...]   presses a control, which calls the applet method
//   search                  presses Search on a search view
//   close [VALUE...]        closes the top popup, handing back the values (Column=Value for a generic search)
//   show                    prints the current page
// Each action prints the page it shows. Quote values with spaces; whole numbers are passed as numbers.
namespace Welririx.Example
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using Welririx.UI.Web;

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Welririx.Example.exe DATA.xml ACTIONS.txt");
                return 2;
            }
            Assembly.Load("Welririx.AssetManagement");
            AppletHost host = new AppletHost(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AssetManagement.xsd"), args[0]);
            foreach (string line in File.ReadAllLines(args[1]))
            {
                string[] words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Cast<Match>().Select(word => word.Groups[1].Success ? word.Groups[1].Value : word.Value).ToArray();
                if (words.Length == 0 || words[0].StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line.Trim());
                object[] values = words.Skip(words[0] == "press" ? 3 : 2).Select(Value).ToArray();
                switch (words[0])
                {
                    case "open":
                        host.Open(words[1], values);
                        break;
                    case "enter":
                        host.Enter(words[1], words.Length > 2 ? words[2] : "");
                        continue;
                    case "select":
                        host.Select(words[1], values.Cast<int>().ToArray());
                        continue;
                    case "press":
                        host.Press(words[1], words[2], values);
                        break;
                    case "search":
                        host.Search();
                        break;
                    case "close":
                        host.Close(words.Skip(1).Select(Value).ToArray());
                        break;
                    case "show":
                        break;
                    default:
                        throw new InvalidOperationException("Unknown action: " + line);
                }
                Console.Write(host.Show());
            }
            return 0;
        }

        private static object Value(string word)
        {
            int number;
            return int.TryParse(word, out number) ? (object)number : word;
        }
    }
}
