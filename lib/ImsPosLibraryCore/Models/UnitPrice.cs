namespace ImsPosLibraryCore.Models
{
    /// <summary>The stored purchase and cost rate of an item in one of its units.</summary>
    public class UnitPrice
    {
        public string MCODE { get; set; }
        public string ALTUNIT { get; set; }
        public string MENUCODE { get; set; }
        public decimal PRATE_A { get; set; }
        public decimal CRATE { get; set; }
    }
}
