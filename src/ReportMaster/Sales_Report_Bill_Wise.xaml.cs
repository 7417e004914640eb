/*
 * Code-behind for a WPF window that only runs InitializeComponent to build the layout from its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Sales_Report_Bill_Wise.xaml
    /// </summary>
    public partial class Sales_Report_Bill_Wise : Window
    {
        public Sales_Report_Bill_Wise()
        {
            InitializeComponent();
        }
    }
}
