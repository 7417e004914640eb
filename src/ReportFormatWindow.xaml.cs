/*
 * Code-behind for the report format window; it only loads the window's XAML-defined layout.
 */
using Syncfusion.UI.Xaml.Grid;
using System.Windows;
using System.Windows.Controls;

namespace POS
{
    /// <summary>
    /// Interaction logic for ReportFormatWindow.xaml
    /// </summary>
    public partial class ReportFormatWindow : Window
    {
        public ReportFormatWindow()
        {
            InitializeComponent();
        }
    }


}
