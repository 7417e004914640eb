// Stand-in for ExcelDataReader.DataSet's AsDataSet extension (namespace ExcelDataReader), which no
// package registry here serves: reads every sheet of the served ExcelDataReader into a DataSet.
using System;
using System.Data;

namespace ExcelDataReader
{
    public static class ExcelDataReaderExtensions
    {
        /// <summary>
        /// Reads every sheet from the start into a DataTable named after the sheet. Columns hold the
        /// cells' own values (double, string, DateTime, bool), empty cells are DBNull, and empty rows
        /// at the end of a sheet are left out.
        /// </summary>
        public static DataSet AsDataSet(this IExcelDataReader reader, ExcelDataSetConfiguration configuration)
        {
            var result = new DataSet();
            reader.Reset();
            do
            {
                var tableConfiguration = configuration.ConfigureDataTable?.Invoke(reader) ?? new ExcelDataTableConfiguration();
                result.Tables.Add(ReadSheet(reader, tableConfiguration));
            }
            while (reader.NextResult());
            return result;
        }

        private static DataTable ReadSheet(IExcelDataReader reader, ExcelDataTableConfiguration configuration)
        {
            var table = new DataTable(reader.Name);
            bool headerPending = configuration.UseHeaderRow;
            int emptyRows = 0;
            while (reader.Read())
            {
                if (headerPending)
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                        AddColumn(table, Convert.ToString(reader.GetValue(i)));
                    headerPending = false;
                    continue;
                }
                var values = new object[reader.FieldCount];
                bool empty = true;
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = reader.GetValue(i) ?? DBNull.Value;
                    empty &= values[i] == DBNull.Value;
                }
                if (empty)
                {
                    emptyRows++;
                    continue;
                }
                // Empty rows between data rows are kept, only those at the end of the sheet are not.
                for (; emptyRows > 0; emptyRows--)
                    table.Rows.Add(table.NewRow());
                while (table.Columns.Count < values.Length)
                    AddColumn(table, null);
                table.Rows.Add(values);
            }
            return table;
        }

        /// <summary>A blank name becomes Column{n}; a name already taken gets _1, _2, ...</summary>
        private static void AddColumn(DataTable table, string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                name = "Column" + table.Columns.Count;
            string unique = name;
            for (int n = 1; table.Columns.Contains(unique); n++)
                unique = name + "_" + n;
            table.Columns.Add(unique, typeof(object));
        }
    }
}
