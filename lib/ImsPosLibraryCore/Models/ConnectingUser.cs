namespace ImsPosLibraryCore.Models
{
    /// <summary>The user a voucher is checked and saved for, with the fiscal year of the session (TransactionValidator).</summary>
    public class ConnectingUser
    {
        public UserProfile userProfile { get; set; }
    }
}
