using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Stock_Ledger.xaml
    /// </summary>
    public partial class Stock_Ledger : Window
    {
        /// <summary>
        /// Loads the XAML; bdr and ChkMultiItem are null until this runs.
        /// </summary>
        public Stock_Ledger()
        {
            InitializeComponent();
        }
    }
}
