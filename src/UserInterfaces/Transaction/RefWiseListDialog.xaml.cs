using System.Windows;

namespace POS.UserInterfaces.Transaction
{
    /// <summary>
    /// Picks a reference voucher and the quantities to take from its lines; the caller
    /// (VoucherWithRefLoadVM) gives it its DataContext and imports the lines when Ok returns true.
    /// </summary>
    public partial class RefWiseListDialog : Window
    {
        public RefWiseListDialog()
        {
            InitializeComponent();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
