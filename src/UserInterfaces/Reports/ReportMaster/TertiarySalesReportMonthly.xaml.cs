/*
 * Plain window code-behind: construction builds the layout declared in XAML, and nothing else
 * happens here.
 */
using System.Windows;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for TertiarySalesReportMonthly.xaml
    /// </summary>
    public partial class TertiarySalesReportMonthly : Window
    {
        public TertiarySalesReportMonthly()
        {
            InitializeComponent();
        }
    }
}
