using System.Windows.Controls;
using POS.ViewModel.Utilities;

namespace POS.UserInterfaces.Utilities
{
    /// <summary>Redeems or adds a member's loyalty points, as the menu entry's name picks.</summary>
    public partial class LoyaltyPointDeduction : UserControl
    {
        public LoyaltyPointDeduction()
        {
            InitializeComponent();
            this.DataContext = new vmLoyaltyPointDeduction();
        }
    }
}
