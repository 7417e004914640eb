namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// An item group (MCODE) or category (MCAT) chosen for a stock adjustment batch, as the
    /// batch's line SNO.
    /// </summary>
    public class ItemGroup
    {
        public int SNO { get; set; }
        public string BATCHNAME { get; set; }
        public string NAME { get; set; }
        public string MCODE { get; set; }
        public string MCAT { get; set; }
    }
}
