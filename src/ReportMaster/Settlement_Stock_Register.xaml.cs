/*
 * Code-behind for a WPF window that does nothing beyond building the element tree from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Settlement_Stock_Register.xaml
    /// </summary>
    public partial class Settlement_Stock_Register : Window
    {
        public Settlement_Stock_Register()
        {
            InitializeComponent();
        }
    }
}
