// Stand-in for the Welririx framework: finds and creates components and applets by class name.
namespace Welririx.Common
{
    using System;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Creates classes of the loaded assemblies by name.
    /// </summary>
    public static class ComponentFactory
    {
        /// <summary>
        /// The class of the given full name (or plain name) in the loaded assemblies, or null.
        /// </summary>
        public static Type FindType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name);
                if (type == null && !name.Contains("."))
                {
                    type = LoadableTypes(assembly).FirstOrDefault(candidate => candidate.Name == name);
                }
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// A new component of the given class name, or null.
        /// </summary>
        public static object Create(string moniker)
        {
            Type type = FindType(moniker);
            return type == null ? null : Activator.CreateInstance(type);
        }

        /// <summary>
        /// A new component of the class that the interface names: IX gives class X of its namespace.
        /// </summary>
        public static T Create<T>()
        {
            Type contract = typeof(T);
            Type type = contract.Assembly.GetType(contract.Namespace + "." + contract.Name.Substring(1), true);
            return (T)Activator.CreateInstance(type);
        }

        private static Type[] LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(type => type != null).ToArray();
            }
        }
    }
}
