/*
 * Opens a window bound to a new vmMemberSchemeMaster. Pressing Escape anywhere in the window
 * closes it.
 */
using POS.ViewModel.Utilities;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;

namespace POS.UserInterfaces.Utilities
{
    /// <summary>
    /// Interaction logic for MemberSchemeMaster.xaml
    /// </summary>
    public partial class MemberSchemeMaster  : Window
    {
        public MemberSchemeMaster()
        {
            InitializeComponent();
            this.DataContext = new vmMemberSchemeMaster();
        }

        /// <summary>
        /// As a preview event, this reaches the window before the focused child control, so Escape
        /// closes the window even while typing in a field. All other keys pass on, and the event is
        /// not marked handled.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                this.Close();
            }
        }
    }
}
