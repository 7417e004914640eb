using System.Windows.Controls;
using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for StockSettlementEntry.xaml: the stock settlement voucher over its view model.
    /// </summary>
    public partial class StockSettlementEntry : UserControl
    {
        public StockSettlementEntry()
        {
            InitializeComponent();
            this.DataContext = new StockSettlementEntryViewModel(VoucherTypeEnum.StockSettlement);
        }
    }
}
