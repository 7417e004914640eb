/*
 * Code-behind for a WPF window laid out in XAML; the constructor's only work is
 * InitializeComponent, which instantiates the markup's elements and their bindings.
 */
#region Using
using POS.Controls;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Periodic_Party_Ledger_Summary_Report.xaml
    /// </summary>
    public partial class Periodic_Party_Ledger_Summary_Report : Window
    {
        public Periodic_Party_Ledger_Summary_Report()
        {
            InitializeComponent();
        }      
    }
}
