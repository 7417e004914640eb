/*
 * WPF window code-behind whose only work is building the visual tree declared in its XAML markup.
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
    /// Interaction logic for BuyingHistoryOfCustomerReport.xaml
    /// </summary>
    public partial class BuyingHistoryOfCustomerReport : Window
    {
        public BuyingHistoryOfCustomerReport()
        {
            // Until this call runs, the fields for named XAML elements stay null, so any later
            // setup must come after it.
            InitializeComponent();
        }
    }
}
