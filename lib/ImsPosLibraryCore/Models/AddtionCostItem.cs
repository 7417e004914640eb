namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A line of the purchase invoice the additional costs are shared over. The additional cost
    /// grid is built from these properties in this order (Description fourth, the nine item
    /// columns before the cost columns), so the order is kept.
    /// </summary>
    public class AddtionCostItem
    {
        public int Sno { get; set; }
        public string Mcode { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string Unit { get; set; }
        public decimal ExRate { get; set; }
        public decimal Rate { get; set; }
        public decimal Quantity { get; set; }
        public decimal Amount { get; set; }
    }
}
