namespace ImsPosLibraryCore.Models
{
    /// <summary>The stock levels of an item in one warehouse; Error says what is wrong with them, empty when nothing is.</summary>
    public class MultiStockLevel
    {
        public string MCODE { get; set; }
        public string WAREHOUSE { get; set; }
        public decimal MINLEVEL { get; set; }
        public decimal ROLEVEL { get; set; }
        public decimal MAXLEVEL { get; set; }

        /// <summary>The levels must not be negative and must rise from minimum to re-order to maximum (a maximum of 0 sets none).</summary>
        public string Error
        {
            get
            {
                if (MINLEVEL < 0 || ROLEVEL < 0 || MAXLEVEL < 0)
                    return WAREHOUSE + ": stock levels cannot be negative.";
                if (MINLEVEL > ROLEVEL || (MAXLEVEL > 0 && ROLEVEL > MAXLEVEL))
                    return WAREHOUSE + ": the levels must rise from minimum to re-order level to maximum.";
                return "";
            }
        }
    }
}
