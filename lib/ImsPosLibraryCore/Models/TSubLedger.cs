namespace ImsPosLibraryCore.Models
{
    /// <summary>A sub-ledger, a row of RMD_SUBLEDGER.</summary>
    public class TSubLedger
    {
        public int SERIAL { get; set; }
        public string ACID { get; set; }
        public string ACNAME { get; set; }
        public string ACCODE { get; set; }
    }
}
