using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Stock_Position.xaml
    /// </summary>
    public partial class Stock_Position : Window
    {
        /// <summary>
        /// Loads the XAML; ChkMultiItem is null until this call completes.
        /// </summary>
        public Stock_Position()
        {
            InitializeComponent();
        }
    }
}
