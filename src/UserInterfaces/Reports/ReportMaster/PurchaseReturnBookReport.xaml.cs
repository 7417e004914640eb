/*
 * Code-behind for a WPF window that only loads its XAML-defined content and adds no behaviour of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for PurchaseReturnBookReport.xaml
    /// </summary>
    public partial class PurchaseReturnBookReport : Window
    {
        public PurchaseReturnBookReport()
        {
            // Named controls from the markup exist only after this call returns.
            InitializeComponent();
        }

       

      

    }
}
