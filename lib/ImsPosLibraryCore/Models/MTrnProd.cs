/*
 * Plain record of one migrated voucher line; nothing copies VCHRNO, DIVISION, PhiscalID or
 * VoucherType from the MTrnMain, so whoever builds each line must set them to match its header.
 */
namespace ImsPosLibraryCore.Models
{
    /// <summary>A line of a migrated sales voucher (MTrnMain), as the TRNPROD row it is stored as.</summary>
    public class MTrnProd
    {
        public string VCHRNO { get; set; }
        public string DIVISION { get; set; }
        public string PhiscalID { get; set; }
        public string VoucherType { get; set; }
        /// <summary>
        /// SNO numbers the line; nothing checks it is unique.
        /// </summary>
        public int SNO { get; set; }
        public string MCODE { get; set; }
        public string ITEMDESC { get; set; }
        public string UNIT { get; set; }
        public string ALTUNIT { get; set; }
        public string WAREHOUSE { get; set; }
        public string BC { get; set; }
        public decimal Quantity { get; set; }
        public decimal RealQty { get; set; }
        public decimal AltQty { get; set; }
        public decimal EXRATE { get; set; }
        public decimal RATE { get; set; }
        public decimal REALRATE { get; set; }
        public decimal ALTRATE { get; set; }
        /// <summary>
        /// AMOUNT is stored as given, not worked out from RATE and Quantity.
        /// </summary>
        public decimal AMOUNT { get; set; }
        /// <summary>
        /// ISVAT is a byte flag, unlike the decimal VAT amount below.
        /// </summary>
        public byte ISVAT { get; set; }
        public decimal DISCOUNT { get; set; }
        public decimal SERVICETAX { get; set; }
        public decimal TAXABLE { get; set; }
        public decimal NONTAXABLE { get; set; }
        public decimal VAT { get; set; }
        public decimal NETAMOUNT { get; set; }
    }
}
