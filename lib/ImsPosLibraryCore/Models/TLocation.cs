/*
 * Carries a location's saved columns as plain auto-properties with no change notification; until
 * set, the strings are null and ISDEFAULT is false.
 */
namespace ImsPosLibraryCore.Models
{
    /// <summary>The stored columns of a LOCATION row, as saved.</summary>
    public class TLocation
    {
        public string NAME { get; set; }
        public string ADDRESS { get; set; }
        public string PHONE { get; set; }
        public string REMARKS { get; set; }
        public bool ISDEFAULT { get; set; }
        public string TYPE { get; set; }
        public string PARENT { get; set; }
        public string WAREHOUSE { get; set; }
        public string DESCRIPTION { get; set; }
        public string VIRTUAL_PARENT { get; set; }
    }
}
