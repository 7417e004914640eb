/*
 * Code-behind for a WPF window; everything beyond loading its XAML layout is left to the markup
 * and its bindings.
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
    /// Interaction logic for GiftVoucherIssueReport.xaml
    /// </summary>
    public partial class GiftVoucherIssueReport : Window
    {
        public GiftVoucherIssueReport()
        {
            InitializeComponent();
        }






    }
}
