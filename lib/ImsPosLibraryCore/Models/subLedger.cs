using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>A sub-ledger as the sub-ledger setup edits it: a row of RMD_SUBLEDGER, numbered by SERIAL.</summary>
    public class subLedger : BaseModel
    {
        private int _SERIAL;
        private string _ACID, _ACNAME, _ACCODE;

        public int SERIAL { get { return _SERIAL; } set { _SERIAL = value; OnPropertyChanged("SERIAL"); } }
        public string ACID { get { return _ACID; } set { _ACID = value; OnPropertyChanged("ACID"); } }
        public string ACNAME { get { return _ACNAME; } set { _ACNAME = value; OnPropertyChanged("ACNAME"); } }
        public string ACCODE { get { return _ACCODE; } set { _ACCODE = value; OnPropertyChanged("ACCODE"); } }

        /// <summary>A sub-ledger needs a name.</summary>
        public bool IsValid()
        {
            return !string.IsNullOrEmpty(ACNAME);
        }
    }
}
