using System.Windows.Controls;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for OpeningStockBL.xaml
    /// </summary>
    public partial class OpeningStockBL : UserControl
    {
        public OpeningStockBL()
        {
            InitializeComponent();
        }
    }
}
