using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>The rate of an item in a unit for a rate group (RATEID) of a rate type; ExistsInCollection marks a row whose group was entered twice.</summary>
    public class ItemRate : BaseModel
    {
        private string _MCODE;
        public string MCODE { get { return _MCODE; } set { _MCODE = value; OnPropertyChanged("MCODE"); } }
        private int _RATEID;
        public int RATEID { get { return _RATEID; } set { _RATEID = value; OnPropertyChanged("RATEID"); } }
        private string _RATETYPE;
        public string RATETYPE { get { return _RATETYPE; } set { _RATETYPE = value; OnPropertyChanged("RATETYPE"); } }
        private string _UNIT;
        public string UNIT { get { return _UNIT; } set { _UNIT = value; OnPropertyChanged("UNIT"); } }
        private int _SNO;
        public int SNO { get { return _SNO; } set { _SNO = value; OnPropertyChanged("SNO"); } }
        private decimal _RATE;
        public decimal RATE { get { return _RATE; } set { _RATE = value; OnPropertyChanged("RATE"); } }
        private bool _ExistsInCollection;
        public bool ExistsInCollection { get { return _ExistsInCollection; } set { _ExistsInCollection = value; OnPropertyChanged("ExistsInCollection"); } }
    }
}
