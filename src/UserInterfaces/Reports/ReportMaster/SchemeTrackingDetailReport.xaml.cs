/*
 * The constructor only runs InitializeComponent, so this window's content and behaviour are
 * defined entirely in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using POS.Controls;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for SchemeTrackingDetailReport.xaml
    /// </summary>
    public partial class SchemeTrackingDetailReport : Window
    {
        public SchemeTrackingDetailReport()
        {
            InitializeComponent();
        }
    }
}
