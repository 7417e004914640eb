/*
 * Holds the item line of a bulk scheme being entered; each setter stores the value, then calls
 * OnPropertyChanged with the property's name so bound views refresh.
 */
using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>The item of a "Bulk" scheme being entered: buy Quantity, get DiscountQuantity free (DisRate, percent).</summary>
    public class BulkItem : BaseModel
    {
        private string _MCODE, _DESCA;
        private int _Quantity, _DiscountQuantity;
        private decimal _DisRate;

        /// <summary>
        /// Each name string must match its property exactly; renaming one without the other leaves
        /// bound views stale.
        /// </summary>
        public string MCODE { get { return _MCODE; } set { _MCODE = value; OnPropertyChanged("MCODE"); } }
        public string DESCA { get { return _DESCA; } set { _DESCA = value; OnPropertyChanged("DESCA"); } }
        public int Quantity { get { return _Quantity; } set { _Quantity = value; OnPropertyChanged("Quantity"); } }
        public int DiscountQuantity { get { return _DiscountQuantity; } set { _DiscountQuantity = value; OnPropertyChanged("DiscountQuantity"); } }
        public decimal DisRate { get { return _DisRate; } set { _DisRate = value; OnPropertyChanged("DisRate"); } }
    }
}
