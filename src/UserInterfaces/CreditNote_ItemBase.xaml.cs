/*
 * Code-behind for a credit note entry screen whose only runtime behavior is moving keyboard focus
 * to the first focusable element once the control loads.
 */
using ImsPosLibraryCore.Models;
using POS.UserInterfaces;
using POS.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NLog;
using ImsPosLibraryCore.Helper;

namespace POS.UserInterfaces
{
    public partial class CreditNote_ItemBase : UserControl
    {
        bool isProductlistLoaded = false;
        public CreditNote_ItemBase()
        {

            InitializeComponent();

            Loaded += CreditNote_ItemBase_Loaded;

            LayoutUpdated += CreditNote_ItemBase_LayoutUpdated;
        }

        private void CreditNote_ItemBase_LayoutUpdated(object sender, EventArgs e)
        {
        }

        #region Events

        void CreditNote_ItemBase_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                object dtxt = this.DataContext;
                // A Next traversal requested on the control itself puts focus on its first
                // focusable descendant, so typing can start without a click.
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            catch (Exception ex)
            {
                // GetBaseException shows the innermost cause, and the caption names this handler
                // so the message can be traced.
                MessageBox.Show(ex.GetBaseException().Message, "IMS POS [CreditNote_ItemBase_Loaded]", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        #endregion
    }
}
