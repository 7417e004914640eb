namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of COUNTERPRODUCT: a main product group (PRODUCT, an MCODE) a terminal (COUNTER, its INITIAL) may sell.</summary>
    public class TCounterProduct
    {
        public string COUNTER { get; set; }
        public string PRODUCT { get; set; }
    }
}
