/*
 * Code-behind for a data migration screen that only handles keyboard flow. Focus moves inside the
 * control once it loads, and Enter advances focus the way Tab does.
 */
using ImsPosLibraryCore.Models;
using NLog;
using POS.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces
{
    public partial class DataMigration : UserControl
    {
        public DataMigration()
        {
            InitializeComponent();
            Loaded += InvoiceUpload_Loaded;
        }

        private void InvoiceUpload_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                var tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                if (Keyboard.FocusedElement is UIElement uiElement)
                    uiElement.MoveFocus(tRequest);
                // Enter is marked handled even when the focused element is not a UIElement, so
                // ordinary handlers further along the route never receive it.
                e.Handled = true;
            }
        }
    }
}
