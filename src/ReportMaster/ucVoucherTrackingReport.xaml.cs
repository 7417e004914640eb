/*
 * Window code-behind whose constructor only builds the XAML-declared layout; no data context or
 * event handlers are assigned in this code.
 */
using ImsPosLibrary;
using POS.Controls;
using POS.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for ucVoucherTrackingReport.xaml
    /// </summary>
    public partial class ucVoucherTrackingReport : Window
    {
        public ucVoucherTrackingReport()
        {
            this.InitializeComponent();
        }
    }
}
