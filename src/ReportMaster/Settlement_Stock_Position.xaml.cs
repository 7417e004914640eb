/*
 * Code-behind for a WPF window whose only work here is loading the layout declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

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
