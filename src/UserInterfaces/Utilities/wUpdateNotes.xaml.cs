/*
 * Runs a dialog with a confirm button and a close button. The confirm button sets DialogResult to
 * true, so ShowDialog returns true to the caller. No data context is set here.
 */
using System.Windows;
using POS.UserInterfaces.Transaction;
using Microsoft.Win32;
using POS.ViewModel;
using POS.ViewModel.Transaction;
using System.Windows.Controls;
using POS.ViewModel.Utilities;

namespace POS.UserInterfaces.Utilities
{
    /// <summary>
    /// Interaction logic for wUpdateNotes.xaml
    /// </summary>
    public partial class wUpdateNotes : Window

    {
     
        public wUpdateNotes()
        {
            InitializeComponent();
            
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog. WPF throws if the
            // window was opened with Show instead.
            DialogResult = true;
            Close();
        }

        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so a ShowDialog caller receives false.
            this.Close();
        }

  
    }
}
