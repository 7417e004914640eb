using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Delivery in (goods received from a supplier): the delivery screen over its view model.</summary>
    public class DeliveryIn : POS.UserInterfaces.DeliveryIn
    {
        public DeliveryIn() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public DeliveryIn(string prefix)
        {
            var vm = new DeliveryInViewModel(VoucherTypeEnum.Purchase);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
