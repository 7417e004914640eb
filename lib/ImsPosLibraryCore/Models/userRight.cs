namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// One of a user's additional rights beside the menu rights: the right's name (e.g.
    /// "BACKDATEENTRY", "PRATEEDIT") and its value ("1" grants it).
    /// </summary>
    public class userRight
    {
        public string right { get; set; }
        public string value { get; set; }
    }
}
