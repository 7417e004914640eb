namespace ImsPosLibraryCore.Models
{
    /// <summary>A payment a bill is settled with, a row of RMD_BILLTENDER: AMOUNT tendered on ACCOUNT in TRNMODE, CHANGE given back, AccAmount booked.</summary>
    public class TBillTender
    {
        public string ACCOUNT { get; set; }
        public string TRNMODE { get; set; }
        public decimal AMOUNT { get; set; }
        public decimal CHANGE { get; set; }
        public decimal AccAmount { get; set; }
        public string guid { get; set; }
    }
}
