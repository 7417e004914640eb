/*
 * Code-behind for a local purchase invoice control whose DataContext is assigned from outside.
 * When it loads, it moves focus forward and hides the spCheckboxGP panel when the transaction's
 * voucher prefix is "PR". Errors during construction or DataContext changes are shown in a message
 * box.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Library;
using POS.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace POS.UserInterfaces
{
    public partial class LocalPurchaseInvoice : UserControl
    {
        private bool isProductlistLoaded = false;

        public LocalPurchaseInvoice()
        {
            try {
                InitializeComponent();


                // Voucher-dependent work waits for Loaded because the DataContext is not assigned
                // in this constructor and must be in place before the voucher prefix is read.
                this.Loaded += LocalPurchaseInvoice_Loaded;
                this.DataContextChanged += LocalPurchaseInvoice_DataContextChanged;

            }
            catch (Exception ex) {
                MessageBox.Show(ex.GetBaseException().Message);
            }
        }

        private void LocalPurchaseInvoice_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var t = this.DataContext;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message);
            }
        }



        private void LocalPurchaseInvoice_LayoutUpdated(object sender, EventArgs e)
        {

        }

        private void LocalPurchaseInvoice_Loaded(object sender, RoutedEventArgs e)
        {
            this.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
            // There is no null check here: the DataContext must be an ITrnmainBaseModel whose
            // model object is a TTrnMain, or this line throws. Any prefix other than "PR" leaves
            // the panel as the XAML defines it.
            if (((TTrnMain)(this.DataContext as ITrnmainBaseModel).TrnMainBaseModelObj).VoucherPrefix == "PR")
                spCheckboxGP.Visibility = Visibility.Collapsed;
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard.IsKeyDown reads the current state of either Ctrl key, while e.Key is the
            // key that raised the event, so together they match Ctrl+Enter.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (e.Key == Key.Enter)
                {
                }
            }


        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
