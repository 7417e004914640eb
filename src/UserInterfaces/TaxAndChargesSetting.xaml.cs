/*
 * Code-behind for the tax and charges settings control; all its behaviour comes from the
 * TaxAndChargesSettingViewModel it creates as its DataContext.
 */
using POS.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for TaxandChargesSetting.xaml
    /// </summary>
    public partial class TaxAndChargesSetting : UserControl
    {
        public TaxAndChargesSetting()
        {
            InitializeComponent();
            this.DataContext = new TaxAndChargesSettingViewModel();
        }
    }
}
