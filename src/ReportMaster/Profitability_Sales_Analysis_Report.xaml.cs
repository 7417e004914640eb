/*
 * Code-behind for a WPF window declared in XAML; construction performs just InitializeComponent,
 * which creates the window's elements and bindings from that markup.
 */
#region Using
using POS.Controls;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Profitability_Sales_Analysis_Report.xaml
    /// </summary>
    public partial class Profitability_Sales_Analysis_Report : Window
    {
        public Profitability_Sales_Analysis_Report()
        {
            InitializeComponent();
        }      
    }
}
