using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for OrderVsSales.xaml
    /// </summary>
    public partial class OrderVsSales : Window
    {
        public OrderVsSales()
        {
            InitializeComponent();
        }
    }
}
