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
    /// Interaction logic for ucLedgerAccount.xaml
    /// </summary>
    public partial class ucLedgerAccount : UserControl
    {
        public ucLedgerAccount()
        {
            InitializeComponent();
        }
    }
}
