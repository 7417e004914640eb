namespace ImsPosLibraryCore.Models
{
    /// <summary>The COMPANY row whose name, address and VAT number head the reports and bills.</summary>
    public class Company
    {
        public string NAME { get; set; }
        public string ADDRESS { get; set; }
        public string VAT { get; set; }
    }
}
