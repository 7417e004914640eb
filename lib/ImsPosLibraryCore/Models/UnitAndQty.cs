namespace ImsPosLibraryCore.Models
{
    /// <summary>A unit a line is entered in: ConversionFactor base units to one, its rate and discount, and the base unit and its rate.</summary>
    public class UnitAndQty
    {
        public string Unit { get; set; }
        public string BaseUnit { get; set; }
        public decimal ConversionFactor { get; set; }
        public decimal Rate { get; set; }
        public decimal BaseRate { get; set; }
        public decimal Discount { get; set; }
        public decimal Qty { get; set; }
        public decimal BaseQty { get; set; }
    }
}
