/*
 * Code-behind for a report window whose constructor only builds the controls declared in its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for SubLedger_Summary_Report.xaml
    /// </summary>
    public partial class SubLedger_Summary_Report : Window
    {
        public SubLedger_Summary_Report()
        {
            InitializeComponent();
        }
    }
}
