/*
 * Runs a stock-adjustment voucher screen. It lists count batches from ADJUSTMENTBATCH and runs the
 * NSP_STOCKVARIANCEREPORT stored procedure for the chosen batch, warehouse, mode, group and
 * supplier. On save it turns the variance rows into voucher product lines. Calculate fills
 * TrnMainBaseModelObj.StockAdjustmentProd, and changing the batch, warehouse or mode empties it,
 * so Calculate must run again after such a change. SaveMethod writes the selections into BILLTO,
 * BILLTOADD and TRNMODE, and LoadVoucher reads them back from those same fields. UndoMethod
 * replaces the whole voucher model and reattaches the quantity total to its new ProdList.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Models;
using ImsPosLibraryCore.DataAccessLayer;

namespace POS.ViewModel
{
    class StockAdjustmentViewModel : Library.ucEntryPartViewModel, ITrnmainBaseModel
    {
        private IEnumerable<TAdjustmentBatch> _BatchList;

        /// <summary>
        /// Replaced by RefreshBatchList. LoadVoucher looks up the saved batch name here, so this
        /// list must be filled before a voucher is loaded.
        /// </summary>
        public IEnumerable<TAdjustmentBatch> BatchList
        {
            get => _BatchList;
            set
            {
                _BatchList = value;
                OnPropertyChanged("BatchList");
            }
        }

        /// <summary>
        /// Sum of Quantity over ProdList, recomputed by ProdList_CollectionChanged.
        /// </summary>
        private decimal _totalQuantity;

        /// <summary>
        /// Maps display text to the code sent to the procedure as Discrepancy. SaveMethod stores
        /// the Key, not the Value, in TRNMODE and tests the Key to pick the stock direction.
        /// </summary>
        public IDictionary<string, string> AdjustmentModeList { get; set; }

        /// <summary>
        /// A new RelayCommand bound to Calculate is built on each read of this property.
        /// </summary>
        public RelayCommand CalculateCommand => new RelayCommand(Calculate);

        public decimal totalQuantity
        {
            get => _totalQuantity;
            set
            {
                _totalQuantity = value;
                OnPropertyChanged("totalQuantity");
            }
        }
        private TrnProd _selectedTrnProd;

        public TrnProd selectedTrnProd
        {
            get => _selectedTrnProd;
            set
            {
                _selectedTrnProd = value;
                OnPropertyChanged("selectedTrnProd");
            }
        }

        private TAdjustmentBatch _SelectedBatch;
        public TAdjustmentBatch SelectedBatch
        {
            get => _SelectedBatch;
            set
            {
                _SelectedBatch = value;
                OnPropertyChanged("SelectedBatch");
            }
        }
        private string _SelectedWarehouse;
        public string SelectedWarehouse
        {
            get => _SelectedWarehouse;
            set
            {
                _SelectedWarehouse = value;
                OnPropertyChanged("SelectedWarehouse");
            }
        }

        private KeyValuePair<string, string> _AdjustmentMode;
        /// <summary>
        /// Holds one entry of AdjustmentModeList. Undo sets it to the blank pair, which matches the
        /// empty entry added in the constructor.
        /// </summary>
        public KeyValuePair<string, string> AdjustmentMode
        {
            get => _AdjustmentMode;
            set
            {
                _AdjustmentMode = value;
                OnPropertyChanged("AdjustmentMode");
            }
        }

        private string _SelectedGroup;
        /// <summary>
        /// A null group sends "%" to the procedure in Calculate; unlike batch, warehouse and mode,
        /// changing it does not clear the calculated rows.
        /// </summary>
        public string SelectedGroup
        {
            get => _SelectedGroup;
            set
            {
                _SelectedGroup = value;
                OnPropertyChanged("SelectedGroup");
            }
        }

        private string _SelectedSupplier;
        /// <summary>
        /// A null supplier is passed to the procedure as "%", the same way as the group.
        /// </summary>
        public string SelectedSupplier
        {
            get => _SelectedSupplier;
            set
            {
                _SelectedSupplier = value;
                OnPropertyChanged("SelectedSupplier");
            }
        }
        /// <summary>
        /// Values start at 1. UndoMethod casts VoucherNo to short for FocusedElement.
        /// </summary>
        private enum FocusElements
        {
            VoucherNo = 1,
            BatchNo,
            AdjustmentMode,
            Warehouse
        };

        /// <summary>
        /// Opens its own connection and replaces BatchList with every batch, ordered by date and
        /// then name. Dapper's Query buffers by default, so the list stays readable after the
        /// connection is disposed. On an error the old list stays and the message is shown.
        /// </summary>
        private void RefreshBatchList()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    BatchList = conn.Query<TAdjustmentBatch>("SELECT * FROM ADJUSTMENTBATCH ORDER BY TRNDATE, BATCHNAME");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// If no batch is selected, reading BATCHNAME throws. The catch then shows the message and
        /// StockAdjustmentProd keeps its previous contents. Only the date part of the batch TRNDATE
        /// is sent.
        /// </summary>
        private void Calculate(object obj)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    TrnMainBaseModelObj.StockAdjustmentProd = conn.Query<StockVariance>("NSP_STOCKVARIANCEREPORT", new
                    {
                        WAREHOUSE = SelectedWarehouse,
                        BATCHNO = SelectedBatch.BATCHNAME,
                        TRNDATE = SelectedBatch.TRNDATE.Date,
                        Discrepancy = AdjustmentMode.Value,
                        Fiscalyear = GlobalClass.CurFiscalYear.PhiscalID,
                        Division = GlobalClass.DIVISION,
                        GROUPCODE = SelectedGroup ?? "%",
                        SCode = SelectedSupplier ?? "%"
                    }, commandType: System.Data.CommandType.StoredProcedure).ToList();
                    // Numbers rows in the order the procedure returns them; for example, three
                    // rows get SNO 1, 2 and 3.
                    int index = 1;
                    TrnMainBaseModelObj.StockAdjustmentProd.ForEach(x => x.SNO = index++);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        public StockAdjustmentViewModel() : base(VoucherTypeEnum.VoucharTypeStockAdjustment)
        {
            JournalType = VoucherTypeEnum.VoucharTypeStockAdjustment;
            AdjustmentModeList = new Dictionary<string, string>();
            AdjustmentModeList.Add("Excess Adjustment", "2");
            AdjustmentModeList.Add("Shortage Adjustment", "3");
            AdjustmentModeList.Add("Not Comes In Counting", "5");
            AdjustmentModeList.Add("Counted But Not In Stock", "6");
            // This blank entry lets AdjustmentMode be reset to an empty pair that still exists in
            // the list.
            AdjustmentModeList.Add("", "");
            // Subscribed before RefreshBatchList runs; a BatchList change does not match the names
            // the handler watches.
            PropertyChanged += StockAdjustmentViewModel_PropertyChanged;
            // The batches are listed from the start, so a saved adjustment can be loaded before New.
            RefreshBatchList();
        }

        private void StockAdjustmentViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Names are compared case-insensitively. Clearing the rows forces a new Calculate, so
            // the saved lines match the current batch, warehouse and mode.
            if (new[] { "SelectedBatch", "SelectedWarehouse", "AdjustmentMode" }.Any(x => x.Equals(e.PropertyName, StringComparison.CurrentCultureIgnoreCase)))
            {
                if (TrnMainBaseModelObj?.StockAdjustmentProd?.Count > 0)
                {
                    TrnMainBaseModelObj.StockAdjustmentProd.Clear();
                }
            }
        }
        private void TrnMainBaseModelObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only in Edit mode does a new VoucherNumber reset the screen through ExecuteUndo.
            if (_action.Mode() == ButtonAction.Edit && e.PropertyName == nameof(TrnMainBaseModelObj.VoucherNumber))
            {
                ExecuteUndo(null);
            }
        }
        void ProdList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Recomputes the total from every line on each change instead of adjusting it by the
            // added or removed item.
            totalQuantity = TrnMainBaseModelObj.ProdList.Sum(x => x.Quantity);
        }
        #region MenuMethods
        public override bool UndoMethod(object obj)
        {
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.VoucharTypeStockAdjustment);
            if (selectedDivision != null)
            {
                TrnMainBaseModelObj.DIVISION = selectedDivision.INITIAL;
            }
            SelectedProduct = null;
            // In Edit mode vn and VnString are kept, so the voucher number being edited survives
            // the reset.
            if (_action.Mode() != ButtonAction.Edit)
            {
                vn = 0;
                VnString = string.Empty;
            }
            productObj = new Product();
            selectedTrnProd = new TrnProd();
            TrnProdObj = new TrnProd();
            BARCODE = null;
            FocusedElement = (short)FocusElements.VoucherNo;
            TrnMainBaseModelObj.ProdList.CollectionChanged += ProdList_CollectionChanged;
            SelectedBatch = null;
            SelectedWarehouse = null;
            // Resetting these three selections also raises the handler that clears
            // StockAdjustmentProd, but the new model's list is checked there.
            AdjustmentMode = new KeyValuePair<string, string>("", "");
            RefreshBatchList();
            return false;
        }
        /// <summary>
        /// Saves in this order: confirmation, batch check, field assignment, rebuilding ProdList
        /// from StockAdjustmentProd, bill recalculation, then SaveData.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            MessageBoxResult result = MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result != MessageBoxResult.Yes)
            {
                return;
            }
            if (SelectedBatch == null)
            {
                MessageBox.Show("Please select a batch before saving.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // Product lines and adjustment rows are saved, but DoSaveTran is false.
            TrnmainSaveAndLoad obj1 = new TrnmainSaveAndLoad(TrnMainBaseModelObj)
            {
                DoSaveProd = true,
                DoSaveTran = false,
                DoSaveStockAdjustmentProd = true
            };
            // The batch and mode fields are set after this call, so they take effect over any of
            // the same fields it sets.
            CommonValuesForSaveTrnmain();
            // TRNMODE gets the display text and BILLTO the batch name. LoadVoucher matches both of
            // them exactly.
            TrnMainBaseModelObj.TRNMODE = AdjustmentMode.Key;
            TrnMainBaseModelObj.BILLTO = SelectedBatch.BATCHNAME;
            TrnMainBaseModelObj.BILLTOADD = SelectedWarehouse;
            TrnMainBaseModelObj.REMARKS = "Stock Adjustment Against Batch No " + SelectedBatch.BATCHNAME;
            TrnMainBaseModelObj.TRNDATE = SelectedBatch.TRNDATE.Date;
            // Clearing first stops a second save attempt from adding the same lines on top of the
            // earlier ones.
            TrnMainBaseModelObj.ClearProdList();
            foreach (var item in TrnMainBaseModelObj.StockAdjustmentProd)
            {
                TrnProd prod = new TrnProd();
                prod.VoucherType = VoucherTypeEnum.VoucharTypeStockAdjustment;
                prod.MCODE = item.MCODE;
                prod.ITEMDESC = item.DESCA;
                prod.UNIT = item.BASEUNIT;
                prod.BC = item.BC;
                // With ConversionFactor 1, alternate and real figures are equal: a VARIANCE of
                // -4.5 at PRATE 120 gives Qty 4.5, real quantity 4.5 and rate 120.
                prod.unitQty = new UnitAndQty()
                {
                    Qty = Math.Abs(item.VARIANCE),
                    BaseQty = Math.Abs(item.VARIANCE),
                    BaseUnit = item.BASEUNIT,
                    Unit = item.BASEUNIT,
                    Rate = item.PRATE,
                    BaseRate = item.PRATE,
                    ConversionFactor = 1m
                };
                prod.ALTRATE = item.PRATE;
                prod.WAREHOUSE = SelectedWarehouse;
                // Excess Adjustment and Counted But Not In Stock book stock in, and so does Not
                // Comes In Counting when CSTOCK is negative. Every other case, including Shortage
                // and a blank mode, books stock out. The first test is case-sensitive; the second
                // is not.
                if ((AdjustmentMode.Key == "Not Comes In Counting" && item.CSTOCK < 0)
                    || new[] { "Excess Adjustment", "Counted But Not In Stock" }.Any(x => x.Equals(AdjustmentMode.Key, StringComparison.CurrentCultureIgnoreCase)))
                {
                    prod.ALTQTY_IN = Math.Abs(item.VARIANCE);
                    prod.REALQTY_IN = prod.ALTQTY_IN * prod.unitQty.ConversionFactor;
                    prod.REALRATE = prod.ALTRATE / prod.unitQty.ConversionFactor;
                    prod.Quantity = prod.REALQTY_IN;
                    prod.RATE = prod.REALRATE;
                }
                else
                {
                    prod.AltQty = Math.Abs(item.VARIANCE);
                    prod.RealQty = prod.AltQty * prod.unitQty.ConversionFactor;
                    prod.REALRATE = prod.ALTRATE / prod.unitQty.ConversionFactor;
                    prod.Quantity = prod.RealQty;
                    prod.RATE = prod.REALRATE;
                }
                // GetSno is called after ClearProdList, so line numbers follow the rebuilt list.
                prod.SNO = TrnMainBaseModelObj.GetSno();
                TrnMainBaseModelObj.ProdList.Add(prod);
            }

            // Totals are recalculated from the rebuilt lines before SaveData writes them.
            TrnMainBaseModelObj.ReCalculateBill();
            FunctionResponse response = obj1.SaveData("");
            if (response.status == "ok")
            {
                // Only the status "ok" counts as success. Any other status shows response.result
                // as an error.
                SetAction(ButtonAction.ActionNull, null);
                voucharList = null;
                MessageBoxResult printResult = MessageBox.Show(" The Records are successfully saved. Do you want to Print the Document ?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (printResult == MessageBoxResult.Yes)
                {
                    PrintMethod(null);
                }
            }
            else
            {
                MessageBox.Show(response.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public override bool LoadVoucher()
        {
            try
            {
                // The base class loads the voucher first; the selections are then restored from
                // the fields SaveMethod filled.
                if (base.LoadVoucher())
                {

                    // First throws when the saved batch name is not in BatchList, which
                    // RefreshBatchList fills when the screen opens and on every undo.
                    SelectedBatch = BatchList.First(x => x.BATCHNAME == TrnMainBaseModelObj.BILLTO);
                    // First throws when TRNMODE is not a key of AdjustmentModeList; the catch
                    // below then returns false.
                    AdjustmentMode = AdjustmentModeList.First(x => x.Key == TrnMainBaseModelObj.TRNMODE);
                    SelectedWarehouse = TrnMainBaseModelObj.BILLTOADD;
                    TrnmainSaveAndLoad tSaveLoad = new TrnmainSaveAndLoad(TrnMainBaseModelObj);
                    // The saved adjustment rows are read through TConnectionString, while batches
                    // and variances use DataConnectionString.
                    tSaveLoad.ConnString = GlobalClass.TConnectionString;
                    TrnMainBaseModelObj.StockAdjustmentProd = tSaveLoad.GetAdjustmentProd();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // A throw after base.LoadVoucher succeeded still returns false, with the model
                // already partly filled.
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        #endregion
    }
}
