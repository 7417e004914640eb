namespace ImsPosLibraryCore.Models
{
    /// <summary>A brand and model an item is sold as.</summary>
    public class BrandModel
    {
        public string MCODE { get; set; }
        public int BrandId { get; set; }
        public string BrandName { get; set; }
        public int ModelId { get; set; }
        public string ModelName { get; set; }
    }
}
