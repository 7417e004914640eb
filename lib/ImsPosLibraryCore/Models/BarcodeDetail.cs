namespace ImsPosLibraryCore.Models
{
    /// <summary>One detail of a barcode: the BARCODE_DETAIL column it goes to, its type and length, and the value.</summary>
    public class BarcodeDetail
    {
        public string COLUMN_NAME { get; set; }
        public string DATA_TYPE { get; set; }
        public int COL_LENGTH { get; set; }
        public string VALUE { get; set; }
    }
}
