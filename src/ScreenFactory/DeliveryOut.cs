using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Delivery (goods sent to a customer): the delivery screen over the delivery out view model.</summary>
    public class DeliveryOut : POS.UserInterfaces.DeliveryIn
    {
        public DeliveryOut() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public DeliveryOut(string prefix)
        {
            var vm = new DeliveryOutViewModel(VoucherTypeEnum.Delivery);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
