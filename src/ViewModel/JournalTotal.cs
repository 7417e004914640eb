/*
 * Bindable total row for a journal: it holds a description plus debit and credit sums, and each
 * setter stores its value before raising change notification under the property's own name.
 */
using ImsPosLibraryCore.Helper;

namespace POS.ViewModel
{
    public class JournalTotal : BaseModel
    { 
        public string Description
        {
            get { return _Description; }
            set
            {
              

                _Description = value;
                OnPropertyChanged("Description");
            }
        }

        private string _Description;
        /// <summary>
        /// Values are stored exactly as given; nothing here compares the debit sum with the credit
        /// sum or rejects negative amounts.
        /// </summary>
        public decimal TotalDr
        {
            get { return _TotalDr; }
            set
            {

                _TotalDr = value;
                OnPropertyChanged("TotalDr");
            }
        }

        private decimal _TotalDr;
        public decimal TotalCr
        {
            get { return _TotalCr; }
            set
            {

                _TotalCr = value;
                OnPropertyChanged("TotalCr");
            }
        }

        private decimal _TotalCr;


    }
}
