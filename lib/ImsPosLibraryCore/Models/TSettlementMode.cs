namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A kind of stock settlement (a row of SETTLEMENTMODE): DECREASE is 1 for one that takes stock
    /// out and 0 for one that brings it in.
    /// </summary>
    public class TSettlementMode
    {
        public string DESCRIPTION { get; set; }
        public int DECREASE { get; set; }
    }
}
