namespace ImsPosLibraryCore.Models
{
    /// <summary>The COMPANY row whose name, address and VAT number head the reports and bills.</summary>
    public class Company
    {
        public string NAME { get; set; }
        public string ADDRESS { get; set; }
        public string VAT { get; set; }
        public string TELA { get; set; }
        public string TELB { get; set; }
        public string EMAIL { get; set; }
        public string WEBSITE { get; set; }
        public string FAX { get; set; }
        public string PhiscalID { get; set; }
    }
}
