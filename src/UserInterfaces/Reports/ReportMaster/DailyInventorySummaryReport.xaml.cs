/*
 * Code-behind for a WPF window whose content, bindings and behaviour all live in the paired XAML
 * file.
 */
using System.Windows;
using System.Windows.Controls;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for DailyInventorySummaryReport.xaml
    /// </summary>
    public partial class DailyInventorySummaryReport : Window
    {
        /// <summary>
        /// The constructor's only job is this call, which parses the markup and wires up its named
        /// elements.
        /// </summary>
        public DailyInventorySummaryReport()
        {
            InitializeComponent();
        }
    }
}
