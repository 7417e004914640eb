/*
 * Window for batch creation whose bindings go to a BatchCreationViewModel created in the
 * constructor. The code-behind itself only closes the window, through the base Close call.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces.Utilities
{
    /// <summary>
    /// Interaction logic for BatchCreation.xaml
    /// </summary>
    public partial class BatchCreation : Window
    {
        public BatchCreation()
        {
            InitializeComponent();
            this.DataContext = new ViewModel.Utilities.BatchCreationViewModel();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
        }

        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
        }
    }
}
