/*
 * Code-behind for a proforma invoice screen that adds only Enter-as-Tab navigation. It sets no
 * DataContext and subscribes to no load event itself.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using NLog;
using POS.ViewModel;
using Syncfusion.UI.Xaml.Grid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces
{
    public partial class ProformaInvoice : UserControl
    {
        public ProformaInvoice()
        {
            InitializeComponent();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                var tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                if (Keyboard.FocusedElement is UIElement uiElement)
                    uiElement.MoveFocus(tRequest);
                // Handled is set for every Enter, moved or not, so later ordinary handlers ignore
                // it.
                e.Handled = true;
            }
        }
    }
}
