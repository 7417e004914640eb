/*
 * User control whose code-behind only loads its XAML layout; it sets no DataContext of its own.
 */
using System.Windows.Controls;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for tab_ImportPurchaseInvoce.xaml
    /// </summary>
    public partial class Tab_ImportPurchaseInvoce : UserControl
    {
        public Tab_ImportPurchaseInvoce()
        {
            InitializeComponent();
        }
    }
}
