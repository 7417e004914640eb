/*
 * Code-behind for a debit-note item entry control. When the control loads, it moves keyboard focus
 * forward and, if its DataContext is a transaction main model, applies the saved column visibility
 * for that model's voucher type to the item grid. Any error during loading is shown in a message
 * box instead of being propagated.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore;
using ImsPosLibraryCore.Models;
using POS.Library;
using POS.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace POS.UserInterfaces
{
    public partial class DebitNote_ItemBase : UserControl
    {
        private bool isProductlistLoaded = false;

        public DebitNote_ItemBase()
        {
            InitializeComponent();

            this.Loaded += DebitNote_ItemBase_Loaded;
            this.LayoutUpdated +=DebitNote_ItemBase_LayoutUpdated;
        }

        private void DebitNote_ItemBase_LayoutUpdated(object sender, EventArgs e)
        {
           
        }

        private void DebitNote_ItemBase_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var trnmain = this.DataContext as ITrnmainBaseModel;
                this.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
                // The constructor never sets the DataContext, so it comes from the host; the null
                // check skips the column settings when it is not an ITrnmainBaseModel, and the
                // cast then expects a TTrnMain inside.
                if(trnmain!=null)
                    DataGridColumnSettings.loadDatagridColumnVisibility(((TTrnMain)trnmain.TrnMainBaseModelObj).VoucherType.ToString(), dataGrid);
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.GetBaseException().Message, "IMS POS [DebitNote_ItemBase_Loaded]", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

    }
}
