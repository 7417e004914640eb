using System.Windows;
using System.Windows.Controls;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucBarcodeWise.xaml
    /// </summary>
    public partial class ucBarcodeWise : UserControl
    {
        public ucBarcodeWise()
        {
            // InitializeComponent creates chkShowBarcode; the field is null until this call
            // returns.
            InitializeComponent();
        }
    }
}
