using System.Windows.Controls;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for Tab_PurchaseDetail.xaml
    /// </summary>
    public partial class Tab_PurchaseDetail : UserControl
    {
        public Tab_PurchaseDetail()
        {
            // Only loads the XAML markup; this control sets no data context.
            InitializeComponent();
        }
    }
}
