namespace ImsPosLibraryCore.Models
{
    /// <summary>What share (Yield, in percent) of an item comes out as one of its sub-items.</summary>
    public class YieldDetail
    {
        public string MCODE { get; set; }
        public string SubItem { get; set; }
        public decimal Yield { get; set; }
    }
}
