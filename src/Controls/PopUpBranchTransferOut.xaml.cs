using POS.ViewModel;
using System.Windows;

namespace POS.Controls
{
    /// <summary>
    /// Chooses an open requisition addressed to this branch and the quantities to dispatch against
    /// it; OK puts the lines on the branch transfer out voucher.
    /// </summary>
    public partial class PopUpBranchTransferOut : Window
    {
        public PopUpBranchTransferOut(BranchTransferOutViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }

        /// <summary>
        /// Closes only when the view model took the lines: it clears the selected requisition when
        /// it does, and keeps it when a check (no list, stock) stops it.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            var vm = (BranchTransferOutViewModel)DataContext;
            if (vm.SelectedRequisition == null) return;
            vm.okCommand.Execute(null);
            if (vm.SelectedRequisition == null) DialogResult = true;
        }
    }
}
