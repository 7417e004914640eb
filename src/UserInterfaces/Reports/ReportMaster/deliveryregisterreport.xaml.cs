/*
 * Code-behind for a WPF window whose constructor loads the XAML layout; the class itself holds no
 * logic.
 */
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using POS.Controls;
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for deliveryregisterreport.xaml
    /// </summary>
    public partial class DeliveryRegisterReport : Window
    {
        public DeliveryRegisterReport()
        {
            // Fields for named XAML elements are null until this call wires them up.
            InitializeComponent();
        }
    }
}
