/*
 * Code-behind for a WPF window that does nothing beyond building the element tree from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Sales_Pay_Analysis_Report.xaml
    /// </summary>
    public partial class Sales_Pay_Analysis_Report : Window
    {
        public Sales_Pay_Analysis_Report()
        {
            InitializeComponent();
        }
    }
}
