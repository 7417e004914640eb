/*
 * Keeps the opening stock balance voucher for the current fiscal year, building on
 * ucEntryPartViewModel. When it is created, it checks the database to decide whether to offer
 * carrying stock forward from the previous fiscal year. CalculateFromLastFiscalYear rebuilds the
 * whole line list from last year's closing stock and FIFO valuation rates. Lines are added, edited
 * back from the grid or imported, and the bill totals are recalculated after each change. Saving
 * dates the voucher at the start of the current fiscal year.
 */
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibrary.Helpers;
using POS.Library;
using Syncfusion.Data.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dapper;
using POS.Models;

namespace POS.ViewModel
{
    public class OpeningStockBLViewModel : ucEntryPartViewModel, ITrnmainBaseModel
    {
        #region Propertes

       
     

        /// <summary>
        /// Set once the user agrees to add lines without a supplier; nothing here resets it, so
        /// later adds in this view model skip the prompt.
        /// </summary>
        private bool AllowNoSupplier;


       
        /// <summary>
        /// Bound visibility flag, set true by CheckFiscalOpening only when an earlier fiscal year
        /// exists and the current year has no carried-forward rows.
        /// </summary>
        public bool FromLastFiscalVisible
        {
            get => _FromLastFiscalVisible;
            set
            {
                _FromLastFiscalVisible = value;
                OnPropertyChanged("FromLastFiscalVisible");
            }
        }

        private bool _FromLastFiscalVisible;




        public TrnProd SelectedTrnProd
        {
            get => _selectedTrnProd;
            set
            {
                _selectedTrnProd = value;
                OnPropertyChanged("selectedTrnProd");
            }
        }

        private TrnProd _selectedTrnProd;

        #endregion

        #region Commands
        /// <summary>
        /// Each read of this property builds a new RelayCommand instance.
        /// </summary>
        public RelayCommand AddVehiclesDetailsCommand
        {
            get { return new RelayCommand(ExecuteAddVehiclesDetailsCommand); }
        }

        public RelayCommand CalculateFromLastFiscalYearCommand
        {
            get { return new RelayCommand(CalculateFromLastFiscalYear); }
        }


        #endregion
        #region PublicMethod

        /// <summary>
        /// Runs two database queries while the view model is being built, through
        /// CheckFiscalOpening.
        /// </summary>
        public OpeningStockBLViewModel(VoucherTypeEnum vt) : base(vt)
        {
            JournalType = vt;
            Voucherprefix = GlobalClass.GetVoucherDefaultPrefix(vt);
            VehiclesDetailEntryCommand = new RelayCommand(ExecuteVehiclesDetailEntryCommand);
            CheckFiscalOpening();
        }

        protected override void ExecuteAdd(object obj)
        {
            // An empty TRNAC means no supplier account; answering No stops the add.
            if (string.IsNullOrEmpty(TrnProdObj.TRNAC) && !AllowNoSupplier)
            {
                if (MessageBox.Show("Supplier is not selected. Do you want to enter without supplier and persist with no supplier?", "Opening Stock Entry", MessageBoxButton.YesNo,
                        MessageBoxImage.Question) == MessageBoxResult.No) return;
                AllowNoSupplier = true;
            }
            // Supplier gets the name of the SupplierList entry whose ACID matches TRNAC, or null
            // when there is no match.
            TrnProdObj.Supplier = SupplierList.FirstOrDefault(x => x.ACID == TrnProdObj.TRNAC)?.ACNAME;
            if (TrnProdObj == null) return;
            base.ExecuteAdd(obj);
        }

        /// <summary>
        /// Moves the selected grid row back into the entry form and removes it from ProdList, so it
        /// is not counted twice when it is added again.
        /// </summary>
        protected override void ExecuteGridLoad(object obj)
        {
            if (SelectedTrnProd != null)
            {
                TrnProdObj = GParse.CopyPropertyValues(SelectedTrnProd, new TrnProd()) as TrnProd;
                SelectedProduct = TrnProdObj.MCODE;
                // This is null when no alternate unit of the product matches the row's UNIT.
                SelectedAltUnit = productObj.AlternateUnits.Where(x => x.ALTUNIT == SelectedTrnProd.UNIT)
                    .FirstOrDefault();
                // Writes the backing field directly and raises the BARCODE notification by hand a
                // few lines below.
                _BARCODE = TrnProdObj.BC;
                // These are applied after the product and unit are set, so the form ends up with
                // the row's own alternate quantities.
                TrnProdObj.ALTQTY_IN = SelectedTrnProd.ALTQTY_IN;
                TrnProdObj.ALTQTY_INSTR = SelectedTrnProd.ALTQTY_INSTR;

                OnPropertyChanged("BARCODE");
                TrnMainBaseModelObj.ProdList.Remove(SelectedTrnProd);
                // Totals must be recomputed because the row has just left ProdList.
                TrnMainBaseModelObj.ReCalculateBill();
            }
        }

