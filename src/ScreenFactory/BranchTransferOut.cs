using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Branch transfer out: the branch transfer screen over its view model.</summary>
    public class BranchTransferOut : POS.UserInterfaces.BranchTransfer
    {
        public BranchTransferOut() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public BranchTransferOut(string prefix)
        {
            var vm = new BranchTransferOutViewModel(VoucherTypeEnum.BranchTransferOut);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
