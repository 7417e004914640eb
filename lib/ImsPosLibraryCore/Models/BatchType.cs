namespace ImsPosLibraryCore.Models
{
    /// <summary>A kind of stock adjustment batch (all items, or selected groups, sub-groups or categories).</summary>
    public class BatchType
    {
        public byte BatchId { get; set; }
        public string BatchTypeName { get; set; }
    }
}
