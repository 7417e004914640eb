/*
 * WPF window code-behind with no state or handlers; everything it shows and binds is declared in
 * the paired XAML.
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
    /// Interaction logic for ReportOnFullValueAndDiscountValueSale.xaml
    /// </summary>
    public partial class ReportOnFullValueAndDiscountValueSale : Window
    {
        public ReportOnFullValueAndDiscountValueSale()
        {
            // This builds the window's controls from markup and must come before any code that
            // uses them.
            InitializeComponent();
        }
    }
}
