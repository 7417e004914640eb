using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Delivery return: the delivery screen over the delivery return view model.</summary>
    public class DeliveryReturn : POS.UserInterfaces.DeliveryIn
    {
        public DeliveryReturn() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public DeliveryReturn(string prefix)
        {
            var vm = new DeliveryReturnViewModel(VoucherTypeEnum.DeliveryReturn);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
