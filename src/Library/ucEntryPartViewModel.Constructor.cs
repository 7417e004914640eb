using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace POS.Library
{
    public partial class ucEntryPartViewModel : BaseViewModel
    {
        /// <summary>
        /// A voucher screen of the given type: a fresh voucher and entry line in the current
        /// warehouse, the items it lists, the stock direction of its type (FormInventoryMode) and
        /// the commands of the entry part.
        /// </summary>
        public ucEntryPartViewModel(VoucherTypeEnum voucherType)
        {
            JournalType = voucherType;
            ieda = new importExportDataAccess();
            psu = new ProductSaveAndUpdate();
            TrnMainBaseModelObj = new TrnMainBaseModel(voucherType);
            TrnProdObj = new TrnProd { WAREHOUSE = GlobalClass.CurWarehouse };
            productObj = new Product();
            ProductList = GetItemlist();
            FormInventoryMode = getFormInventoryMode(voucherType);
            AddCommand = new RelayCommand(ExecuteAdd);
            IsTrn_dateEnableCommand = new RelayCommand(OnEnableTrn_date);
            BrowseCommand = new RelayCommand(ExecuteBrowse);
            ViewDocumentCommand = new RelayCommand(ExecuteViewDocument);
            BarcodeFocusLostEvent = new RelayCommand(ExecuteBarcodeFocusLostEvent);
            ItemCodeFocusLostEvent = new RelayCommand(ExecuteItemCodeFocusLostEvent);
            VehiclesDetailEntryCommand = new RelayCommand(ExecuteVehiclesDetailEntryCommand);
        }

        /// <summary>A loaded voucher is shown with the same notice as a save when the database server's audit is off.</summary>
        private void CheckIsAudited()
        {
            if (!GlobalClass.IsAuditEnabled)
                MessageBox.Show("Database Server Audit is not Enabled. Please contact VELLENO Software for support.", "Configuration Error", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// The entry line can be added when it has an item, a quantity in the screen's stock
        /// direction (AltQty going out, ALTQTY_IN coming in, which set the amount and the stock
        /// quantities) and, where batches are kept, its batch.
        /// </summary>
        private bool ValidateAddItem()
        {
            if (string.IsNullOrEmpty(TrnProdObj?.MCODE))
            {
                MessageBox.Show("Please select an item.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                FocusedElement = (short)FocusElements.ItemCode;
                return false;
            }
            if ((FormInventoryMode == "In" ? TrnProdObj.ALTQTY_IN : TrnProdObj.AltQty) <= 0)
            {
                MessageBox.Show("Please enter the quantity.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                FocusedElement = (short)FocusElements.Quantity;
                return false;
            }
            return ValidateBatch(TrnProdObj);
        }

        /// <summary>
        /// The voucher's warehouse (MWAREHOUSE) follows its lines: the warehouse of the line just added
        /// while every line is in it, none once the lines are in more than one.
        /// </summary>
        protected void GetMultiWarehousePerTransactionSetting(IEnumerable<TrnProd> prodList, string warehouse)
        {
            TrnMainBaseModelObj.MWAREHOUSE = prodList.All(x => x.WAREHOUSE == warehouse) ? warehouse : null;
        }

        /// <summary>
        /// Asks for the batch of a line that brings stock in (entry names the line, e.g.
        /// "Production"): true with batch set to the named batch, whose details come from the
        /// voucher or the line's warehouse where the batch is known.
        /// </summary>
        public bool GetBatchInfo(TBatch current, Product product, string entry)
        {
            var dialog = new wBatchEntry { Title = entry + " Batch" };
            dialog.txtBatchCode.Text = current?.BATCHCODE;
            if (dialog.ShowDialog() != true || string.IsNullOrEmpty(dialog.txtBatchCode.Text))
                return false;
            batch = new TBatch { MCODE = product.MCODE };
            batch.PropertyChanged += Batch_PropertyChanged;
            batch.BATCHCODE = dialog.txtBatchCode.Text;
            return true;
        }

        /// <summary>
        /// Batch of the entry line: a screen that moves stock out picks one of the item's batches in
        /// stock in the line's warehouse; one that brings stock in names it, and a known batch brings
        /// its dates and prices.
        /// </summary>
        private void ExecuteBatchEntry(object obj)
        {
            if (string.IsNullOrEmpty(TrnProdObj?.MCODE))
                return;
            if (FormInventoryMode == "Out")
            {
                BatchList = daTran.GetBatchList(TrnProdObj.MCODE, TrnProdObj.WAREHOUSE);
                batch = null;
                if (new wBatchSelection { DataContext = this }.ShowDialog() != true || batch == null)
                    return;
            }
            else if (!GetBatchInfo(TrnProdObj.BatchDetails, TrnProdObj.Product, FormInventoryMode))
                return;
            TrnProdObj.BatchDetails = batch;
            TrnProdObj.BATCH = batch.BATCHCODE;
            TrnProdObj.EXPDATE = batch.EXPDATE;
            TrnProdObj.MFGDATE = batch.MFGDATE;
        }
    }
}
