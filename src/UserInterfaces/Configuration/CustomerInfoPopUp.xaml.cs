/*
 * Pop-up window whose constructor only loads its XAML layout and assigns no data context.
 */
using System.Windows;
using System.Windows.Controls;
using POS.ViewModel.Configuration;

namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for CustomerInfoPopUp.xaml
    /// </summary>
    public partial class CustomerInfoPopUp : Window
    {
        public CustomerInfoPopUp()
        {
            InitializeComponent();
        }
    }
}
