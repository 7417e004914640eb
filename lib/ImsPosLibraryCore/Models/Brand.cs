namespace ImsPosLibraryCore.Models
{
    /// <summary>A brand items are sold under.</summary>
    public class Brand
    {
        public int BrandId { get; set; }
        public string BrandName { get; set; }
    }
}
