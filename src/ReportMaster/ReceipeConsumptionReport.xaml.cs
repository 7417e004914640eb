/*
 * Code-behind for a WPF window that only builds its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    public partial class ReceipeConsumptionReport : Window
    {
        public ReceipeConsumptionReport()
        {
            InitializeComponent();
        }
    }
}
