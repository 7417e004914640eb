/*
 * Sets up the branch transfer screen once it has loaded. Focus moves to the next focusable
 * element, and if the DataContext is an ITrnmainBaseModel, the grid's column visibility is loaded
 * for the transaction's voucher type. For a voucher prefix of "TO", the header's refe element is
 * shown only when PIWiseBTransferOut is 1. Any error is shown in a message box instead of being
 * thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ImsPosLibrary.Helpers;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for BranchTransfer.xaml
    /// </summary>
    public partial class BranchTransfer : UserControl
    {
        public BranchTransfer()
        {
            InitializeComponent();

            // The setup waits for Loaded, when the control is in the visual tree and has its
            // inherited DataContext.
            this.Loaded += BranchTransfer_Loaded;
        }

        private void BranchTransfer_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                var _trnMainModel = this.DataContext as ImsPosLibraryCore.Models.ITrnmainBaseModel;

                if (_trnMainModel != null)
                {
                    // The cast to TTrnMain throws if the model holds another type, and the catch
                    // block below reports it.
                    DataGridColumnSettings.loadDatagridColumnVisibility((((ImsPosLibraryCore.Models.TTrnMain)_trnMainModel.TrnMainBaseModelObj).VoucherType).ToString(), dataGrid);
                }

                if (_trnMainModel != null && ((ImsPosLibraryCore.Models.TTrnMain)_trnMainModel.TrnMainBaseModelObj).VoucherPrefix == "TO")
                {
                    // Any value other than 1 collapses the element.
                    vHeader.refe.Visibility = ImsPosLibraryCore.Helper.GlobalSetting.PIWiseBTransferOut == 1 ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                // GetBaseException gives the innermost exception's message.
                MessageBox.Show(ex.GetBaseException().Message, "Branch Transfer", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
