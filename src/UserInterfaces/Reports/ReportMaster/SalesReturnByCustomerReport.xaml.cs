/*
 * Loads its XAML-defined window in the constructor and does nothing more. The MessageBox and Keys
 * aliases bind those names to WPF types rather than Windows Forms types.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;
using Keys = System.Windows.Input.Key;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for SalesReturnByCustomerReport.xaml
    /// </summary>
    public partial class SalesReturnByCustomerReport : Window
    {
        public SalesReturnByCustomerReport()
        {
            InitializeComponent();
        }
    }
}
