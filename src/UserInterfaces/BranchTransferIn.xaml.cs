/*
 * Code-behind for a branch transfer screen. When the control loads, it moves keyboard focus inward
 * and, if the DataContext is a transaction view model, applies that voucher type's stored column
 * visibility to the grid. Errors are shown in a message box rather than thrown.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Models;
using NLog;
using POS.ViewModel;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces
{

    public partial class BranchTransferIn : UserControl
    {
        public BranchTransferIn()
        {
            InitializeComponent();
            Loaded += BranchTransfer_Loaded;
        }

        #region Events
        private void BranchTransfer_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                // If the DataContext is not an ITrnmainBaseModel, the grid's columns stay as
                // declared. A TrnMainBaseModelObj that is not a TTrnMain throws, and the catch
                // below reports it.
                ITrnmainBaseModel baseModel = this.DataContext as ITrnmainBaseModel;
                if (baseModel != null)
                    DataGridColumnSettings.loadDatagridColumnVisibility(((TTrnMain)baseModel.TrnMainBaseModelObj).VoucherType.ToString(), dataGrid);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Branch Transfer", MessageBoxButton.OK, MessageBoxImage.Stop);
            }

        }

        #endregion
    }

}
