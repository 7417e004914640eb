namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of defaultuserrights: the rights a user starts from, as JSON — the additional
    /// rights, the menu rights and the bill-menu rights.
    /// </summary>
    public class DefaultUserRightsModel
    {
        public string User { get; set; }
        public string AdditionalInfoJson { get; set; }
        public string MenuJson { get; set; }
        public string BillMenuJson { get; set; }
    }
}
