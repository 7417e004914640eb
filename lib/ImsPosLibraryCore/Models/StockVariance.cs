namespace ImsPosLibraryCore.Models
{
    /// <summary>An item whose counted stock differs from the book: VARIANCE is the difference, in base units, valued at PRATE.</summary>
    public class StockVariance
    {
        public int SNO { get; set; }
        public string MCODE { get; set; }
        public string DESCA { get; set; }
        public string BASEUNIT { get; set; }
        public string BC { get; set; }
        public decimal PRATE { get; set; }
        public decimal VARIANCE { get; set; }
        public decimal CSTOCK { get; set; }
    }
}
