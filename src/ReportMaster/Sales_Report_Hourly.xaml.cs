/*
 * Code-behind for a WPF window that adds nothing beyond loading the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Sales_Report_Hourly.xaml
    /// </summary>
    public partial class Sales_Report_Hourly : Window
    {
        public Sales_Report_Hourly()
        {
            InitializeComponent();
        }
    }
}
