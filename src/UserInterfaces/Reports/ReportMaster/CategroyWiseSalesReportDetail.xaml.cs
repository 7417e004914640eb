/*
 * WPF window code-behind with no handlers or state; the constructor simply materialises the
 * XAML-defined controls.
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
    /// Interaction logic for CategroyWiseSalesReportDetail.xaml
    /// </summary>
    public partial class CategroyWiseSalesReportDetail : Window
    {
        public CategroyWiseSalesReportDetail()
        {
            // Named controls from the XAML exist only after this call, so nothing may touch them
            // earlier in the constructor.
            InitializeComponent();
        }






    }
}
