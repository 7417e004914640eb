/*
 * Window whose constructor only loads its XAML; it sets no DataContext, so bindings depend on one
 * assigned afterwards.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for PendingDeliveryReport.xaml
    /// </summary>
    public partial class PendingDeliveryReport : Window
    {
        public PendingDeliveryReport()
        {
            InitializeComponent();
        }
    }
}
