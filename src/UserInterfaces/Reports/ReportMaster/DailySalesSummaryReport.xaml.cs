/*
 * WPF window code-behind with no logic; loading the XAML in the constructor is all it does.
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
    /// Interaction logic for DailySalesSummaryReport.xaml
    /// </summary>
    public partial class DailySalesSummaryReport : Window
    {
        public DailySalesSummaryReport()
        {
            // This builds the window's controls from markup, and it must precede any code that
            // touches them.
            InitializeComponent();
        }





    }
}
