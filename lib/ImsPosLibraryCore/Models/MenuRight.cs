namespace ImsPosLibraryCore.Models
{
    /// <summary>A user's rights on one menu entry (MID is its MENUNAME): 1 allows, 0 denies.</summary>
    public class MenuRight
    {
        public string MID { get; set; }
        public byte NEW { get; set; }
        public byte OPEN { get; set; }
        public byte EDIT { get; set; }
        public byte DELETE { get; set; }
        public byte PRINT { get; set; }
        public byte EXPORT { get; set; }
        public byte POST { get; set; }
    }
}
