using System.Windows;
using System.Windows.Controls;
using POS.Classes;
using POS.Resources;
using POS.dailogs;
using POS.Core.Authendication.bal;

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
