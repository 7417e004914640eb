/*
 * Code-behind for a WPF window whose layout is in XAML; the constructor does nothing except
 * InitializeComponent, loading that markup.
 */
#region Using
using POS.Controls;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Periodic_Sales_Analysis_Report.xaml
    /// </summary>
    public partial class Periodic_Sales_Analysis_Report : Window
    {
        public Periodic_Sales_Analysis_Report()
        {
            InitializeComponent();
        }       
    }
}
