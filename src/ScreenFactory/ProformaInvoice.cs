using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Proforma invoice: the proforma screen over its view model.</summary>
    public class ProformaInvoice : POS.UserInterfaces.ProformaInvoice
    {
        public ProformaInvoice() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public ProformaInvoice(string prefix)
        {
            var vm = new ProformaInvoiceViewModel(VoucherTypeEnum.ProformaInvoice);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
