namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// An item as the pick lists show it: the MENUITEM row with the unit, rates and VAT flag of
    /// the list it was read for, and whether it is ticked (IsCheckItem).
    /// </summary>
    public class Item : TMenuitem
    {
        private string _UNIT;
        public string UNIT { get { return _UNIT; } set { _UNIT = value; OnPropertyChanged("UNIT"); } }
        private decimal _RATE;
        public decimal RATE { get { return _RATE; } set { _RATE = value; OnPropertyChanged("RATE"); } }
        private decimal _PRATE;
        public decimal PRATE { get { return _PRATE; } set { _PRATE = value; OnPropertyChanged("PRATE"); } }
        private bool _ISVAT;
        public bool ISVAT { get { return _ISVAT; } set { _ISVAT = value; OnPropertyChanged("ISVAT"); } }
        private byte _DISCONTINUE;
        public byte DISCONTINUE { get { return _DISCONTINUE; } set { _DISCONTINUE = value; OnPropertyChanged("DISCONTINUE"); } }
        private bool _IsCheckItem;
        public bool IsCheckItem { get { return _IsCheckItem; } set { _IsCheckItem = value; OnPropertyChanged("IsCheckItem"); } }
    }
}
