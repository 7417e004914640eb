/*
 * Keeps one customer's details as bindable string properties. Every setter writes its backing
 * field first and then calls OnPropertyChanged with the property's name, so a listener that reads
 * the property during that call sees the new value.
 */
using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of CUSTOMERPROFILE: a customer known by id, optionally linked to a member.</summary>
    public class TCustomerProfile : BaseModel
    {
        /// <summary>
        /// All nine fields are strings left null until set. No setter trims, validates or compares
        /// them, so CUSTID, PANNO or MEMBERNO may be null or repeated across profiles.
        /// </summary>
        private string _CUSTID, _CUSTNAME, _ADDRESS, _PANNO, _PHONE, _MOBILENO, _CUSTACCOUNT, _MEMBERNO, _BARCODE;

        public string CUSTID { get { return _CUSTID; } set { _CUSTID = value; OnPropertyChanged("CUSTID"); } }
        public string CUSTNAME { get { return _CUSTNAME; } set { _CUSTNAME = value; OnPropertyChanged("CUSTNAME"); } }
        public string ADDRESS { get { return _ADDRESS; } set { _ADDRESS = value; OnPropertyChanged("ADDRESS"); } }
        public string PANNO { get { return _PANNO; } set { _PANNO = value; OnPropertyChanged("PANNO"); } }
        public string PHONE { get { return _PHONE; } set { _PHONE = value; OnPropertyChanged("PHONE"); } }
        public string MOBILENO { get { return _MOBILENO; } set { _MOBILENO = value; OnPropertyChanged("MOBILENO"); } }
        public string CUSTACCOUNT { get { return _CUSTACCOUNT; } set { _CUSTACCOUNT = value; OnPropertyChanged("CUSTACCOUNT"); } }
        public string MEMBERNO { get { return _MEMBERNO; } set { _MEMBERNO = value; OnPropertyChanged("MEMBERNO"); } }
        public string BARCODE { get { return _BARCODE; } set { _BARCODE = value; OnPropertyChanged("BARCODE"); } }
    }
}
