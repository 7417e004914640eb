/*
 * Code-behind for a WPF window that only builds its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    public partial class ItemPurchaseRateHistory : Window
    {
        public ItemPurchaseRateHistory()
        {
            InitializeComponent();
           
        }
    }
}
