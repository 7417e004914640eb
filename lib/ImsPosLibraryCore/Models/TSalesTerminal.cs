namespace ImsPosLibraryCore.Models
{
    /// <summary>A sales terminal as a report's choice: its INITIAL ('%' for all) and NAME.</summary>
    public class TSalesTerminal
    {
        public string INITIAL { get; set; }
        public string NAME { get; set; }
    }
}
