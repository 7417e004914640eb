/*
 * Barcode detail dialog that closes on any button and sets DialogResult to true only when the
 * button's content is the string "Ok".
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for wBarcodeDetail.xaml
    /// </summary>
    public partial class wBarcodeDetail : Window
    {
        public wBarcodeDetail()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Button).Content.Equals("Ok"))
            {
                this.DialogResult = true;
            }

            // Other buttons close without setting DialogResult, so a ShowDialog caller gets false.
            this.Close();
        }
    }
}
