using System.Windows.Controls;
using POS.ViewModel;

namespace POS.UserInterfaces
{
    /// <summary>Screen for printing item labels from vouchers, scanned barcodes or supplier listings.</summary>
    public partial class BarcodePrinting : UserControl
    {
        public BarcodePrinting()
        {
            InitializeComponent();
            this.DataContext = new BarcodePrintingViewModel();
        }
    }
}
