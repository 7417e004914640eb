using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>
    /// Writing of rows read by Dapper's untyped Query (each row a dictionary of column name and
    /// value).
    /// </summary>
    public static class DapperHelper
    {
        /// <summary>
        /// Writes the rows as CSV: a header line with the first row's column names, then one line
        /// per row. Values are written in the invariant culture; null is an empty field.
        /// </summary>
        public static void DapperQueryToTextWriter(IEnumerable<object> rows, TextWriter writer)
        {
            bool headerWritten = false;
            foreach (IDictionary<string, object> row in rows.OfType<IDictionary<string, object>>())
            {
                if (!headerWritten)
                {
                    writer.WriteLine(string.Join(",", row.Keys.Select(CsvField)));
                    headerWritten = true;
                }
                writer.WriteLine(string.Join(",", row.Values.Select(v => CsvField(Convert.ToString(v, CultureInfo.InvariantCulture)))));
            }
        }

        /// <summary>
        /// Quotes a field that holds a comma, quote or line break, doubling its quotes.
        /// </summary>
        private static string CsvField(string value)
        {
            if (value == null || value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
            {
                return value;
            }
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