        public override bool UndoMethod(object obj)
        {
            // Starts a fresh, empty opening stock bill.
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.OpeningStockBalance);
            // In Edit mode the voucher number is kept, so the voucher being edited stays the same.
            if (_action != ButtonAction.Edit)
            {
                vn = 0;
                VnString = string.Empty;
            }

            TrnProdObj = new TrnProd();
            SelectedAltUnit = null;
            BARCODE = null;
            return false;
        }

        public override void SaveMethod(object obj)
        {
            if (MessageBox.Show("You are going to save Opening Stock Balance. Do you want to proceed?", "Opening Stock Balance", MessageBoxButton.YesNo, MessageBoxImage.Question) !=
                MessageBoxResult.Yes) return;
            // Opening balances are always dated at the first day of the current fiscal year,
            // whatever date was entered.
            TrnMainBaseModelObj.TRNDATE = GlobalClass.CurFiscalYear.BeginDate;
            // DoSaveProd makes the save include the product lines.
            var trnMainSave = new TrnmainSaveAndLoad(TrnMainBaseModelObj) { DoSaveProd = true };
            // Common values and the barcode list must be prepared before SaveData, since both feed
            // the save object.
            CommonValuesForSaveTrnmain();
            PrepareBarcodeList(trnMainSave);
            var svd = trnMainSave.SaveData();
            if (svd.status == "ok")
            {
                SetAction(ButtonAction.View);
                // Clearing voucharList makes the voucher list load again the next time it is
                // needed.
                voucharList = null;
                MessageBox.Show("Records are saved sucessfully.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show(svd.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        protected override void ExecuteImport(object obj)
        {
            // Import works only on a new voucher.
            if (_action.Mode() != ButtonAction.New)
            {
                MessageBox.Show("Please, Click New To Import.", "Opening Stock Entry", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // ImportFormat chooses the parser: item format, vehicle format, or a generic Excel
            // sheet turned into lines.
            if (ImportFormat == "Item Import Format")
            {
                GetItemImportFormat(false);
            }else if (ImportFormat == "Vehicle Import Format")
            {
                VehicleImportLoad(Library.CsvToDataTable.getExcelDataToDataTable(),false, false);
            }
            else
            {
                convertDataTableToObsCollection(Library.CsvToDataTable.getExcelDataToDataTable(),false);
            }
            
            TrnMainBaseModelObj.ReCalculateBill();
            // Resets the entry form to a blank line in the current warehouse after the imported
            // lines are in place.
            TrnProdObj =  new TrnProd(){WAREHOUSE = GlobalClass.CurWarehouse};
            productObj = new Product();
            BARCODE = null;
            EditEnabled = true;
        }

        #endregion

        #region PrivateMethod

        /// <summary>
        /// FromLastFiscalVisible keeps its default false unless an earlier fiscal year exists.
        /// Errors are shown in a message box and do not stop construction.
        /// </summary>
        private void CheckFiscalOpening()
        {
            try
            {
                

                using (var Connection = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    // Dapper binds @BeginDate from the BeginDate property of CurFiscalYear.
                    var count = Connection.ExecuteScalar<Int32>("SELECT COUNT(*) FROM PhiscalYear WHERE ENDDATE < @BeginDate", GlobalClass.CurFiscalYear);
                    
                    if (count > 0)
                    {
                        // Counts carried-forward opening rows (VoucherType 'OP', REFOPBILL = 1)
                        // for this division and year. The option is shown only when there are
                        // none, so stock is carried forward only once per year.
                        count = Connection.ExecuteScalar<Int32>("SELECT COUNT(*) FROM RMD_TRNPROD WHERE DIVISION = @DIVISION AND PhiscalID = @PhiscalID AND VoucherType = 'OP' AND REFOPBILL = 1"
                            , new { GlobalClass.DIVISION , GlobalClass.CurFiscalYear.PhiscalID });
                        FromLastFiscalVisible = 
                            count == 0;
                    }
                }
            }catch(Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it; every exception is caught and shown
        /// inside.
        /// </summary>
        private async void CalculateFromLastFiscalYear(object obj)
        {
            try
            {
                
                using (var Connection = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    // Ordering by ENDDATE descending picks the most recent fiscal year that ends
                    // before the current one begins.
                    FiscalYear fiscalYear = await Connection.QueryFirstOrDefaultAsync<FiscalYear>("SELECT * FROM PhiscalYear WHERE ENDDATE < @BeginDate ORDER BY ENDDATE DESC", GlobalClass.CurFiscalYear);
                    if (fiscalYear != null)
                    {
                        // The optional BC and BATCH columns go into the outer select, the inner
                        // select and the GROUP BY, so stock is also split per barcode or batch
                        // when those settings are on.
                        string BarcodeString = GlobalSetting.GblEnableBarcodeDetails == 1 || GlobalSetting.HASVEHICLESALE == 1 ? ", BC" : String.Empty;
                        string BatchString = GlobalSetting.EnableBatch == 1 ? ", BATCH" : String.Empty;
                        // FIFO valuation of the previous year up to its end date; its per-item
                        // RATE is preferred over the item's purchase rate.
                        var Valuation = await Connection.QueryAsync("RSP_STOCKVALUATION_FIFO", new { fiscalYear.PhiscalID, GlobalClass.DIVISION, COUNTER = 0, fiscalYear.EndDate }, commandType: System.Data.CommandType.StoredProcedure);
                        // Stock is inward minus outward quantity per item and warehouse in the
                        // previous year, and zero balances are dropped. For example, 50 in and 30
                        // out gives QTY 20, while 10 in and 10 out is excluded. PRATE falls back
                        // to PRATE_A when CRATE is 0.
                        var StockList = Connection.Query<ExcelFormatModel>($@"SELECT A.MCODE,B.MENUCODE ItemCode, B.DESCA ItemDescription{BarcodeString}{BatchString}, B.BASEUNIT Unit, A.STOCK QTY, B.SUPCODE SuperCategory,
                                                                            CASE WHEN (B.CRATE = 0) THEN B.PRATE_A ELSE B.CRATE END AS PRATE, WAREHOUSE
                                                                            FROM
                                                                            (
                                                                            SELECT  MCODE{BarcodeString}{BatchString}, WAREHOUSE, SUM(REALQTY_IN) - SUM(REALQTY) AS STOCK FROM RMD_TRNPROD
                                                                            WHERE PhiscalID = @LastFiscalYear AND DIVISION = @DIVISION
                                                                            GROUP BY MCODE, WAREHOUSE{BarcodeString}{BatchString} HAVING SUM(REALQTY_IN) - SUM(REALQTY) <> 0
                                                                            ) AS A, MENUITEM B WHERE A.MCODE = B.MCODE AND B.PTYPE < 10 ",
                                new { GlobalClass.DIVISION, LastFiscalYear = fiscalYear.PhiscalID }, buffered: true);

                        // Replaces every line already entered. The rate is the first valuation row
                        // for the MCODE, or else PRate. GENERIC always uses PRate, so 20 × 12.5
                        // gives "250.00". REFOPBILL = 1 marks the rows that CheckFiscalOpening
                        // counts.
                        TrnMainBaseModelObj.ProdList = 
                            new ObservableCollection<TrnProd>(StockList.Select(x =>
                            new TrnProd
                            {
                                ISVAT = GlobalSetting.EnableNonTaxableSales == 1 ? x.VAT : (byte)1,
                                BC = x.Barcode,
                                MENUCODE = x.ItemCode,
                                MCODE = x.MCODE,
                                ITEMDESC = x.ItemDescription,
                                RATE = (decimal)(Valuation?.FirstOrDefault(y => y.MCODE == x.MCODE)?.RATE ?? x.PRate),
                                REALRATE = (decimal)(Valuation?.FirstOrDefault(y => y.MCODE == x.MCODE)?.RATE ?? x.PRate),
                                ALTRATE = (decimal)(Valuation?.FirstOrDefault(y => y.MCODE == x.MCODE)?.RATE ?? x.PRate),
                                Quantity = x.QTY,
                                REALQTY_IN = x.QTY,
                                ALTQTY_IN = x.QTY,
                                WAREHOUSE = x.Warehouse,
                                UNIT = x.Unit,
                                GENERIC = (x.PRate * x.QTY).ToString("#0.00"),
                                TRNAC = x.SuperCategory,
                                REFOPBILL = 1,
                                BATCH = x.BATCH
                            }));
                        TrnMainBaseModelObj.ReCalculateBill();
                    }
                    
                }
            }catch(Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Opening Stock Entry", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        
        #endregion
    }
}
