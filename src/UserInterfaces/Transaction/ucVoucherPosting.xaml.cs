/*
 * User control for voucher posting that loads its XAML and binds to its own new view model.
 */
using Microsoft.Win32;
using POS.ViewModel;
using POS.ViewModel.Transaction;
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Transaction
{
    /// <summary>
    /// Interaction logic for ucVoucherPosting.xaml
    /// </summary>
    public partial class ucVoucherPosting : UserControl
    {
        public ucVoucherPosting()
        {
            InitializeComponent();
            // Each instance gets a separate VoucherPostingViewModel, so two open copies share no
            // state through it.
            this.DataContext = new VoucherPostingViewModel();
        }
    }
}
