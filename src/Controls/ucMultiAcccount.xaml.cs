/*
 * Loads this control's markup through InitializeComponent and adds no properties or behaviour in
 * code.
 */
using System.Windows;
using System.Windows.Controls;
using ImsPosLibrary;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucMultiAcccount.xaml
    /// </summary>
    public partial class ucMultiAcccount : UserControl
    {
        public ucMultiAcccount()
        {
            InitializeComponent();
        }
    }
}
