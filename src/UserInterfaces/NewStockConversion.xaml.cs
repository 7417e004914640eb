/*
 * Code-behind for a new stock conversion screen that creates its own view model for the NewStock
 * voucher type. On load it moves focus inward and applies that voucher type's column visibility to
 * the grid. It also numbers grid rows and limits one text box to navigation keys.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using NLog;
using POS.ViewModel;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces
{

    public partial class NewStockConversion : UserControl
    {
        public NewStockConversion()
        {
            InitializeComponent();

            // The DataContext is set before Loaded can fire, so the load handler reads this view
            // model's voucher type.
            DataContext = new NewStockConversionViewModel(VoucherTypeEnum.NewStock);

            Loaded += StockIssue_Loaded;
        }

        private void StockIssue_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                ITrnmainBaseModel baseModel = DataContext as ITrnmainBaseModel;
                if (baseModel != null)
                    DataGridColumnSettings.loadDatagridColumnVisibility(((TTrnMain)baseModel.TrnMainBaseModelObj).VoucherType.ToString(), dataGrid);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows 1 and the tenth shows 10. LoadingRow
            // also fires when a virtualized row is reused, which refreshes its header.
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
        }

        private void TextBox_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            // Every key except Return and Tab is swallowed. Pressing A enters nothing, while Tab
            // still moves focus on.
            if (!new[] { Key.Return, Key.Tab }.Any(x => x == e.Key))
            {
                e.Handled = true;
            }
        }

        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }

}
