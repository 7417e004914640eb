/*
 * Code-behind for an invoice upload screen with only keyboard behavior: initial focus on load, and
 * Enter acting as Tab between fields.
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
    public partial class InvoiceUpload : UserControl
    {
        public InvoiceUpload()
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
                // The pattern match skips the move when the focused element is not a UIElement,
                // but the Enter key is still consumed below.
                if (Keyboard.FocusedElement is UIElement uiElement)
                    uiElement.MoveFocus(tRequest);
                // Setting Handled stops ordinary handlers later on the route from also reacting to
                // Enter.
                e.Handled = true;
            }
        }
    }
}
