/*
 * Hosts the contract pricing screen and gives it a new ContractPriceMasterViewModel as its
 * DataContext, which its XAML bindings then read.
 */
using POS.ViewModel.Utilities;
using System.Windows.Controls;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for ContractPricingMaster.xaml
    /// </summary>
    public partial class ContractPricingMaster : UserControl
    {
        public ContractPricingMaster()
        {
            InitializeComponent();

            DataContext = new ContractPriceMasterViewModel();
        }
    }
}
