/*
 * Code-behind for a WPF window whose only work here is building the element tree declared in its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Sales_Report_PartyWise.xaml
    /// </summary>
    public partial class Sales_Report_PartyWise : Window
    {
        public Sales_Report_PartyWise()
        {
            InitializeComponent();
        }
    }
}
