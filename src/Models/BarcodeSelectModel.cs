/*
 * Only Quantity notifies through OnPropertyChanged. SN, BCODE, COLOR, SIZE and Stock are plain
 * auto-properties, and nothing here keeps Quantity within Stock.
 */
using ImsPosLibraryCore.Helper;

namespace POS.Models
{
    class BarcodeSelectModel:BaseModel
    {
        private decimal _Quantity;
        public int SN { get; set; }
        public string BCODE { get; set; }
        public string COLOR { get; set; }
        public string SIZE { get; set; }
        public decimal Stock { get; set; }
        public decimal Quantity
        {
            get { return _Quantity; }
            set
            {
                _Quantity = value;
                OnPropertyChanged("Quantity");
            }
        }
    }
}
