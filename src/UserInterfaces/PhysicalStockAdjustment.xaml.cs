/*
 * Hosts the physical stock adjustment screen; each new instance gets its own
 * StockAdjustmentViewModel as its DataContext for its bindings.
 */
using POS.ViewModel;
using System.Windows;
using System.Windows.Controls;
using ImsPosLibraryCore.Helper;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for PhysicalStockAdjustment.xaml
    /// </summary>
    public partial class PhysicalStockAdjustment : UserControl
    {
        public PhysicalStockAdjustment()
        {
            InitializeComponent();

            DataContext=new StockAdjustmentViewModel();
        }
    }
}
