/*
 * Salesman setup screen bound to a SalesmanSetupViewModel, with handlers that open combo
 * drop-downs while typing and load a salesman when a grid row is chosen.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ImsPosLibraryCore.Models;
using POS.ViewModel;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for SalesmanSetup.xaml
    /// </summary>
    public partial class SalesmanSetup : UserControl
    {
        public SalesmanSetup()
        {
            InitializeComponent();
            DataContext = new SalesmanSetupViewModel();
        }

        private void ComboBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Every key except Return opens the drop-down; Return leaves it as it is.
            if (e.Key != Key.Return)
            {
                (sender as ComboBox).IsDropDownOpen = true;
            }
        }

        /// <summary>Choosing a salesman in the list loads it for Edit or Delete.</summary>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection is skipped, and the command runs with no parameter.
            if ((sender as DataGrid).SelectedItem != null)
                (DataContext as SalesmanSetupViewModel).LoadDataCommand.Execute(null);
        }
    }
}
