namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of TBLPARTYCATEGORY: a category a party is placed in.</summary>
    public class PartyCategory
    {
        public int CATEGORY_ID { get; set; }
        public string CATEGORY_NAME { get; set; }
    }
}
