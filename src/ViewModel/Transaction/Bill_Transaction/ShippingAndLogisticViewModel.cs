/*
 * Holds one ShippingAndLogistic record that raises a change notice whenever it is replaced, and
 * exposes a save command routed to ExecuteSaveShipping.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;

namespace POS.ViewModel.Transaction.Bill_Transaction
{
    public class ShippingAndLogisticViewModel : BaseViewModel
    {
        private ShippingAndLogistic _ShippingAndLogistic;

        public ShippingAndLogistic ShippingAndLogistic
        {
            get { return _ShippingAndLogistic; }
            set
            {
                _ShippingAndLogistic = value;
                OnPropertyChanged("ShippingAndLogistic");
            }
        }

        /// <summary>
        /// Created once in the constructor, so every binding reads the same command instance.
        /// </summary>
        public RelayCommand SaveShippingCommand { get; set; }

        public ShippingAndLogisticViewModel()
        {
            SaveShippingCommand = new RelayCommand(ExecuteSaveShipping);
        }

        private void ExecuteSaveShipping(object obj)
        {
        }
    }
}
