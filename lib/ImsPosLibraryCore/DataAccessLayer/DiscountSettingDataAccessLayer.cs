namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>The data access of the discount settings: the database it works on.</summary>
    public class DiscountSettingDataAccessLayer
    {
        public string ConnString { get; set; }
    }
}
