/*
 * Code-behind for a stock issue control. It creates its own StockIssueViewModel for the StockIssue
 * voucher type, then on load moves focus forward and applies the saved grid column visibility
 * keyed by that voucher type. Grid rows show 1-based numbers as row headers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.ViewModel;


namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for StockIssue.xaml
    /// </summary>
    public partial class StockIssue : UserControl
    {
        public StockIssue()
        {
            InitializeComponent();

            // Setting the DataContext here lets the Loaded handler find the transaction model; its
            // as-cast yields null, and skips the column settings, unless this view model
            // implements ITrnmainBaseModel.
            this.DataContext = new StockIssueViewModel(VoucherTypeEnum.StockIssue);
            this.Loaded += StockIssue_Loaded;
        }

        //handle and load colums visibility settings
        private void StockIssue_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));

                var trnmain = this.DataContext as ITrnmainBaseModel;
                if (trnmain != null)
                    DataGridColumnSettings.loadDatagridColumnVisibility(((TTrnMain)trnmain.TrnMainBaseModelObj).VoucherType.ToString(), dataGrid);
            }
            catch (Exception ex)
            {

                throw;
            }
        }

        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {

            // GetIndex is zero-based, so the row at index 0 shows "1"; the header is set each time
            // a row container loads.
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
        }
    }
}
