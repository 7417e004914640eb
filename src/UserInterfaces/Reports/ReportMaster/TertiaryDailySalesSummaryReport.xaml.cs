/*
 * A window that only constructs its XAML-declared layout through InitializeComponent and adds no
 * code-behind logic.
 */
using System.Windows;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for TertiaryDailySalesSummaryReport.xaml
    /// </summary>
    public partial class TertiaryDailySalesSummaryReport : Window
    {
        public TertiaryDailySalesSummaryReport()
        {
            InitializeComponent();
        }
    }
}
