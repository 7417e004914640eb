using System.Windows;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for CashDropReport.xaml
    /// </summary>
    public partial class CashDropDetailReport : Window
    {
        /// <summary>
        /// Only loads the XAML; its DataContext comes from outside this class.
        /// </summary>
        public CashDropDetailReport()
        {
            InitializeComponent();
        }
    }
}
