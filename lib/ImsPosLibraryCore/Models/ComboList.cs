using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A line of a scheme (DISCOUNT_RATE_DETAIL): an item (MCODE) with its quantity and its rate or
    /// amount off; for a combo, comboid is the combo item the line belongs to and CID the line's
    /// number. Rate_A is the item's price, from MENUITEM.
    /// </summary>
    public class ComboList : BaseModel
    {
        private int _CID, _DisID, _Quantity;
        private string _comboid, _MCODE, _MENUCODE, _DESCA;
        private decimal _Rate_A, _DisRate, _DisAmount;
        private byte _VAT;

        public int CID { get { return _CID; } set { _CID = value; OnPropertyChanged("CID"); } }
        public int DisID { get { return _DisID; } set { _DisID = value; OnPropertyChanged("DisID"); } }
        public string comboid { get { return _comboid; } set { _comboid = value; OnPropertyChanged("comboid"); } }
        public string MCODE { get { return _MCODE; } set { _MCODE = value; OnPropertyChanged("MCODE"); } }
        public string MENUCODE { get { return _MENUCODE; } set { _MENUCODE = value; OnPropertyChanged("MENUCODE"); } }
        public string DESCA { get { return _DESCA; } set { _DESCA = value; OnPropertyChanged("DESCA"); } }
        public int Quantity { get { return _Quantity; } set { _Quantity = value; OnPropertyChanged("Quantity"); } }
        public decimal Rate_A { get { return _Rate_A; } set { _Rate_A = value; OnPropertyChanged("Rate_A"); } }
        public decimal DisRate { get { return _DisRate; } set { _DisRate = value; OnPropertyChanged("DisRate"); } }
        public decimal DisAmount { get { return _DisAmount; } set { _DisAmount = value; OnPropertyChanged("DisAmount"); } }
        public byte VAT { get { return _VAT; } set { _VAT = value; OnPropertyChanged("VAT"); } }
    }
}
