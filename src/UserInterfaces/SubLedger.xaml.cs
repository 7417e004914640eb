/*
 * Code-behind for a sub-ledger control that binds to a new subLedgerViewModel and numbers each
 * grid row from 1.
 */
using POS.Library;
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for SubLedger.xaml
    /// </summary>
    public partial class SubLedger : UserControl
    {
        public SubLedger()
        {
            InitializeComponent();
            this.DataContext = new ViewModel.subLedgerViewModel();
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Index 0 becomes "1", index 4 becomes "5".
            e.Row.Header = (e.Row.GetIndex()+1).ToString();
        }
    }
}
