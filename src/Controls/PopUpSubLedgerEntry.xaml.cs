/*
 * A dialog whose OK and Cancel buttons only set DialogResult, which closes the window when it is
 * shown with ShowDialog and tells the caller which button was chosen.
 */
using System.Windows;
using ExtendedComboBox;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for PopUpSubLedgerEntry.xaml
    /// </summary>
    public partial class PopUpSubLedgerEntry : Window
    {
        public PopUpSubLedgerEntry()
        {
            InitializeComponent();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
