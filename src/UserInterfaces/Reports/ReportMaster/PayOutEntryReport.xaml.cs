using System.Windows;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for PayOutEntryReport.xaml
    /// </summary>
    public partial class PayOutEntryReport : Window
    {
        /// <summary>
        /// Only loads the XAML; its DataContext comes from outside this class.
        /// </summary>
        public PayOutEntryReport()
        {
            InitializeComponent();
        }
    }
}
