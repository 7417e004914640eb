using System.Windows.Controls;
using POS.ViewModel;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Sticker layout designer: paper and sticker sizes, printer settings, the barcode and the text
    /// fields, in millimetres; Save writes PRINTLAYOUT.xml, which Barcode Printing prints from.
    /// </summary>
    public partial class LayoutDesign : UserControl
    {
        public LayoutDesign()
        {
            InitializeComponent();
            this.DataContext = new LayoutDesignViewModel();
        }
    }
}
