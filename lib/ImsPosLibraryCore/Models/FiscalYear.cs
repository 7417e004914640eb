/*
 * Plain holder of one fiscal year row; nothing here keeps the DateTime bounds and the _BS text
 * fields in step.
 */
using System;

namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of the PhiscalYear table.</summary>
    public class FiscalYear
    {
        public string PhiscalID { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public string FBDATE_BS { get; set; }
        public string FEDATE_BS { get; set; }
    }
}
