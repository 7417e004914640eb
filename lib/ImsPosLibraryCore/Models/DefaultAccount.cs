namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// The accounts that vouchers post to by default, one property per PARTICULARS row of
    /// RMD_TAXCHARGES_CONFIG (the property name is the row's PARTICULARS, the value its TRNAC).
    /// An account that no row sets stays empty.
    /// </summary>
    public class DefaultAccount
    {
        public string CashAc { get; set; } = string.Empty;
        public string SalesAc { get; set; } = string.Empty;
        public string SalesReturnAc { get; set; } = string.Empty;
        public string PurchaseAc { get; set; } = string.Empty;
        public string PurchaseReturnAc { get; set; } = string.Empty;
        public string VATAc { get; set; } = string.Empty;
        public string ServiceTaxAc { get; set; } = string.Empty;
        public string RoundOffAc { get; set; } = string.Empty;
    }
}
