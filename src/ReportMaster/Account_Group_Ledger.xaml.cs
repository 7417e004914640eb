/*
 * Code-behind for a WPF window that only builds its XAML-defined layout.
 */
using System.Windows;

namespace POS.ReportMaster
{
    public partial class Account_Group_Ledger : Window
    {
        public Account_Group_Ledger()
        {
            InitializeComponent();
        }
    }
}
