/*
 * WPF window code-behind with no handlers or fields; constructing it just loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for PurchaseBookReport.xaml
    /// </summary>
    public partial class PurchaseBookReport : Window
    {
        public PurchaseBookReport()
        {
            // This creates the window's visual tree from markup and hooks up its named elements.
            InitializeComponent();
        }

       

      

    }
}
