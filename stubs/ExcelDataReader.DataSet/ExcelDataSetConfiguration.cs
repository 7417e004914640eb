// Stand-in for ExcelDataReader.DataSet's ExcelDataSetConfiguration and ExcelDataTableConfiguration
// (namespace ExcelDataReader), which no package registry here serves: how AsDataSet reads a workbook.
using System;

namespace ExcelDataReader
{
    /// <summary>How AsDataSet turns the workbook into a DataSet.</summary>
    public class ExcelDataSetConfiguration
    {
        /// <summary>Gives the settings for each sheet; the reader stands on that sheet when it is called.</summary>
        public Func<IExcelDataReader, ExcelDataTableConfiguration> ConfigureDataTable { get; set; }
    }

    /// <summary>How one sheet becomes a DataTable.</summary>
    public class ExcelDataTableConfiguration
    {
        /// <summary>True: the sheet's first row names the columns and is not read as data.</summary>
        public bool UseHeaderRow { get; set; }
    }
}
