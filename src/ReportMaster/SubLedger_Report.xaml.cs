using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for SubLedger_Report.xaml
    /// </summary>
    public partial class SubLedger_Report : Window
    {
        /// <summary>
        /// Loads the XAML for this window; it must run before the window is shown.
        /// </summary>
        public SubLedger_Report()
        {
            InitializeComponent();
        }
    }
}
