/*
 * User control for gift voucher generation; its behaviour comes from the
 * GiftVoucherGenerationViewModel set as its DataContext on construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Utilities
{
    /// <summary>
    /// Interaction logic for GiftVoucherGeneration.xaml
    /// </summary>
    public partial class GiftVoucherGeneration : UserControl
    {
        public GiftVoucherGeneration()
        {
            InitializeComponent();
            this.DataContext= new ViewModel.Utilities.GiftVoucherGenerationViewModel();
        }
    }
}
