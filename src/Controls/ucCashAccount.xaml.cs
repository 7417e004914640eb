using System.Windows;
using System.Windows.Controls;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucCashAccount.xaml
    /// </summary>
    public partial class ucCashAccount : UserControl
    {
        public ucCashAccount()
        {
            // InitializeComponent creates checkBox1; the field is null until this call returns.
            InitializeComponent();

        }
    }
}
