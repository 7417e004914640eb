/*
 * Code-behind for a WPF window that, once loaded, copies the global division value into its report
 * view model's DIVISION property.
 */
using System.Windows;
using System.Windows.Controls;
using ImsPosLibraryCore.Helper;
using Dapper;


namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Requisition_Stock_Analysis_Report.xaml
    /// </summary>
    public partial class Requisition_Stock_Analysis_Report : Window
    {
        public Requisition_Stock_Analysis_Report()
        {
            InitializeComponent();
        }

        private void UserWise_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The data context must already be a ReportSelectionViewModel when Loaded fires, because
        /// the result of the as-cast is used directly.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ReportSelectionViewModel).DIVISION = GlobalClass.DIVISION;
        }
    }
}
