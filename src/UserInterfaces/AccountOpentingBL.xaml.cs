using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for AccountOpentingBL.xaml
    /// </summary>
    public partial class AccountOpentingBL : UserControl
    {
        /// <summary>
        /// User control built from XAML only; the DataContext is inherited from whatever hosts it.
        /// </summary>
        public AccountOpentingBL()
        {
            InitializeComponent();
        }
    }
}
