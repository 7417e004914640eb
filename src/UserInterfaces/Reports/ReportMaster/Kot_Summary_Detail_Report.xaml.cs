/*
 * Code-behind for a WPF window whose constructor only builds the controls declared in its XAML.
 */
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using POS.Controls;
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    public partial class Kot_Summary_Detail_Report : Window
    {

        public Kot_Summary_Detail_Report()
        {
            // Any future setup that uses named controls has to follow this call.
            InitializeComponent();
        }





    }


}
