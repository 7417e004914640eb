using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Invoice upload: the upload screen over its view model; the uploaded bills are sales vouchers.</summary>
    public class InvoiceUpload : POS.UserInterfaces.InvoiceUpload
    {
        public InvoiceUpload() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public InvoiceUpload(string prefix)
        {
            var vm = new UploadInvoiceViewModel(VoucherTypeEnum.Sales);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
