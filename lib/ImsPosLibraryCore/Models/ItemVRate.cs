namespace ImsPosLibraryCore.Models
{
    /// <summary>A valuation layer of an item's stock (first in, first out): a quantity still in stock and the rate it came in at.</summary>
    public class ItemVRate
    {
        public string MCODE { get; set; }
        public decimal QUANTITY { get; set; }
        public decimal RATE { get; set; }
    }
}
