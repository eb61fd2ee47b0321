// Stand-in for the Welririx framework: the server application (components, localized strings, system settings).
namespace Welririx.Core
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Resources;
    using Welririx.Common;
    using Welririx.Security;

    /// <summary>
    /// The application's services.
    /// </summary>
    public static class ServerApplication
    {
        public static LocalStrings Strings { get; } = new LocalStrings();

        public static SystemConfiguration SysConfig { get; } = new SystemConfiguration();

        public static DateTime GetDateToday()
        {
            return DateTime.Today;
        }

        /// <summary>
        /// Creates the business component of the given class name, or null when no loaded assembly has it.
        /// </summary>
        public static object NewComponent(string moniker, User user)
        {
            return ComponentFactory.Create(moniker);
        }
    }

    /// <summary>
    /// Localized strings: the "Strings" resource of the assembly of the component that asks.
    /// </summary>
    public class LocalStrings
    {
        private const string m_RESOURCE_SUFFIX = ".Strings.resources";

        /// <summary>
        /// Sets text to the string of the key (formatted with args), leaving it as it is when there is none.
        /// </summary>
        public Result LoadLocalString(ref string text, object component, string key, object[] args)
        {
            Result result = Result.NoDataFound;
            Assembly assembly = (component ?? this).GetType().Assembly;
            string resource = assembly.GetManifestResourceNames().FirstOrDefault(name => name.EndsWith(m_RESOURCE_SUFFIX));
            if (resource != null)
            {
                string baseName = resource.Substring(0, resource.Length - ".resources".Length);
                string value = new ResourceManager(baseName, assembly).GetString(key, CultureInfo.CurrentUICulture);
                if (value != null)
                {
                    text = args == null ? value : string.Format(value, args);
                    result = Result.Success;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// System settings.
    /// </summary>
    public class SystemConfiguration
    {
        public CultureInfo Culture
        {
            get { return CultureInfo.CurrentCulture; }
        }
    }
}
