/*
 * Model dialog that any button closes; the result is true only when the clicked button's text
 * equals "Ok".
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for wModel.xaml
    /// </summary>
    public partial class wModel : Window
    {
        public wModel()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The comparison is case-sensitive, so "OK" yields false, and the window must have
            // been shown with ShowDialog.
            this.DialogResult = (sender as Button).Content.ToString().Equals("Ok");
            this.Close();
        }
    }
}
