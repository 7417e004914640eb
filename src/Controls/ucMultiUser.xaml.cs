using ImsPosLibrary;
using System.Windows;
using System.Windows.Controls;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucMultiUser.xaml
    /// </summary>
    public partial class ucMultiUser : UserControl
    {
        /// <summary>
        /// The GroupBox named gbox is declared in the XAML; this class adds no behaviour beyond
        /// loading it.
        /// </summary>
        public ucMultiUser()
        {
            InitializeComponent();
        }
    }
}
