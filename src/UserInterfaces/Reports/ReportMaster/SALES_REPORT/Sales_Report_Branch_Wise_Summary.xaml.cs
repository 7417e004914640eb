/*
 * A window that only loads its XAML layout in the constructor. Aliases map MessageBox and Keys to
 * WPF types so they do not clash with the imported System.Windows.Forms names.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;
using Keys = System.Windows.Input.Key;
using POS.ViewModel;

namespace POS.UserInterfaces.Reports.ReportMaster.SALES_REPORT
{
    /// <summary>
    /// Interaction logic for Sales_Report_Branch_Wise_Summary.xaml
    /// </summary>
    public partial class Sales_Report_Branch_Wise_Summary : Window
    {
        public Sales_Report_Branch_Wise_Summary()
        {
            InitializeComponent();

        }
    }
}
