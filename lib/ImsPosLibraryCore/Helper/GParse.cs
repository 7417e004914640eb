using System;
using System.Globalization;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>
    /// Forgiving conversions of screen and database values: null, DBNull and text that is not a
    /// number all give 0.
    /// </summary>
    public static class GParse
    {
        public static decimal ToDecimal(this object value)
        {
            return decimal.TryParse(Text(value), NumberStyles.Any, CultureInfo.CurrentCulture, out var d) ? d : 0m;
        }

        /// <summary>The whole part of the value (12.7 gives 12); 0 for bad input or a value out of int's range.</summary>
        public static int ToInteger(this object value)
        {
            var d = Math.Truncate(ToDecimal(value));
            return d < int.MinValue || d > int.MaxValue ? 0 : (int)d;
        }

        public static double ToDouble(object value)
        {
            return double.TryParse(Text(value), NumberStyles.Any, CultureInfo.CurrentCulture, out var d) ? d : 0d;
        }

        private static string Text(object value)
        {
            return value is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : value?.ToString();
        }

        /// <summary>GlobalClass.CopyPropertyValues for callers that cast the copy themselves.</summary>
        public static object CopyPropertyValues(this object source, object destination)
        {
            return GlobalClass.CopyPropertyValues(source, destination);
        }
    }
}
