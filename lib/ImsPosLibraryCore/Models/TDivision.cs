namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of the DIVISION table (a branch).</summary>
    public class TDivision
    {
        public string INITIAL { get; set; }
        public string NAME { get; set; }
    }
}
