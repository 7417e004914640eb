/*
 * Window that previews a bill, binding to its own new BillPreviewReportViewModel with the print
 * button hidden.
 */
using POS.ViewModel.Report;
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Reports
{
    /// <summary>
    /// Interaction logic for BillPreview.xaml
    /// </summary>
    public partial class BillPreview : Window
    {
        public BillPreview()
        {
            InitializeComponent();
            this.DataContext = new BillPreviewReportViewModel();
            // Collapsed rather than Hidden, so the print button takes no layout space.
            btnPrint.Visibility = Visibility.Collapsed;
        }
    }
}
