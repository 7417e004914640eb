using System;

namespace ImsPosLibraryCore.Models
{
    /// <summary>A barcode a voucher issues for a line, saved to BARCODE with the voucher.</summary>
    public class TBarcode
    {
        public string BCODE { get; set; }
        public string MCODE { get; set; }
        public string UNIT { get; set; }
        public string DIV { get; set; }
        public string ISSUENO { get; set; }
        public string SUPCODE { get; set; }
        public string FYEAR { get; set; }
        public DateTime? EXPIRY { get; set; }
        public DateTime EDATE { get; set; }
    }
}
