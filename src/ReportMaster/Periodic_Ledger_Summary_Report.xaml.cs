/*
 * Backs a WPF window described by its XAML file; construction consists solely of
 * InitializeComponent, which builds the declared elements and bindings.
 */
#region Using
using POS.Controls;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Periodic_Ledger_Summary_Report.xaml
    /// </summary>
    public partial class Periodic_Ledger_Summary_Report : Window
    {
        public Periodic_Ledger_Summary_Report()
        {
            InitializeComponent();
        }
        
    }
}
