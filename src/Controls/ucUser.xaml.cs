using ImsPosLibrary;
using System.Windows;
using System.Windows.Controls;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucUser.xaml
    /// </summary>
    public partial class ucUser : UserControl
    {
        /// <summary>
        /// Only loads the XAML GroupBox gbox; no selection logic lives in this class.
        /// </summary>
        public ucUser()
        {
            InitializeComponent();
        }
    }
}
