using System.Windows;

namespace POS.UserInterfaces.Transaction
{
    /// <summary>
    /// The walk-in customer form of the sales and credit-note screens; whoever opens it gives it a
    /// PartyDetailsViewModel, which saves the customer and closes it.
    /// </summary>
    public partial class wPartyDetails : Window
    {
        public wPartyDetails()
        {
            InitializeComponent();
        }
    }
}
