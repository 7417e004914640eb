/*
 * WPF window code-behind that holds no logic; its content and bindings come from the paired XAML.
 */
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for Kot_Prebill_Sales_Report.xaml
    /// </summary>
    public partial class Kot_Prebill_Sales_Report : Window
    {
        public Kot_Prebill_Sales_Report()
        {
            // This parses the markup and connects its named controls to fields of this partial
            // class.
            InitializeComponent();
        }
    }


}
