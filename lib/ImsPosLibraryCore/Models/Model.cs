namespace ImsPosLibraryCore.Models
{
    /// <summary>A model of a brand.</summary>
    public class Model
    {
        public int ModelId { get; set; }
        public string ModelName { get; set; }
        public int BrandId { get; set; }
    }
}
