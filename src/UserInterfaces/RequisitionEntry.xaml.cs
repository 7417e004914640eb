/*
 * Code-behind for a requisition entry screen. It builds its own view model for the Requisition
 * voucher type and, on each load, moves focus to the first focusable child.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces
{
    public partial class RequisitionEntry : UserControl
    {
        public RequisitionEntry()
        {
            InitializeComponent();

            this.DataContext = new RequisitionEntryViewModel(VoucherTypeEnum.Requisition);

            Loaded += (sender, e) =>
            {
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            };
        }
    }

}
