/*
 * Backs a WPF window defined in XAML; construction just calls InitializeComponent, which builds
 * the markup's elements and bindings.
 */
#region Using
using POS.Controls;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Order_Register_Report.xaml
    /// </summary>
    public partial class Order_Register_Report : Window
    {
        public Order_Register_Report()
        {
            InitializeComponent();
        } 
    }
}
