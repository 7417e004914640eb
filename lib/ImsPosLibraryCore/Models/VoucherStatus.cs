namespace ImsPosLibraryCore.Models
{
    /// <summary>The voucher that reversed another, with the remarks given for it.</summary>
    public class VoucherStatus
    {
        public string VCHRNO { get; set; }
        public string Remarks { get; set; }
    }
}
