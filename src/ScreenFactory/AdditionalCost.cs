using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Additional cost: the additional cost screen over its view model.</summary>
    public class AdditionalCost : POS.UserInterfaces.AdditionalCostEntry
    {
        public AdditionalCost() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public AdditionalCost(string prefix)
        {
            var vm = new AdditionalCostViewModel(VoucherTypeEnum.AdditionalCost);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
