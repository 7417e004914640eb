/*
 * Opens a window bound to a new VoucherImportViewModel, with a browse button that lets the user
 * pick a file and shows its path in the txtFileName box.
 */
using POS.ViewModel.Utilities;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace POS.UserInterfaces.Utilities
{
    /// <summary>
    /// Interaction logic for VoucherListImport.xaml
    /// </summary>
    public partial class VoucherListImport : Window
    {
        public VoucherListImport()
        {
            InitializeComponent();
            this.DataContext = new VoucherImportViewModel() ;
        }

        /// <summary>
        /// The dialog's filter offers Excel, XML and all-file choices, and new names default to the
        /// .xlsx extension. If the user cancels, ShowDialog does not return true, so the text box
        /// keeps its previous value.
        /// </summary>
        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
            fileDialog.DefaultExt = ".xlsx";
            fileDialog.Filter = "Excel Files(*.xlsx)|*.xlsx|XML Files (*.XML)|*.XML|All Files(*.*)|*.*";
            if (fileDialog.ShowDialog() == true)
            {
                txtFileName.Text = fileDialog.FileName;

            }
        }
    }
}
