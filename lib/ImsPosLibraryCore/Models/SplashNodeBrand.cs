namespace ImsPosLibraryCore.Models
{
    /// <summary>An item listed as a brand in the advertisement mode: its code and name.</summary>
    public class SplashNodeBrand
    {
        public string MCODE { get; set; }
        public string BrandCode { get; set; }
        public string BrandName { get; set; }
    }
}
