/*
 * Code-behind for a WPF window whose only work here is loading the layout declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Sales_Report_Aggregated.xaml
    /// </summary>
    public partial class Sales_Report_Aggregated : Window
    {
        public Sales_Report_Aggregated()
        {
            InitializeComponent();
        }
    }
}
