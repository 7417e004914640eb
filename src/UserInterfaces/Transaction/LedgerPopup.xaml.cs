/*
 * Code-behind for a user control that only loads its markup; no data context is assigned here, so
 * its bindings depend on where it is placed.
 */
using POS.ViewModel;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace POS.UserInterfaces.Transaction
{
    /// <summary>
    /// Interaction logic for LedgerPopup.xaml
    /// </summary>
    public partial class LedgerPopup : UserControl
    {

        public LedgerPopup()
        {
            InitializeComponent();
          
        }

    }
}
