/*
 * Window whose XAML binds to a CostCenterViewModel created anew for each instance; the close
 * button's click handler just closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using POS.ViewModel;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for CostCenterSetting.xaml
    /// </summary>
    public partial class CostCenterSetting : Window
    {
        public CostCenterSetting()
        {
            InitializeComponent();
            this.DataContext = new CostCenterViewModel();
        }

      

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
