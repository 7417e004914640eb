namespace ImsPosLibrary.Models
{
    /// <summary>
    /// A discount voucher (a row of tblVoucher): its code, its value in percent and the smallest
    /// bill it may be used on.
    /// </summary>
    public class VoucherDetails
    {
        public string VoucherName { get; set; }
        public string VoucherCode { get; set; }
        public decimal VoucherValue { get; set; }
        public decimal MinimumBillAmount { get; set; }
    }
}
