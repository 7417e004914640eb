/*
 * A window that only loads its XAML layout. The Keys alias makes that name mean WPF's Key rather
 * than the Windows Forms enum.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Keys = System.Windows.Input.Key;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for wTranLogReport.xaml
    /// </summary>
    public partial class wTranLogReport : Window
    {
        public wTranLogReport()
        {
            InitializeComponent();
        }
    }
}
