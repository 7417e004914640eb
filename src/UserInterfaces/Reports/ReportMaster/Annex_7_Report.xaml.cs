/*
 * Code-behind for a WPF window that holds no logic of its own; everything it shows and binds is
 * declared in the paired XAML.
 */
using System.Windows;
using System.Windows.Controls;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using Syncfusion.XlsIO;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for Annex_7_Report.xaml
    /// </summary>
    public partial class ANNEX_7_Report : Window
    {





        public ANNEX_7_Report()
        {
            InitializeComponent();
        }
    }
}
