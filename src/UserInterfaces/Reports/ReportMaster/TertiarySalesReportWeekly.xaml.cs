/*
 * A window that initializes its XAML-defined components in the constructor and has no further
 * code-behind behaviour.
 */
using System.Windows;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for TertiarySalesReportWeekly.xaml
    /// </summary>
    public partial class TertiarySalesReportWeekly : Window
    {
        public TertiarySalesReportWeekly()
        {
            InitializeComponent();
        }
    }
}
