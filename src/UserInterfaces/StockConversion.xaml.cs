/*
 * Hosts the stock conversion screen with a StockConversionViewModel created for the
 * StockConversion voucher type, moves focus into the form once it loads, and makes one text box
 * accept only Enter and Tab.
 */
using POS.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ImsPosLibraryCore.Helper;
namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for StockConversion.xaml
    /// </summary>
    public partial class StockConversion : UserControl
    {
        public StockConversion()
        {

            InitializeComponent();
            DataContext = new StockConversionViewModel(VoucherTypeEnum.StockConversion);
            // The handler is attached after InitializeComponent so it runs when the control joins
            // the visual tree.
            this.Loaded += new RoutedEventHandler(StockIssue_Loaded);
        }


        private void StockIssue_Loaded(object sender, RoutedEventArgs e)
        {

            try
            {

                // Focus moves to the first focusable element in tab order, so entry can begin
                // without a click.
                MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            catch (Exception)
            {
                throw;
            }
        }
        private void TextBox_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            // Every key except Enter and Tab is swallowed in the preview phase, so typing "A"
            // changes nothing, while Enter and Tab still reach the box for navigation.
            if (!(new List<Key> { Key.Return, Key.Tab }).Any(x => x == e.Key))
            {
                e.Handled = true;
            }
        }
    }
}
