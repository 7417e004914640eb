using Dapper;
using ImsPosLibraryCore.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace ImsPosLibraryCore.Helper
{
    public static partial class GlobalClass
    {
        private static readonly JsonSerializerSettings CopySettings = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };

        /// <summary>A 22-character unique id (a GUID in URL- and file-name-safe base64).</summary>
        public static string ShortGuid()
        {
            return Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('/', '_').Replace('+', '-');
        }

        /// <summary>
        /// Copies every public property of source to the destination's settable property of the
        /// same name and a compatible type, and returns the destination. Where a type hides a base
        /// property (new), the most derived property of the name is the one copied.
        /// </summary>
        public static T CopyPropertyValues<T>(object source, T destination)
        {
            CopyProperties(source, destination, false);
            return destination;
        }

        /// <summary>As CopyPropertyValues, but only the values source has (null values are left out).</summary>
        public static void CopyPropertyValuesOnlyPresent(object source, object destination)
        {
            CopyProperties(source, destination, true);
        }

        private static void CopyProperties(object source, object destination, bool skipNulls)
        {
            var sources = Properties(source.GetType()).ToDictionary(p => p.Name);
            foreach (var to in Properties(destination.GetType()).Where(p => p.CanWrite))
            {
                if (!sources.TryGetValue(to.Name, out var from) || !from.CanRead || !to.PropertyType.IsAssignableFrom(from.PropertyType))
                    continue;
                var value = from.GetValue(source);
                if (value != null || !skipNulls)
                    to.SetValue(destination, value);
            }
        }

        /// <summary>A type's public properties, one a name: of a property and one it hides, the most derived.</summary>
        private static IEnumerable<PropertyInfo> Properties(Type type)
        {
            return type.GetProperties().Where(p => p.GetIndexParameters().Length == 0).GroupBy(p => p.Name)
                .Select(g => g.Aggregate((a, b) => b.DeclaringType.IsSubclassOf(a.DeclaringType) ? b : a));
        }

        /// <summary>Whether two objects hold the same values, compared through their JSON form.</summary>
        public static bool CompareObject(object first, object second)
        {
            var serializer = JsonSerializer.Create(CopySettings);
            return JToken.DeepEquals(first == null ? JValue.CreateNull() : JToken.FromObject(first, serializer),
                second == null ? JValue.CreateNull() : JToken.FromObject(second, serializer));
        }

        /// <summary>A deep copy made through JSON.</summary>
        public static T CloneJson<T>(this T source)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source, CopySettings));
        }

        /// <summary>
        /// Text safe to join into SQL: an identifier (isIdentifier) keeps only letters, digits and
        /// "_"; a value for a quoted literal has its single quotes doubled.
        /// </summary>
        public static string SqlSafeString(string text, bool isIdentifier = false)
        {
            if (text == null)
                return null;
            return isIdentifier ? Regex.Replace(text, @"[^A-Za-z0-9_]", "") : text.Replace("'", "''");
        }

        /// <summary>The items (MENUITEM rows) a barcode belongs to: by the item's own barcode or the BARCODE table.</summary>
        public static List<TMenuitem> GetItemsFromBarcode(string barcode)
        {
            using (var conn = new SqlConnection(DataConnectionString))
            {
                return conn.Query<TMenuitem>("SELECT * FROM MENUITEM WHERE BARCODE = @barcode OR MCODE IN (SELECT MCODE FROM BARCODE WHERE BCODE = @barcode)",
                    new { barcode }).ToList();
            }
        }

        private static readonly string[] Units = { "", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten", "Eleven",
            "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
        private static readonly string[] Tens = { "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };

        /// <summary>
        /// An amount in words, counted in crores, lakhs and thousands as the bills are: 123456.50
        /// gives "Rupees One Lakh Twenty Three Thousand Four Hundred Fifty Six and Fifty Paisa Only".
        /// </summary>
        public static string GetNumToWords(decimal amount)
        {
            var value = Math.Round(Math.Abs(amount), 2);
            var rupees = (long)Math.Truncate(value);
            var paisa = (long)((value - rupees) * 100);
            var words = "Rupees " + (rupees == 0 ? "Zero" : Words(rupees)) + (paisa > 0 ? " and " + Words(paisa) + " Paisa" : "") + " Only";
            return amount < 0 ? "Minus " + words : words;
        }

        private static string Words(long n)
        {
            string text;
            if (n >= 10000000) text = Words(n / 10000000) + " Crore " + Words(n % 10000000);
            else if (n >= 100000) text = Words(n / 100000) + " Lakh " + Words(n % 100000);
            else if (n >= 1000) text = Words(n / 1000) + " Thousand " + Words(n % 1000);
            else if (n >= 100) text = Words(n / 100) + " Hundred " + Words(n % 100);
            else if (n >= 20) text = Tens[n / 10] + " " + Units[n % 10];
            else text = Units[n];
            return text.Trim();
        }
    }
}
