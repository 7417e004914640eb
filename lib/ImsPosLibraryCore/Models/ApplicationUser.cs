namespace ImsPosLibraryCore.Models
{
    /// <summary>What the login screen hands to UserDataAccess.GetLoginInfo.</summary>
    public class ApplicationUser
    {
        public string username { get; set; }
        public string password { get; set; }
        public string FiscalYear { get; set; }
    }
}
