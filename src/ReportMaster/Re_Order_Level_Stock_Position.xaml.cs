/*
 * Code-behind for a WPF window whose only work here is building the element tree declared in its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Re_Order_Level_Stock_Position.xaml
    /// </summary>
    public partial class Re_Order_Level_Stock_Position : Window
    {
        public Re_Order_Level_Stock_Position()
        {
            InitializeComponent();
        }
    }
}
