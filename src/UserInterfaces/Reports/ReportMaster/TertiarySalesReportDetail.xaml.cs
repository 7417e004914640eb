using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using POS.Classes;
using MessageBox = System.Windows.MessageBox;
using Keys = System.Windows.Input.Key;
using POS.Controls.Spreadsheet;
using POS.Domain.ReportEngine;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for TertiarySalesReportDetail.xaml
    /// </summary>
    public partial class TertiarySalesReportDetail : Window
    {
        /// <summary>
        /// The constructor does no work beyond loading the XAML, so no report state is prepared
        /// here.
        /// </summary>
        public TertiarySalesReportDetail()
        {
            // Loads the markup, and code added above this line cannot touch the controls.
            InitializeComponent();
        }
    }
}
