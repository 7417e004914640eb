using ImsPosLibraryCore.Helper;
using System;

namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of MEMBERSHIP: a loyalty member, the scheme and card, and how long it is valid.</summary>
    public class TMember : BaseModel
    {
        private string _MEMID, _FNAME, _MNAME, _LNAME, _T_STREET, _MOBILE, _SCHEMEID, _CNO, _PANNo;
        private DateTime? _VALIDITY;
        private DateTime _EDATE;

        public string MEMID { get { return _MEMID; } set { _MEMID = value; OnPropertyChanged("MEMID"); } }
        public string FNAME { get { return _FNAME; } set { _FNAME = value; OnPropertyChanged("FNAME"); } }
        public string MNAME { get { return _MNAME; } set { _MNAME = value; OnPropertyChanged("MNAME"); } }
        public string LNAME { get { return _LNAME; } set { _LNAME = value; OnPropertyChanged("LNAME"); } }
        public string T_STREET { get { return _T_STREET; } set { _T_STREET = value; OnPropertyChanged("T_STREET"); } }
        public string MOBILE { get { return _MOBILE; } set { _MOBILE = value; OnPropertyChanged("MOBILE"); } }
        public string SCHEMEID { get { return _SCHEMEID; } set { _SCHEMEID = value; OnPropertyChanged("SCHEMEID"); } }
        public string CNO { get { return _CNO; } set { _CNO = value; OnPropertyChanged("CNO"); } }
        public string PANNo { get { return _PANNo; } set { _PANNo = value; OnPropertyChanged("PANNo"); } }
        public DateTime? VALIDITY { get { return _VALIDITY; } set { _VALIDITY = value; OnPropertyChanged("VALIDITY"); } }
        public DateTime EDATE { get { return _EDATE; } set { _EDATE = value; OnPropertyChanged("EDATE"); } }
    }
}
