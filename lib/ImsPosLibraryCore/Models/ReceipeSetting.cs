using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A menu item that carries a recipe (its RECEIPEMAIN row, ENO 0 while it has none): FACTOR
    /// is how many units the recipe's quantities make.
    /// </summary>
    public class ReceipeSetting : BaseModel
    {
        private int _ENO;
        public int ENO { get { return _ENO; } set { _ENO = value; OnPropertyChanged("ENO"); } }
        private string _MCODE;
        public string MCODE { get { return _MCODE; } set { _MCODE = value; OnPropertyChanged("MCODE"); } }
        private string _MENUCODE;
        public string MENUCODE { get { return _MENUCODE; } set { _MENUCODE = value; OnPropertyChanged("MENUCODE"); } }
        private string _DESCA;
        public string DESCA { get { return _DESCA; } set { _DESCA = value; OnPropertyChanged("DESCA"); } }
        private decimal _FACTOR;
        public decimal FACTOR { get { return _FACTOR; } set { _FACTOR = value; OnPropertyChanged("FACTOR"); } }
        private int _PTYPE;
        public int PTYPE { get { return _PTYPE; } set { _PTYPE = value; OnPropertyChanged("PTYPE"); } }
    }
}
