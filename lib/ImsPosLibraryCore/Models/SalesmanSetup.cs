using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of SALESMAN: a salesman bills and members may be booked to.</summary>
    public class SalesmanSetup : BaseModel
    {
        private int _SALESMANID;
        private string _NAME, _ADDRESS;

        public int SALESMANID { get { return _SALESMANID; } set { _SALESMANID = value; OnPropertyChanged("SALESMANID"); } }
        public string NAME { get { return _NAME; } set { _NAME = value; OnPropertyChanged("NAME"); } }
        public string ADDRESS { get { return _ADDRESS; } set { _ADDRESS = value; OnPropertyChanged("ADDRESS"); } }

        /// <summary>A salesman needs a name and an address.</summary>
        public bool IsValid()
        {
            return !string.IsNullOrEmpty(NAME) && !string.IsNullOrEmpty(ADDRESS);
        }
    }
}
