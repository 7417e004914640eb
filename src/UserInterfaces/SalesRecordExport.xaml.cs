/*
 * A window that picks a folder for exporting sales records: it binds to a new
 * SalesRecordExportViewModel, Browse puts the chosen folder into txtFileLocation, and the button
 * closes the window.
 */
using POS.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for SalesRecordExport.xaml
    /// </summary>
    public partial class SalesRecordExport : Window
    {
        public SalesRecordExport()
        {
            InitializeComponent();
            DataContext = new SalesRecordExportViewModel();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {

            Close();

        }
        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            // The Windows Forms folder dialog is used, which is why MessageBox is aliased to the
            // WPF version.
            FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
            // Only an OK result copies SelectedPath, so a cancelled dialog leaves the previous
            // location unchanged.
            if (folderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txtFileLocation.Text = folderBrowserDialog1.SelectedPath;
            }
        }
    }
}
