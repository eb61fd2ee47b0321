// Stand-in for the Welririx framework: reads and writes property paths of components by reflection.
namespace Welririx.Core.Business.Reflection
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Property paths such as "AssetType.Description"; explicitly implemented interface properties resolve too.
    /// </summary>
    public static class PropertyPath
    {
        public static object GetValue(object target, string path)
        {
            foreach (string name in path.Split('.'))
            {
                PropertyInfo property = target == null ? null : Find(target.GetType(), name);
                target = property == null ? null : property.GetValue(target, null);
            }
            return target;
        }

        public static void SetValue(object target, string path, object value)
        {
            int dot = path.LastIndexOf('.');
            if (dot >= 0)
            {
                target = GetValue(target, path.Substring(0, dot));
                path = path.Substring(dot + 1);
            }
            PropertyInfo property = target == null ? null : Find(target.GetType(), path);
            if (property != null && property.CanWrite)
            {
                property.SetValue(target, ConvertTo(value, property.PropertyType), null);
            }
        }

        /// <summary>
        /// The value as the given type, converted leniently from text.
        /// </summary>
        public static object ConvertTo(object value, Type type)
        {
            if (value != null && type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(int))
            {
                return Converter.CastToInt(value);
            }
            if (type == typeof(double))
            {
                return Converter.CastToDouble(value);
            }
            if (type == typeof(bool))
            {
                return string.Equals(Converter.CastToString(value), "true", StringComparison.OrdinalIgnoreCase);
            }
            if (type == typeof(DateTime))
            {
                DateTime date;
                return DateTime.TryParse(Converter.CastToString(value), out date) ? date : NullDefault.DateTimeDefault;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, Converter.CastToInt(value));
            }
            if (type == typeof(string))
            {
                return Converter.CastToString(value);
            }
            return value;
        }

        private static PropertyInfo Find(Type type, string name)
        {
            PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            foreach (Type contract in type.GetInterfaces())
            {
                property = property ?? contract.GetProperty(name);
            }
            return property;
        }
    }
}
