/*
 * Code-behind for a sales invoice screen built around keyboard shortcuts. Holding Ctrl temporarily
 * makes five secondary fields reachable by Tab, releasing Ctrl takes them out again, and Ctrl+G
 * jumps to the item grid. On load, focus moves into the control.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using NLog;
using POS.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces
{

    public partial class SalesInvoice : UserControl
    {
        public SalesInvoice()
        {
            InitializeComponent();
            Loaded += SalesInvoice_Loaded;
        }

        private void SalesInvoice_Loaded(object sender, RoutedEventArgs e)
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
            // The press of either Ctrl key itself adds the fields to the tab order. The key-up
            // handler below removes them.
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                SetTabStop(true);
            }
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // For Ctrl+G, e.Key is G while Keyboard.IsKeyDown still reports Ctrl held. The
                // event is not marked handled.
                if (e.Key == Key.G)
                {
                    // Focus moves only if the lookup returns a DataGrid. Otherwise Ctrl+G does
                    // nothing here.
                    if (CommonFunctions.FindChild<DataGrid>(this, "dataGrid") is DataGrid dataGrid)
                        dataGrid.Focus();
                }
            }
        }

       

        private void UserControl_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // A preview key-up tunnels before child elements see it, so releasing Ctrl resets tab
            // stops even if a focused child consumes the key.
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                SetTabStop(false);
            }
        }

        private void SetTabStop(bool tabStop)
        {
            // All five fields receive the same flag, so they enter and leave the Tab order
            // together.
            chkDelWise.IsTabStop = tabStop;
            chkSOWise.IsTabStop = tabStop;
            txtChequeNo.IsTabStop = tabStop;
            txtRemarks.IsTabStop = tabStop;
            txtChequeDate.IsTabStop = tabStop;
        }
    }
}
