/*
 * User control for discount settings, bound to a DiscountSettingWithAmountViewModel. Two public
 * flags, set by the host, decide once the control has loaded whether the Save button shows and
 * which of two load buttons is offered. A separate Validation method computes a discount amount
 * from a percentage rate.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Library;
using POS.ViewModel;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for DiscountSettingWithAmount.xaml
    /// </summary>
    public partial class DiscountSettingWithAmount : UserControl
    {
        /// <summary>
        /// Only the Loaded handler reads this flag, so it must be set before the control loads;
        /// later changes do not alter visibility.
        /// </summary>
        public bool isSaveButtonShow { get; set; }
        public bool isSchemeMember { get; set; }

        public DiscountSettingWithAmount()
        {
            InitializeComponent();
            this.DataContext = new DiscountSettingWithAmountViewModel();
            isSaveButtonShow = true;
            isSchemeMember = false;
            this.Loaded += UcActionBar_Loaded;
        }

        public void Validation()
        {
            Product obj = new Product();

            // A rate above 100 shows an alert and stops. Otherwise the amount is RATE_A times the
            // rate divided by 100, so a rate of 10 on 200 gives 20.
            if (obj.DISRATE > 100)
            {
                MessageBox.Show("Rate less than 100", "Alert"); return;
            }
            obj.DISAMOUNT = (obj.RATE_A.ToDecimal() * obj.DISRATE) / 100;

        }

        private void UcActionBar_Loaded(object sender, RoutedEventArgs e)
        {
            MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

            if (isSaveButtonShow)
            {
                SaveButton.Visibility = Visibility.Visible;
            }
            else
            {
                SaveButton.Visibility = Visibility.Collapsed;
            }

            // Exactly one of the two load buttons is visible: the member one when the flag is set,
            // the plain one otherwise.
            if (isSchemeMember)
            {
                LoadButtonForMember.Visibility = Visibility.Visible;
                LoadButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                LoadButtonForMember.Visibility = Visibility.Collapsed;
                LoadButton.Visibility = Visibility.Visible;
            }
        }
    }
}
