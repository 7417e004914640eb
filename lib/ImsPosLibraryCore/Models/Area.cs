namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of TBLAREA: an area a party is placed in.</summary>
    public class Area
    {
        public int AREA_ID { get; set; }
        public string AREA_NAME { get; set; }
    }
}
