/*
 * Holds a shift's numeric ID and name for binding; each setter raises a change notice under its
 * property name.
 */
using ImsPosLibraryCore.Helper;

namespace POS.Models
{
    public class ShiftInfo : BaseModel
    {
        private int _SHIFTID;

        public int SHIFTID
        {
            get { return _SHIFTID; }
            set { _SHIFTID = value; OnPropertyChanged("SHIFTID"); }
        }
        private string _SHIFTNAME;

        public string SHIFTNAME
        {
            get { return _SHIFTNAME; }
            set { _SHIFTNAME = value; OnPropertyChanged("SHIFTNAME"); }
        }
    }
}
