using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// An ingredient line of a recipe (a row of RECEIPEPROD, with the raw item's name, unit and
    /// cost rate): QTY of RMCODE goes into the recipe ENO. With a yield, Entry_Qty is the net
    /// quantity typed and QTY the gross quantity it takes; CostRatio is the line's share of the
    /// recipe's cost. ITEMCODE is the menu code of the recipe a sheet row belongs to.
    /// </summary>
    public class ReceipeProd : BaseModel
    {
        private int _ENO;
        public int ENO { get { return _ENO; } set { _ENO = value; OnPropertyChanged("ENO"); } }
        private int _SNO;
        public int SNO { get { return _SNO; } set { _SNO = value; OnPropertyChanged("SNO"); } }
        private string _RMCODE;
        public string RMCODE { get { return _RMCODE; } set { _RMCODE = value; OnPropertyChanged("RMCODE"); } }
        private string _MENUCODE;
        public string MENUCODE { get { return _MENUCODE; } set { _MENUCODE = value; OnPropertyChanged("MENUCODE"); } }
        private string _ITEMCODE;
        public string ITEMCODE { get { return _ITEMCODE; } set { _ITEMCODE = value; OnPropertyChanged("ITEMCODE"); } }
        private string _DESCA;
        public string DESCA { get { return _DESCA; } set { _DESCA = value; OnPropertyChanged("DESCA"); } }
        private string _BASEUNIT;
        public string BASEUNIT { get { return _BASEUNIT; } set { _BASEUNIT = value; OnPropertyChanged("BASEUNIT"); } }
        private decimal _QTY;
        public decimal QTY { get { return _QTY; } set { _QTY = value; OnPropertyChanged("QTY"); OnPropertyChanged("AMOUNT"); } }
        private decimal _RATE;
        public decimal RATE { get { return _RATE; } set { _RATE = value; OnPropertyChanged("RATE"); OnPropertyChanged("AMOUNT"); } }

        /// <summary>The line's cost: QTY at RATE.</summary>
        public decimal AMOUNT { get { return QTY * RATE; } }

        private byte _IsTakeAwayItem;
        public byte IsTakeAwayItem { get { return _IsTakeAwayItem; } set { _IsTakeAwayItem = value; OnPropertyChanged("IsTakeAwayItem"); } }
        private byte _IsChoiceItem;
        public byte IsChoiceItem { get { return _IsChoiceItem; } set { _IsChoiceItem = value; OnPropertyChanged("IsChoiceItem"); } }
        private int _ChoiceCount;
        public int ChoiceCount { get { return _ChoiceCount; } set { _ChoiceCount = value; OnPropertyChanged("ChoiceCount"); } }
        private decimal _CostRatio;
        public decimal CostRatio { get { return _CostRatio; } set { _CostRatio = value; OnPropertyChanged("CostRatio"); } }
        private decimal _Entry_Qty;
        public decimal Entry_Qty { get { return _Entry_Qty; } set { _Entry_Qty = value; OnPropertyChanged("Entry_Qty"); } }
        private decimal _Yield;
        public decimal Yield { get { return _Yield; } set { _Yield = value; OnPropertyChanged("Yield"); } }
        private string _SubItem;
        public string SubItem { get { return _SubItem; } set { _SubItem = value; OnPropertyChanged("SubItem"); } }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
