/*
 * Code-behind for a window that only loads its markup; no data context or event handling is set up
 * in this code.
 */
using POS.ViewModel;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace POS.UserInterfaces.Transaction
{
    /// <summary>
    /// Interaction logic for ShippingAndLogisticWindow.xaml
    /// </summary>
    public partial class ShippingAndLogisticWindow : Window
    {
        public ShippingAndLogisticWindow()
        {
            InitializeComponent();
        }
    }
}
