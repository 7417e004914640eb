/*
 * Code-behind for a WPF window whose content comes from its XAML; the constructor only loads that
 * markup through InitializeComponent.
 */
#region Using
using POS.Controls;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Order_Forcast_Report.xaml
    /// </summary>
    public partial class Order_Forcast_Report : Window
    {
        public Order_Forcast_Report()
        {
            InitializeComponent();
        }      
    }
}
