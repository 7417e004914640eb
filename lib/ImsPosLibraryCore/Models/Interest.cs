namespace ImsPosLibraryCore.Models
{
    /// <summary>The interest worked out on a party's dues for a period: what is due, paid and left to pay of principal and interest.</summary>
    public class Interest
    {
        public decimal DUE_AMNT { get; set; }
        public decimal DUE_INTEREST { get; set; }
        public decimal INTEREST { get; set; }
        public decimal INTEREST_PAID { get; set; }
        public decimal INTEREST_TO_PAY { get; set; }
        public decimal PRINCIPAL_PAID { get; set; }
        public decimal PRINCIPAL_TO_PAY { get; set; }
    }
}
