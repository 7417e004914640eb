using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Sales bill: the sales invoice screen over the sales invoice view model.</summary>
    public class SalesBill : POS.UserInterfaces.SalesInvoice
    {
        public SalesBill() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public SalesBill(string prefix)
        {
            var vm = new SalesInvoiceViewModel(VoucherTypeEnum.Sales);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
