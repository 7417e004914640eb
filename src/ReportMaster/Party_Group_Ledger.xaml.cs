/*
 * Code-behind for a XAML-defined WPF window; the constructor does nothing beyond
 * InitializeComponent, which creates the markup's content.
 */
#region Using
using POS.Controls;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Party_Group_Ledger.xaml
    /// </summary>
    public partial class Party_Group_Ledger : Window
    {
        public Party_Group_Ledger()
        {
            InitializeComponent();
        }
        
    }
}
