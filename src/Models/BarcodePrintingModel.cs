/*
 * Holds one item row for barcode printing: ItemCode, ItemName, MCODE, Barcode, Price, Quantity and
 * a Print boolean. Each of these stores its value and then calls OnPropertyChanged from BaseModel
 * with its own name. Batch, MFGDATE, EXPDATE, Size and Color are plain auto-properties, so
 * assigning them raises no notification.
 */
using ImsPosLibraryCore.Helper;
using System.Windows.Controls;

namespace POS.Models
{
    class BarcodePrintingModel : BaseModel
    {
        /// <summary>
        /// String fields start as null, Price and Quantity at 0, and Print at false until assigned.
        /// </summary>
        private string _ItemCode;
        private string _ItemName;
        private string _Barcode;
        private decimal _Price;
        private int _Quantity;
        private bool _Print;
        private string _MCODE;
        public string MCODE
        {
            get { return _MCODE; }
            set
            {
                _MCODE = value;
                OnPropertyChanged("MCODE");
            }
        }

        /// <summary>
        /// Setters do not compare with the old value, so assigning the same Print or Quantity again
        /// still raises the notification.
        /// </summary>
        public bool Print
        {
            get { return _Print; }
            set
            {
                _Print = value;
                OnPropertyChanged("Print");
            }
        }
        public int Quantity
        {
            get { return _Quantity; }
            set
            {
                _Quantity = value;
                OnPropertyChanged("Quantity");
            }
        }
        public decimal Price
        {
            get { return _Price; }
            set
            {
                _Price = value;
                OnPropertyChanged("Price");
            }
        }
        public string Barcode
        {
            get { return _Barcode; }
            set
            {
                _Barcode = value;
                OnPropertyChanged("Barcode");
            }
        }
        public string ItemName
        {
            get { return _ItemName; }
            set
            {
                _ItemName = value;
                OnPropertyChanged("ItemName");
            }
        }
        public string ItemCode
        {
            get { return _ItemCode; }
            set
            {
                _ItemCode = value;
                OnPropertyChanged("ItemCode");
            }
        }
        public string Batch { get; set; }
        /// <summary>
        /// MFGDATE and EXPDATE are kept as text, and nothing in this class parses or checks them as
        /// dates.
        /// </summary>
        public string MFGDATE { get; set; }
        public string EXPDATE { get; set; }
        public string Size { get; set; }
        public string Color { get; set; }
    }
}
