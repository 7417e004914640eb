using System.Windows.Controls;

namespace POS.UserInterfaces.Product_Master
{
    /// <summary>
    /// Interaction logic for ucAlternateUnit.xaml
    /// </summary>
    public partial class ucAlternateUnit : UserControl
    {
        /// <summary>
        /// The alternate-unit panel comes wholly from its XAML.
        /// </summary>
        public ucAlternateUnit()
        {
            // Loads the markup, and its elements are null before this.
            InitializeComponent();
        }

    }
}
