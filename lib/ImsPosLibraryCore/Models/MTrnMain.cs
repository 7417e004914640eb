/*
 * Plain settable record of one migrated sales voucher: the header fields plus its lines in
 * ProdList, filled and stored as one object. Nothing here computes or checks the amounts, so they
 * hold whatever the source gave.
 */
using System;
using System.Collections.Generic;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A sales voucher brought over from another system (data migration), as the TRNMAIN row it
    /// is stored as: VoucherType is the voucher prefix ("TI", "SI", "CN").
    /// </summary>
    public class MTrnMain
    {
        public string guid { get; set; }
        public string VCHRNO { get; set; }
        public string VoucherType { get; set; }
        /// <summary>
        /// TRN_DATE and TRNDATE are separate DateTime fields; nothing links them, so each must be
        /// set on its own.
        /// </summary>
        public DateTime TRN_DATE { get; set; }
        public DateTime TRNDATE { get; set; }
        public string BSDATE { get; set; }
        public string DIVISION { get; set; }
        public string PhiscalID { get; set; }
        public string TRNAC { get; set; }
        public string PARAC { get; set; }
        public string TRNMODE { get; set; }
        public string TRNUSER { get; set; }
        public string TERMINAL { get; set; }
        public string TRNTIME { get; set; }
        public string BILLTO { get; set; }
        public string BILLTOADD { get; set; }
        public string BILLTOTEL { get; set; }
        public string REFBILL { get; set; }
        public string VNUM { get; set; }
        /// <summary>
        /// EXPORT is a byte flag, not a bool.
        /// </summary>
        public byte EXPORT { get; set; }
        public decimal TOTAMNT { get; set; }
        public decimal DCAMNT { get; set; }
        public decimal STAX { get; set; }
        public decimal TAXABLE { get; set; }
        public decimal NONTAXABLE { get; set; }
        public decimal VATAMNT { get; set; }
        public decimal ROUNDOFF { get; set; }
        public decimal NETAMNT { get; set; }
        public decimal TENDER { get; set; }
        public DateTime Edate { get; set; }
        /// <summary>
        /// ProdList has no initializer and starts null; assign a list before adding lines or
        /// looping over it.
        /// </summary>
        public List<MTrnProd> ProdList { get; set; }
    }
}
