using System.Windows.Controls;
using POS.ViewModel;

namespace POS.UserInterfaces
{
    /// <summary>Links tax and charge rows to ledger accounts (AccountSettingViewModel).</summary>
    public partial class AccountSetting : UserControl
    {
        public AccountSetting()
        {
            InitializeComponent();
            this.DataContext = new AccountSettingViewModel();
        }
    }
}
