namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// One company entry of the connections settings file: the SQL Server database it lives in and
    /// the division the program logs into.
    /// </summary>
    public class ConnectionModel
    {
        public string COMPANYNAME { get; set; }
        public string SERVER { get; set; }
        public string DATABASE { get; set; }
        public string DBUSER { get; set; }
        public string DBPASSWORD { get; set; }
        public string SAUSER { get; set; }
        public string SAPASSWORD { get; set; }
        public string DIVISION { get; set; }
    }
}
