namespace ImsPosLibraryCore.Models
{
    /// <summary>An item of an import purchase as its customs papers give it, a row of PURMAIN_IMPORTDETAIL: its values and the pragyapan (PPNO) and LC numbers.</summary>
    public class ImportDetailsItem
    {
        public string VCHRNO { get; set; }
        public string ITEMNAME { get; set; }
        public string UNIT { get; set; }
        public decimal QUANTITY { get; set; }
        public decimal TAXABLEVALUE { get; set; }
        public decimal NTAXABLEVALUE { get; set; }
        public decimal VATVALUE { get; set; }
        public decimal NETVALUE { get; set; }
        public string PPNO { get; set; }
        public string LCNO { get; set; }
    }
}
