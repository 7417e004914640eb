using System.Windows;
using System.Windows.Controls;
using POS.Classes;
using POS.Resources;
using POS.dailogs;
using POS.Core.Authendication.bal;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Settlement_Stock_Position.xaml
    /// </summary>
    public partial class Settlement_Stock_Position : Window
    {
        public Settlement_Stock_Position()
        {
            InitializeComponent();
        }
    }
}
