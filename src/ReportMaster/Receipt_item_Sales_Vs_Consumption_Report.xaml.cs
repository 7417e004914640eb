/*
 * Code-behind for a WPF window described by its XAML; the constructor's single step is
 * InitializeComponent, which builds the markup's elements and bindings.
 */
#region Using
using POS.Controls;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Receipt_item_Sales_Vs_Consumption_Report.xaml
    /// </summary>
    public partial class Receipt_item_Sales_Vs_Consumption_Report : Window
    {
        public Receipt_item_Sales_Vs_Consumption_Report()
        {
            InitializeComponent();
        }       
    }
}
