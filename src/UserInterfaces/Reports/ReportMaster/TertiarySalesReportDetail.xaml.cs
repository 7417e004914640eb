/*
 * A window whose constructor only loads the XAML layout. The aliases point MessageBox and Keys at
 * WPF types, which avoids ambiguity with the imported Windows Forms namespace.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;
using Keys = System.Windows.Input.Key;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for TertiarySalesReportDetail.xaml
    /// </summary>
    public partial class TertiarySalesReportDetail : Window
    {
        public TertiarySalesReportDetail()
        {
            InitializeComponent();
        }
    }
}
