/*
 * Control that only creates a ReceipeSettingViewModel and makes it the data context for its XAML
 * bindings.
 */
using System.Windows;
using System.Windows.Controls;
using POS.ViewModel;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for ReceipeSetting.xaml
    /// </summary>
    public partial class ReceipeSetting : UserControl
    {
        public ReceipeSetting()
        {
            InitializeComponent();
            this.DataContext = new ReceipeSettingViewModel();
        }
    }
}
