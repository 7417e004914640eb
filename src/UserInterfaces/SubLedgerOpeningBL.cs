using System.Windows.Controls;
using POS.ViewModel;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for SubLedgerOpeningBL
    /// </summary>
    public partial class SubLedgerOpeningBL : UserControl
    {
        /// <summary>
        /// No DataContext is set here, so bindings depend on whatever the host assigns.
        /// </summary>
        public SubLedgerOpeningBL()
        {
            InitializeComponent();
        }
    }
}
