namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of RateGroup_Master: a named set of rates a division or party can be given.</summary>
    public class RateGroup_Master
    {
        public string RateGroupId { get; set; }
        public string RateGroupName { get; set; }
    }
}
