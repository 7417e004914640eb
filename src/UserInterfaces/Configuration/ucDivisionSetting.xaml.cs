/*
 * Code-behind for a user control that loads its markup and binds to a new
 * ucDivisionSettingViewModel, which carries all of its behaviour.
 */
using POS.UserInterfaces;
using POS.ViewModel.Configuration;
using System.Windows.Controls;
namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for ucDivisionSetting.xaml
    /// </summary>
    public partial class ucDivisionSetting : UserControl
    {

        public ucDivisionSetting()
        {
            InitializeComponent();
            DataContext = new ucDivisionSettingViewModel();
        }
    }
}
