using System.Windows.Controls;
using POS.ViewModel.Configuration;

namespace POS.UserInterfaces.Configuration
{
    /// <summary>Edits the Setting table's values defined in GlobalSetting.txt (SettingMasterViewModel).</summary>
    public partial class SettingMaster : UserControl
    {
        public SettingMaster()
        {
            InitializeComponent();
            this.DataContext = new SettingMasterViewModel();
        }
    }
}
