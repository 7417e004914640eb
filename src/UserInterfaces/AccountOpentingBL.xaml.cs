using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for AccountOpentingBL.xaml
    /// </summary>
    public partial class AccountOpentingBL : UserControl
    {
        /// <summary>
        /// User control built from XAML only; the DataContext is inherited from whatever hosts it.
        /// </summary>
        public AccountOpentingBL()
        {
            InitializeComponent();
        }

        /// <summary>The amount box taking focus lets the view model open the account's sub-ledger entry.</summary>
        private void Amount_GotFocus(object sender, RoutedEventArgs e)
        {
            (DataContext as POS.ViewModel.AccountOpeningBLViewModel)?.GotFocusEventForAmount.Execute(null);
        }
    }
}
