using System.Windows.Controls;

namespace POS.UserInterfaces.Product_Master
{
    /// <summary>
    /// Interaction logic for ucBarCode.xaml
    /// </summary>
    public partial class ucBarCode : UserControl
    {
        /// <summary>
        /// The barcode panel comes wholly from its XAML.
        /// </summary>
        public ucBarCode()
        {
            // Loads the markup, and its elements are null before this.
            InitializeComponent();
        }
    }
}
