namespace ImsPosLibraryCore.Models
{
    /// <summary>A foreign currency of the FOREX table, as the voucher screens list them.</summary>
    public class TForex
    {
    }
}
