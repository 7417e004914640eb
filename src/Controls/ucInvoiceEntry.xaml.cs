/*
 * An invoice-entry grid control. When it loads, it reads its DataContext as an ITrnmainBaseModel
 * and applies the column visibility stored for that transaction's voucher type. ShowBasicTotal
 * switches between the basic and full total panels.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucInvoiceEntry.xaml
    /// </summary>
    public partial class ucInvoiceEntry : UserControl
    {
        ITrnmainBaseModel obj;
        public ucInvoiceEntry()
        {
            InitializeComponent();
            Loaded += UcInvoiceEntry_Loaded;
        }

        public bool ShowBasicTotal
        {
            get
            {
                // The getter reports only the basic panel's state. After any set, exactly one of
                // the two panels is visible.
                return gbBasicTotal.Visibility == Visibility.Visible ? true : false;
            }
            set
            {
                gbBasicTotal.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                gbFullTotal.Visibility = !value ? Visibility.Visible : Visibility.Collapsed;


            }
        }



        /// <summary>
        /// The view model's member the chosen line is put in (LoadGridData reads it); it is
        /// selectedTrnProd unless the screen names another.
        /// </summary>
        public string SelectedLinePath
        {
            // Each set replaces the SelectedItem binding with a new binding whose path is resolved
            // against the DataContext.
            set { dataGrid.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new System.Windows.Data.Binding(value)); }
        }

        private void UcInvoiceEntry_Loaded(object sender, RoutedEventArgs e)
        {
            // The DataContext is read once at load, so a DataContext assigned later does not
            // reapply the column settings.
            obj = this.DataContext as ITrnmainBaseModel;
            try
            {
                if(obj != null)
                    DataGridColumnSettings.loadDatagridColumnVisibility(((ImsPosLibraryCore.Models.TTrnMain)obj.TrnMainBaseModelObj).VoucherType.ToString(), dataGrid);
            }
            catch (Exception ex)
            {
                // A failed cast to TTrnMain, or an error from the settings loader, is only logged,
                // and the columns keep their XAML visibility.
                App.MainLogger.Error(ex, ex.GetBaseException().Message);
            }
        }
    }
}
