/*
 * Hosts a user control whose bindings resolve against a new TransitStockReconcileViewModel, which
 * is created once per instance when the control is constructed.
 */
using POS.ViewModel.Utilities;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace POS.UserInterfaces.Utilities
{
    /// <summary>
    /// Interaction logic for ucTransitStockReconcile.xaml
    /// </summary>
    public partial class ucTransitStockReconcile : UserControl
    {
        public ucTransitStockReconcile()
        {
            InitializeComponent();
            this.DataContext = new TransitStockReconcileViewModel();
        }
    }
}
