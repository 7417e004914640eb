using ImsPosLibraryCore.Helper;
using System.Collections.Generic;
using System.Linq;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A raw item of a recipe (RMCODE, for the item MCODE) and the variant barcode chosen for it,
    /// with that barcode's colour and size; also a row of BARCODE_DETAIL (MCODE, BARCODE, SIZE,
    /// COLOR) in BarCodeWiseItemList, the barcodes to choose from.
    /// </summary>
    public class VarientWiseItem : BaseModel
    {
        private string _BARCODE;
        private string _COLOR;
        private string _SIZE;
        private decimal _Quantity;

        public string MCODE { get; set; }
        public string RMCODE { get; set; }
        /// <summary>The barcode the line is taken under.</summary>
        public string BC { get; set; }
        public IEnumerable<VarientWiseItem> BarCodeWiseItemList { get; set; }

        /// <summary>The chosen barcode; choosing one of BarCodeWiseItemList takes its colour and size.</summary>
        public string BARCODE
        {
            get { return _BARCODE; }
            set
            {
                _BARCODE = value;
                OnPropertyChanged("BARCODE");
                var chosen = BarCodeWiseItemList?.FirstOrDefault(x => x.BARCODE == value);
                if (chosen != null) { COLOR = chosen.COLOR; SIZE = chosen.SIZE; }
            }
        }

        public string COLOR { get { return _COLOR; } set { _COLOR = value; OnPropertyChanged("COLOR"); } }
        public string SIZE { get { return _SIZE; } set { _SIZE = value; OnPropertyChanged("SIZE"); } }
        public decimal Quantity { get { return _Quantity; } set { _Quantity = value; OnPropertyChanged("Quantity"); } }
    }
}
