/*
 * Code-behind for a report window whose constructor only builds the controls declared in its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for StockVarianceManualReport.xaml
    /// </summary>
    public partial class StockVarianceManualReport : Window
    {
        public StockVarianceManualReport()
        {
            InitializeComponent();
        }
    }
}
