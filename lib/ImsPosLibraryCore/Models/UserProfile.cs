namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A user as logged in: the USERPROFILES row with the fiscal year the session works in. The
    /// login loads the current user as a UserProfile, so GlobalClass.CurUser can be read as one.
    /// </summary>
    public class UserProfile : UserProfiles
    {
        public FiscalYear PhiscalYearInfo { get; set; }
    }
}
