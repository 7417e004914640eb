/*
 * Runs one voucher entry screen whose DataContext is a JournalViewModel, shared by bank and cash
 * payments and receipts and by journal vouchers. When the DataContext is set and voucher series
 * are enabled, a series dialog runs, and a confirmed non-empty prefix rebuilds the view model's
 * transaction object for the same voucher type. On Loaded, the voucher type decides which labels
 * change, which amount and cheque fields hide, and which text box sends Enter or Tab into the
 * first grid row. Grid handlers number rows, keep the current cell's row selected and hide a
 * subledger amount column.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ImsPosLibraryCore.Helper;
using POS.Controls;
using POS.Library.Helpers;
using POS.ViewModel;
using ImsPosLibraryCore.Models;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for IncomeVoucher.xaml
    /// </summary>
    public partial class IncomeVoucher : UserControl
    {
        public IncomeVoucher()
        {
            InitializeComponent();

            // Both handlers read the voucher type from TrnMainBaseModelObj, so the layout on
            // Loaded reflects any transaction object rebuilt by the DataContextChanged handler.
            Loaded += IncomeVoucher_Loaded;            
            // Each assignment of a DataContext raises this event, so the series prompt runs once
            // per assignment rather than once per load.
            DataContextChanged += IncomeVoucher_DataContextChanged;
        }

        private void IncomeVoucher_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Only the value 1 turns the series prompt on; any other value leaves the view
                // model untouched.
                if (GlobalSetting.EnableVoucherSeries == 1)
                {
                    // The dialog is built on the current DataContext; once it closes with a true
                    // result, the prefix is read from the view model's SelectedVoucherSeries.
                    POS.Controls.VoucherSeriesView vs = new Controls.VoucherSeriesView(this.DataContext);
                    vs.ShowDialog();
                    if (vs.DialogResult == true)
                    {
                        var obj = this.DataContext as JournalViewModel;
                        if (!string.IsNullOrEmpty(obj.SelectedVoucherSeries.Prefix))
                        {
                            // The prefix is stored, and a fresh TrnMainBaseModel is then built for
                            // the same voucher type, so a CashReceipt stays a CashReceipt but gets
                            // the new prefix; other types, such as JournalVoucher, keep their old
                            // transaction object and change only Voucherprefix.
                            obj.Voucherprefix = obj.SelectedVoucherSeries.Prefix;
                            if (((ImsPosLibraryCore.Models.TTrnMain)obj.TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.BankPayment)
                            {
                                obj.TrnMainBaseModelObj = new ImsPosLibraryCore.Models.TrnMainBaseModel(VoucherTypeEnum.BankPayment, obj.Voucherprefix);
                            }
                            else if (((ImsPosLibraryCore.Models.TTrnMain)obj.TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.BankReceipt)
                            {
                                obj.TrnMainBaseModelObj = new ImsPosLibraryCore.Models.TrnMainBaseModel(VoucherTypeEnum.BankReceipt, obj.Voucherprefix);
                            }
                            else if (((ImsPosLibraryCore.Models.TTrnMain)obj.TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.CashPayment)
                            {
                                obj.TrnMainBaseModelObj = new ImsPosLibraryCore.Models.TrnMainBaseModel(VoucherTypeEnum.CashPayment, obj.Voucherprefix);
                            }
                            else if (((ImsPosLibraryCore.Models.TTrnMain)obj.TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.CashReceipt)
                            {
                                obj.TrnMainBaseModelObj = new ImsPosLibraryCore.Models.TrnMainBaseModel(VoucherTypeEnum.CashReceipt, obj.Voucherprefix);
                            }
                        }
                    }
                
                }

            }
            catch (Exception ex)
            {

                // Any failure while choosing the series or rebuilding is shown in an error box
                // titled with the application name instead of being thrown; GetBaseException
                // surfaces the innermost message.
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void IncomeVoucher_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Focus moves to the next focusable element in tab order, so typing can begin
                // without a click.
                MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                var data = DataContext as JournalViewModel;
                if (((ImsPosLibraryCore.Models.TTrnMain)data.TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.BankReceipt)
                {
                    // A bank receipt hides the debit amount column, which leaves only credit
                    // amounts for entry.
                    drAmtColumn.Visibility = Visibility.Hidden;
                    // Removing the handler before adding it keeps exactly one subscription when
                    // Loaded fires again, for example after the control is re-added to the visual
                    // tree; without it the jump into the grid would run once per extra
                    // subscription.
                    tbPerson.KeyDown -= TbPerson_KeyDown; tbPerson.KeyDown += TbPerson_KeyDown;
                }
                else if (((ImsPosLibraryCore.Models.TTrnMain)data.TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.BankPayment)
                {
                    // A bank payment relabels the counterparty as "Pay To:" and hides the credit
                    // column instead.
                    lblReceiveFrom.Content= "Pay To:";
                    crAmtColumn.Visibility = Visibility.Hidden;
                    tbPerson.KeyDown -= TbPerson_KeyDown; tbPerson.KeyDown += TbPerson_KeyDown;
                }
                else if (((ImsPosLibraryCore.Models.TTrnMain)data.TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.CashReceipt)
                {
                    // Cash vouchers relabel the fields for a party, hide the receive-from panel
                    // and both cheque fields, and attach the jump-into-grid handler to the remarks
                    // box rather than the person box.
                    lblVoucherType.Content="Party Type:";
                    lblTrnAc.Content= "Party Name:";
                    drAmtColumn.Visibility = Visibility.Hidden;
                    dpReceiveFrom.Visibility = Visibility.Hidden;
                    tbHeader.Text = "Description";
                    spChequeDate.Visibility = Visibility.Hidden;
                    spChequeNo.Visibility = Visibility.Hidden;
                    remarksText.KeyDown -= TbPerson_KeyDown; remarksText.KeyDown += TbPerson_KeyDown;
                }
                else if (((ImsPosLibraryCore.Models.TTrnMain)data.TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.CashPayment)
                {
                    lblVoucherType.Content = "Party Type:";
                    lblTrnAc.Content = "Party Name:";
                    crAmtColumn.Visibility = Visibility.Hidden;
                    dpReceiveFrom.Visibility = Visibility.Hidden;
                    tbHeader.Text = "Description";
                    spChequeDate.Visibility = Visibility.Hidden;
                    spChequeNo.Visibility = Visibility.Hidden;
                    remarksText.KeyDown -= TbPerson_KeyDown; remarksText.KeyDown += TbPerson_KeyDown;
                }
                else if (((ImsPosLibraryCore.Models.TTrnMain)data.TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.JournalVoucher)
                {
                    // A journal voucher takes debit and credit lines, so both columns stay.
                    tbPerson.KeyDown -= TbPerson_KeyDown; tbPerson.KeyDown += TbPerson_KeyDown;
                }

            }
            catch (Exception)
            {

                throw;
            }


        }
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows "1"; LoadingRow also fires when a row
            // container is reused, so the number is recomputed each time.
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
        }

        /// <summary>
        /// After the popup closes, focus moves on from it to the next element instead of staying
        /// where the popup was.
        /// </summary>
        private void MyPopup_Closed(object sender, EventArgs e)
        {
            ((Popup)sender).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        private void CmbBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                // Marking Enter handled in the preview phase keeps it from reaching the combo
                // box's own key handling.
                e.Handled = true;
            }
        }

        private void TextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void DataGrid_Initialized(object sender, EventArgs e)
        {
            var vm = this.DataContext as JournalViewModel;
            DataGrid thisGrid = (DataGrid)sender;
            // The subledger columns are looked up by name in the grid's namescope, and the cast to
            // DataGridColumn gives null if the named element is something else.
            DataGridColumn subledgerDrColumn = thisGrid.FindName("subledgerDrAmtColumn") as DataGridColumn;
            DataGridColumn subledgerCrColumn = thisGrid.FindName("subledgerCrAmtColumn") as DataGridColumn;
            // Receipts, bank or cash, collapse the subledger debit column, and payments collapse
            // the credit column; any other voucher type, such as a journal voucher, keeps both.
            if (((ImsPosLibraryCore.Models.TTrnMain)vm.TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.BankReceipt || ((ImsPosLibraryCore.Models.TTrnMain)vm.TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.CashReceipt)
            {
                subledgerDrColumn.Visibility = Visibility.Collapsed;
            }
            else if (((ImsPosLibraryCore.Models.TTrnMain)vm.TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.BankPayment || ((ImsPosLibraryCore.Models.TTrnMain)vm.TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.CashPayment)
            {
                subledgerCrColumn.Visibility = Visibility.Collapsed;
            }
        }

        private void TbPerson_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter or Tab in the person or remarks box moves the user to the first grid row
            // (index 0); other keys pass through unchanged.
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                try
                {
                    DataGridFunctions.SelectRowByIndex(MainGrid, 0, false);
                }
                catch (Exception ex)
                {

                    // Failures are passed to IMSErrorHandler with a tag string and are not
                    // rethrown, so a bad grid state does not stop typing.
                    IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("remarks_keydown", ex.Message, ex));
                }
            }

        }
        private void MainGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            var currentGrid = sender as DataGrid;
            try
            {
                currentGrid.BeginInit();
                System.Windows.Controls.DataGridCellInfo currentCell = currentGrid.CurrentCell;
                // The row holding the current cell is selected, so moving between cells keeps the
                // selection on the row being edited.
                DataGridFunctions.SelectRowByItem(currentGrid, currentCell);
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Currentcellchange", ex.Message, ex));
            }
            finally
            {
                // EndInit runs on every cell change, including after an error, pairing the
                // BeginInit above.
                currentGrid.EndInit();
            }
        }
        private void MainGrid_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }
        private void TaxableAmount_KeyDown(object sender, KeyEventArgs e)
        {
        }
        private void NonTaxableAmount_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var thisTextbox = sender as TextBox;
            // Only the numeric keypad decimal key is intercepted, and it never inserts a character
            // because the event is always marked handled.
            if (e.Key == Key.Decimal)
            {
                if (!thisTextbox.Text.Contains("."))
                {
                    // With no point yet, "." is appended, e.g. "25" becomes "25.", so a point
                    // always exists to step over.
                    thisTextbox.Text = thisTextbox.Text + ".";
                }
                // If the caret sits just before the point, it steps over it: in "25.50" with the
                // caret at 2, IndexOf gives 2, so the caret moves to 3, after the point; anywhere
                // else the caret stays put.
                if (thisTextbox.Text.IndexOf(('.')) == thisTextbox.SelectionStart)
                {
                    thisTextbox.SelectionStart++;
                }
                e.Handled = true;
            }
            else if (e.Key == Key.Back)
            {
                // Backspace with the caret just after the point moves the caret left instead of
                // deleting: in "25.50" with the caret at 3, IndexOf gives 2, and 2 + 1 = 3, so the
                // caret goes to 2 and the point is kept.
                if ((thisTextbox.Text.IndexOf(('.')) + 1) == thisTextbox.SelectionStart)
                {
                    thisTextbox.SelectionStart--;
                    e.Handled = true;
                }
            }
        }
    }
}
