using System;
using System.Globalization;

namespace Telvibex.Common
{
    /// <summary>
    /// Turns a value written as text back into a value of the given type.
    /// </summary>
    public static class Property
    {
        public static object GetValue(Type type, string value)
        {
            return GetValue(type, value, null);
        }

        /// <summary>
        /// Null type or empty text gives null; a nullable type takes its underlying type. The text is read
        /// with the given culture, or the current culture when none is given.
        /// </summary>
        public static object GetValue(Type type, string value, CultureInfo culture)
        {
            if (type == null || string.IsNullOrWhiteSpace(value))
                return null;

            var targetType = Nullable.GetUnderlyingType(type) ?? type;
            if (targetType == typeof(string))
                return value;
            if (targetType.IsEnum)
                return Enum.Parse(targetType, value);

            return Convert.ChangeType(value, targetType, culture ?? CultureInfo.CurrentCulture);
        }
    }
}
