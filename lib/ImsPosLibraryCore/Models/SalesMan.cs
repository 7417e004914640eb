namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of SALESMAN as the pick lists show it: its id and name.</summary>
    public class SalesMan
    {
        public int SALESMANID { get; set; }
        public string NAME { get; set; }
    }
}
