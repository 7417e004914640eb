/*
 * Preview window that shows a DataTable in a grid; the constructor keeps the table and binds it as
 * a DataView once the window has loaded.
 */
using System.Data;
using System.Windows;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for wExcelDataPreview.xaml
    /// </summary>
    public partial class wExcelDataPreview : Window
    {
        private DataTable _dt;

        public wExcelDataPreview(DataTable dt)
        {
            InitializeComponent();

            _dt = dt;

            this.Loaded += WExcelDataPreview_Loaded;
        }

        private void WExcelDataPreview_Loaded(object sender, RoutedEventArgs e)
        {
            dtExcelPreview.ItemsSource = _dt.AsDataView();
        }
    }
}
