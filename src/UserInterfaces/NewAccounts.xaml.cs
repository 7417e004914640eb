/*
 * Dialog for creating one account. It opens with its dialog view model refreshed, and after a
 * successful save it exposes the new account through a public field and closes with a true result.
 */
using System.Windows;
using System.Windows.Controls;
using ImsPosLibraryCore.Models;
using POS.ViewModel;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for NewAccounts.xaml
    /// </summary>
    public partial class NewAccounts : Window
    {
        public Account newaccount;
        LedgerAccountViewModel vewModel;
        public NewAccounts()
        {
            InitializeComponent();
            this.DataContext = vewModel = new LedgerAccountForDialogViewModel();
            vewModel.SetAction(ImsPosLibrary.Helpers.ButtonAction.Refresh, null);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Buttons are told apart by their caption, so any button not labelled Save closes the
            // dialog without saving or setting a result.
            if ((sender as Button).Content.ToString() == "Save")
            {
                if (vewModel.SaveLAccount())
                {
                    DialogResult = true;
                    newaccount = vewModel.LAccount;
                    // The voucher screens' account lists read the new account again.
                    ImsPosLibraryCore.Helper.StaticCollection.Refresh("account");
                }
                else
                {
                    // A failed save leaves the dialog open for correction.
                    return;
                }


            }
            vewModel = null;
            Close();
        }
    }
}
