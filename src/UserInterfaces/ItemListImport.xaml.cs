/*
 * A window for choosing an import file: it takes a new NewImportViewModels as its DataContext,
 * Browse writes the chosen path into txtFileName, and Cancel closes the window.
 */
using Microsoft.Win32;
using POS.ViewModel;
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for ItemListImport.xaml
    /// </summary>
    public partial class ItemListImport : Window
    {
        public ItemListImport()
        {
            InitializeComponent();
            DataContext = new NewImportViewModels();
        }

        private void Browse_Click(object sender, RoutedEventArgs e)
        {

            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.DefaultExt = ".xlsx";
            // Each filter is a description|pattern pair; the first pair, for .xlsx, is selected
            // when the dialog opens.
            openFileDialog1.Filter = "Excel Files(*.xlsx)|*.xlsx|XML Files (*.XML)|*.XML|All Files(*.*)|*.*";

            bool? result = openFileDialog1.ShowDialog();
            // ShowDialog returns a nullable bool, and only true (OK) replaces the path, so
            // cancelling keeps the previous text.
            if (result == true)
            {
                txtFileName.Text = openFileDialog1.FileName;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
