namespace ImsPosLibraryCore.Models
{
    /// <summary>A party listed in the advertisement mode (SplashNodeParty): its code and name.</summary>
    public class SplashNodeParty
    {
        public string PartyCode { get; set; }
        public string PartyName { get; set; }
    }
}
