namespace ImsPosLibraryCore.Models
{
    /// <summary>An item category (a row of MCAT).</summary>
    public class TCategory
    {
        public string CATNAME { get; set; }
    }
}
