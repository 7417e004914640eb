/*
 * Dialog window that binds to a single shared division-selection view model and closes itself on
 * cancel.
 */
using POS.ViewModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for DivisionSelection.xaml
    /// </summary>
    public partial class DivisionSelection : Window
    {
        public DivisionSelection()
        {
            InitializeComponent();
            // Binds to the shared Instance, so every opening of this window sees the same
            // view-model state.
            DataContext = DivisionSelectionViewModel.Instance;
        }

        /// <summary>
        /// Closes the window without any further action.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
