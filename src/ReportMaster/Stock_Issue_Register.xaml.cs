/*
 * Code-behind for a report window; its constructor only builds the controls declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Stock_Issue_Register.xaml
    /// </summary>
    public partial class Stock_Issue_Register : Window
    {
        public Stock_Issue_Register()
        {
            InitializeComponent();
        }
    }
}
