using ImsPosLibrary;
using System.Windows;
using System.Windows.Controls;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucDivision.xaml
    /// </summary>
    public partial class ucDivision : UserControl
    {
        /// <summary>
        /// Only loads the XAML GroupBox gbox; this class adds no properties or handlers.
        /// </summary>
        public ucDivision()
        {
            InitializeComponent();
        }
    }
}
