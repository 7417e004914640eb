/*
 * A window whose constructor only builds its XAML-defined layout. The MessageBox alias resolves
 * that name to the WPF dialog because System.Windows.Forms is also imported.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for DepartmentWiseSalesReport_AutoMobile.xaml
    /// </summary>
    public partial class DepartmentWiseSalesReport_AutoMobile : Window
    {
        public DepartmentWiseSalesReport_AutoMobile()
        {
            InitializeComponent();
        }
    }
}
