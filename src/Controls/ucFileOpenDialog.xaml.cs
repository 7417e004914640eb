/*
 * The user picks a CSV path, and it is passed to the view model's SaveAllLedgerCommand.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucFileOpenDialog.xaml
    /// </summary>
    public partial class ucFileOpenDialog : UserControl
    {
        public ucFileOpenDialog()
        {
            InitializeComponent();
        }

        private void SaveAllLedger_Click(object sender, RoutedEventArgs e)
        {
            string FileName = "";
            SaveFileDialog SFD = new SaveFileDialog();
            SFD.Filter = "*.csv|*.csv";
            // If the dialog is cancelled, FileName stays empty and the command still executes. A
            // DataContext that is not a ReportSelectionViewModel makes the call throw
            // NullReferenceException.
            if (SFD.ShowDialog() == true)
            {
                FileName = SFD.FileName;
            }
            (this.DataContext as ReportSelectionViewModel).SaveAllLedgerCommand.Execute(FileName);
        }

    }
}
