/*
 * Code-behind for a WPF window that does nothing beyond loading the layout from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Sales_Summary_Report.xaml
    /// </summary>
    public partial class Sales_Summary_Report : Window
    {
        public Sales_Summary_Report()
        {
            InitializeComponent();
        }
    }
}
