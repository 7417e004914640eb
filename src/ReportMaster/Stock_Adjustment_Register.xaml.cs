/*
 * Code-behind for a report window whose constructor only builds the controls declared in its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Stock_Adjustment_Register.xaml
    /// </summary>
    public partial class Stock_Adjustment_Register : Window
    {
        public Stock_Adjustment_Register()
        {
            InitializeComponent();
        }
    }
}
