/*
 * Code-behind for a delivery receipt screen. On load it moves focus inward, hides the reference
 * check box for branch-transfer-in vouchers, and applies that voucher type's column visibility to
 * dGrid. Exceptions are rethrown unchanged.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using NLog;
using POS.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces
{
    public partial class DeliveryIn : UserControl
    {
        public DeliveryIn()
        {
            InitializeComponent();
            Loaded += DeliveryIn_Loaded;
        }

        private void DeliveryIn_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                ITrnmainBaseModel baseModel = DataContext as ITrnmainBaseModel;
                // Only the BranchTransferIn voucher type collapses referenceCheckBox. Any other
                // voucher type leaves its visibility unchanged.
                if (baseModel != null && ((TTrnMain)baseModel.TrnMainBaseModelObj).VoucherType != VoucherTypeEnum.GeneralReceiptLedger && ((TTrnMain)baseModel.TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.BranchTransferIn)
                {
                    referenceCheckBox.Visibility = Visibility.Collapsed;
                }

                // The voucher type's enum name is the key used to look up which columns of dGrid
                // are shown.
                DataGridColumnSettings.loadDatagridColumnVisibility(((TTrnMain)baseModel.TrnMainBaseModelObj).VoucherType.ToString(), dGrid);
            }
            catch (Exception ex)
            {

                throw;
            }

        }
    }
}
