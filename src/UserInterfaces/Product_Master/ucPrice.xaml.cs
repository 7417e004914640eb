using System.Windows.Controls;

namespace POS.UserInterfaces.Product_Master
{
    /// <summary>
    /// Interaction logic for ucPrice.xaml
    /// </summary>
    public partial class ucPrice : UserControl
    {
        /// <summary>
        /// The price panel is defined in XAML with no code logic.
        /// </summary>
        public ucPrice()
        {
            // Loads the markup, and its elements are null before this.
            InitializeComponent();
        }
    }
}
