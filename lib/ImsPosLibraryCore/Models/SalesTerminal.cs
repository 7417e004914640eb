using ImsPosLibraryCore.Helper;
using System.Collections.Generic;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of SALESTERMINAL: a sales counter of a division, with the accounts its bills post to
    /// and the main product groups it may sell (CounterProductList). In the terminal setup tree a
    /// terminal sits under its division.
    /// </summary>
    public class SalesTerminal : TreeNodeModel
    {
        private string _INITIAL, _NAME, _Division, _SALESAC, _SRETURNAC, _VATAC, _DISCOUNTAC, _CashAC;

        public string INITIAL { get { return _INITIAL; } set { _INITIAL = value; OnPropertyChanged("INITIAL"); } }
        public string NAME { get { return _NAME; } set { _NAME = value; OnPropertyChanged("NAME"); } }
        public string Division { get { return _Division; } set { _Division = value; OnPropertyChanged("Division"); } }
        public string SALESAC { get { return _SALESAC; } set { _SALESAC = value; OnPropertyChanged("SALESAC"); } }
        public string SRETURNAC { get { return _SRETURNAC; } set { _SRETURNAC = value; OnPropertyChanged("SRETURNAC"); } }
        public string VATAC { get { return _VATAC; } set { _VATAC = value; OnPropertyChanged("VATAC"); } }
        public string DISCOUNTAC { get { return _DISCOUNTAC; } set { _DISCOUNTAC = value; OnPropertyChanged("DISCOUNTAC"); } }
        public string CashAC { get { return _CashAC; } set { _CashAC = value; OnPropertyChanged("CashAC"); } }

        /// <summary>The main product groups mapped to the terminal.</summary>
        public List<TCounterProduct> CounterProductList { get; set; } = new List<TCounterProduct>();

        public override string NodeID => INITIAL;
        public override string NodeCode => INITIAL;
        public override string NodeName => NAME;
        public override string NodeAttr1 => Division;
        public override string ParentID => Division;
        public override bool IsGroup => false;
    }
}
