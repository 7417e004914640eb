/*
 * Code-behind for a WPF window; construction loads the XAML layout and the class adds nothing
 * beyond that step.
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
    /// Interaction logic for CategroryWiseSalesReport.xaml
    /// </summary>
    public partial class CategroryWiseSalesReport : Window
    {
        public CategroryWiseSalesReport()
        {
            InitializeComponent();
        }
    }
}
