/*
 * Dialog whose Save button runs the DataContext view model's save command and then closes with a
 * true result, while Cancel closes without one.
 */
using Syncfusion.UI.Xaml.Grid;
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Reports
{
    /// <summary>
    /// Interaction logic for ReportFormatWindowMini.xaml
    /// </summary>
    public partial class ReportFormatWindowMini : Window
    {
        public ReportFormatWindowMini()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Expects DataContext to already be an RFViewModel; setting DialogResult afterwards closes
        /// the dialog so ShowDialog returns true.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as RFViewModel).SaveRFCommand.Execute(null);
            this.DialogResult = true;
        }

        private void ButtonCalcel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
