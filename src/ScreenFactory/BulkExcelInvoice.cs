using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Bulk Excel invoice: the bulk invoice screen over its view model; the bills are sales vouchers.</summary>
    public class BulkExcelInvoice : POS.UserInterfaces.ExcelBulkInvoice
    {
        public BulkExcelInvoice() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public BulkExcelInvoice(string prefix)
        {
            var vm = new BulkExcelInvoiceViewModel(VoucherTypeEnum.Sales);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
