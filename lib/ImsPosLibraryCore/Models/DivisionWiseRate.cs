namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of MENUITEM_DIVISIONWISE_RATE: an item's selling rate in one division.</summary>
    public class DivisionWiseRate
    {
        public string MCode { get; set; }
        public string Division { get; set; }
        public decimal Rate_A { get; set; }
        public string Unit { get; set; }
    }
}
