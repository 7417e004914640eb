using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Export sales: the sales invoice screen over the export sales view model (foreign currency, no VAT).</summary>
    public class ExportSales : POS.UserInterfaces.SalesInvoice
    {
        public ExportSales() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public ExportSales(string prefix)
        {
            var vm = new ExportSalesViewModel(VoucherTypeEnum.Sales);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
