using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using POS.Classes;
using Keys = System.Windows.Input.Key;
using POS.Controls.Spreadsheet;
using POS.Domain.ReportEngine;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for wTranLogReport.xaml
    /// </summary>
    public partial class wTranLogReport : Window
    {
        /// <summary>
        /// The window loads its XAML and does nothing more at construction.
        /// </summary>
        public wTranLogReport()
        {
            // Named elements exist only once this returns.
            InitializeComponent();
        }
    }
}
