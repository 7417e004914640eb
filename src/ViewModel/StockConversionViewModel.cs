/*
 * Builds a stock conversion voucher, in which raw items are issued and one produced item is
 * received in exchange. Issue rows are typed into the inherited entry fields (TrnProdObj,
 * productObj) and added to TrnMainBaseModelObj.ProdList by ExecuteAdd, or generated in bulk from
 * the produced item's recipe by LoadReceipe. The received row lives apart in ProductionTrnProdObj,
 * filled by setting SelectedItem first and SelectedProductionAltUnit second, and its ALTRATE
 * follows from the total issued amount divided by ALTQTY_IN. SaveMethod puts that row into
 * ProdList only while saving and takes it out again in its finally block, while LoadVoucher pulls
 * the row with REALQTY_IN > 0 back out into the production fields.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using IMS_POS.UserInterfaces.Dialog;
using Newtonsoft.Json;
using POS.Library;
using POS.Models;
using Syncfusion.Data.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace POS.ViewModel
{
    /// <summary>
    /// Entry view model for the conversion voucher; the inherited members hold the issue side, and
    /// the members declared here hold the received item.
    /// </summary>
    public class StockConversionViewModel : ucEntryPartViewModel, ImsPosLibraryCore.Models.ITrnmainBaseModel
    {
        #region Fields
        private TrnProd _selectedTrnProd;

        /// <summary>
        /// SelectedItem writes this field directly and raises the "ProductionItem" change itself
        /// once the row fields are filled.
        /// </summary>
        internal Product _ProductionItem;
        private TrnProd _ProductionTrnProdObj;
        /// <summary>
        /// When true, the expiry date of the produced row is remembered into expdate by each
        /// ExecuteAdd and restored by AddProductionItemToProdList.
        /// </summary>
        private bool _CheckExpiryDate;

        /// <summary>
        /// Holds the last remembered expiry date of the produced item; it is only read while
        /// CheckExpiryDate is true.
        /// </summary>
        DateTime? expdate;
        #endregion
        #region Properties
        /// <summary>
        /// Each value is cast to short and assigned to FocusedElement after a validation failure or
        /// after an add, to move input focus to that field.
        /// </summary>
        public enum FocusElements : int
        {
            SettlementNo = 1,
            RefNo = 2,
            ItemCode = 3,
            barcode = 4,
            settlementmode = 5,
            quantity = 6,
            warehouse = 7,
            unit = 8,
            rate = 9

        }
        #endregion
        #region overrides
        /// <summary>
        /// The grid row picked for editing; ExecuteGridLoad copies it back into the entry fields.
        /// </summary>
        public TrnProd selectedTrnProd
        {
            get => _selectedTrnProd;
            set
            {
                _selectedTrnProd = value;
                OnPropertyChanged("selectedTrnProd");
            }
        }
        public Product ProductionItem { get => _ProductionItem; set { _ProductionItem = value; OnPropertyChanged("ProductionItem"); } }
        public TrnProd ProductionTrnProdObj
        {
            get
            {
                return _ProductionTrnProdObj;
            }
            set
            {
                _ProductionTrnProdObj = value;
                OnPropertyChanged("ProductionTrnProdObj");
            }
        }
        public bool CheckExpiryDate
        {
            get => _CheckExpiryDate;
            set
            {
                _CheckExpiryDate = value;
                OnPropertyChanged("CheckExpiryDate");
            }
        }


        public string _SelectedItem;
        /// <summary>
        /// Selecting a produced item code rebuilds ProductionItem, points ProductionTrnProdObj at
        /// it, picks the first alternate unit and then runs barcode selection.
        /// </summary>
        public string SelectedItem
        {
            get
            {
                return _SelectedItem;
            }

            set
            {
                // Skipping an unchanged value keeps the product from being rebuilt and the barcode
                // dialog from reopening when the same code is assigned again.
                if (_SelectedItem == value) return;

                _SelectedItem = value;
                if (value != null)
                {
                    if (ProductionTrnProdObj == null)

                    {
                        ProductionTrnProdObj = new TrnProd();

                    }
                    // Both quantities are read before the item fields are rewritten and are
                    // written back afterwards only when positive, so a quantity typed before
                    // picking the item is kept.
                    var altQtyIn = ProductionTrnProdObj.ALTQTY_IN;
                    var oldQty = ProductionTrnProdObj.AltQty;
                    // The field is set before the unit is chosen, because the
                    // SelectedProductionAltUnit setter reads ProductionItem.BASEUNIT.
                    _ProductionItem = new Product(value, true);


                    // Assigning the unit runs its setter, which fills unitQty and the purchase
                    // rates of the produced row; an item with no alternate units leaves the
                    // previous unit in place.
                    if (_ProductionItem.AlternateUnits != null && _ProductionItem.AlternateUnits.Count > 0)
                        SelectedProductionAltUnit = _ProductionItem.AlternateUnits.First();

                    ProductionTrnProdObj.MENUCODE = _ProductionItem.MENUCODE;
                    ProductionTrnProdObj.ITEMDESC = _ProductionItem.DESCA;
                    ProductionTrnProdObj.MCODE = _ProductionItem.MCODE;
                    ProductionTrnProdObj.BC = _ProductionItem.BARCODE;
                    ProductionTrnProdObj.ISVAT = _ProductionItem.VAT;
                    ProductionTrnProdObj.Product = _ProductionItem;
                    if (oldQty > 0)
                    {
                        ProductionTrnProdObj.AltQty = oldQty;
                    }
                    if (altQtyIn > 0)
                    {
                        ProductionTrnProdObj.ALTQTY_IN = altQtyIn;
                    }
                    OnPropertyChanged("ProductionItem");

                    SelectBarcode(value);

                }

                // A null value only clears the code; the production row and item keep their last
                // contents.
                OnPropertyChanged("SelectedItem");
            }
        }

        AlternateUnit _selectedProductionAltUnit;//to get production section selected alternate unit 

        /// <summary>
        /// Setting a unit copies its conversion data into ProductionTrnProdObj. It needs
        /// ProductionItem to be set already.
        /// </summary>
        public AlternateUnit SelectedProductionAltUnit
        {
            get
            {
                return _selectedProductionAltUnit;
            }
            set
            {
                _selectedProductionAltUnit = value;
                OnPropertyChanged("SelectedProductionAltUnit");
                if (value != null)
                {
                    if (ProductionTrnProdObj == null)

                    {
                        ProductionTrnProdObj = new TrnProd();

                    }
                    if (ProductionTrnProdObj.unitQty == null)
                    {
                        ProductionTrnProdObj.unitQty = new UnitAndQty();
                    }
                    ProductionTrnProdObj.unitQty.BaseUnit = ProductionItem.BASEUNIT;
                    ProductionTrnProdObj.unitQty.ConversionFactor = _selectedProductionAltUnit.CONFACTOR;
                    ProductionTrnProdObj.unitQty.Unit = _selectedProductionAltUnit.ALTUNIT;
                    ProductionTrnProdObj.unitQty.Rate = _selectedProductionAltUnit.PRATE;
                    ProductionTrnProdObj.ALTUNIT = _selectedProductionAltUnit.ALTUNIT;
                    // The base-unit rate is the unit's purchase rate over its factor, e.g. PRATE
                    // 120 for a unit with CONFACTOR 12 gives PRATE and REALRATE 10.
                    ProductionTrnProdObj.REALRATE = ProductionTrnProdObj.PRATE = _selectedProductionAltUnit.PRATE / _selectedProductionAltUnit.CONFACTOR;
                    ProductionTrnProdObj.UNIT = ProductionItem.BASEUNIT;
                }
            }
        }
        /// <summary>
        /// Choices for the produced item, filled by GetProductionItemlist and refreshed in
        /// RepositoryChanged.
        /// </summary>
        ObservableCollection<Item> _productionItemList;
        public ObservableCollection<Item> productionItemList { get => _productionItemList; set { _productionItemList = value; OnPropertyChanged("productionItemList"); } }


        /// <summary>
        /// Each read returns a new command bound to LoadReceipe.
        /// </summary>
        public RelayCommand LoadReceipeCommad
        {
            get
            {
                return new RelayCommand((Action<object>)LoadReceipe);
            }
        }
        /// <summary>
        /// Loads the production item list once, and replaces the inherited AddCommand so adds go
        /// through ExecuteAdd, which tags rows as issues.
        /// </summary>
        public StockConversionViewModel(VoucherTypeEnum vType) : base(vType)
        {
            JournalType = vType;
            Voucherprefix = GlobalClass.GetVoucherDefaultPrefix(vType);
            productionItemList = GetProductionItemlist();

            AddCommand = new RelayCommand((Action<object>)ExecuteAdd);
            SetWarehouse(ProductionTrnProdObj);

        }


        /// <summary>
        /// Moves the selected grid row into the entry fields as a copy and takes the original out
        /// of ProdList. Because the copy keeps its nonzero SNO, re-adding it through ExecuteAdd
        /// takes the renumbering branch.
        /// </summary>
        protected override void ExecuteGridLoad(object obj)
        {
            if (selectedTrnProd != null)
            {
                TrnProdObj = GParse.CopyPropertyValues(selectedTrnProd, new TrnProd()) as TrnProd;
                SelectedProduct = TrnProdObj.MCODE;
                // The alternate unit is matched on the row's UNIT value.
                SelectedAltUnit = productObj.AlternateUnits.Where(x => x.ALTUNIT == selectedTrnProd.UNIT).FirstOrDefault();
                _BARCODE = selectedTrnProd.BC;
                TrnProdObj.AltQty = selectedTrnProd.AltQty;
                TrnProdObj.AltQtyStr = selectedTrnProd.AltQtyStr;
                OnPropertyChanged("BARCODE");
                // Until ExecuteAdd is run, the row is out of the list and out of the bill totals.
                TrnMainBaseModelObj.ProdList.Remove(selectedTrnProd);
            }
        }


        ///batchvalidation goes here
        public RelayCommand BatchNewEntryCommand
        {
            get
            {
                return new RelayCommand((Action<object>)ExecuteBatchNewEntry);
            }
        }

        /// <summary>
        /// Attaches a batch to the produced row through the batch dialog, then resets the shared
        /// batch fields.
        /// </summary>
        private void ExecuteBatchNewEntry(object obj)
        {
            if (ProductionTrnProdObj.Product == null || string.IsNullOrEmpty(ProductionTrnProdObj.MCODE))
            {
                MessageBox.Show("Please select an Item first.", "Purchase Invoice", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            if (GetBatchInfo(ProductionTrnProdObj.BatchDetails, ProductionTrnProdObj.Product, "Production"))
            {
                // A missing sell rate before tax is derived from the MRP, removing VAT only for
                // VAT items; for instance, if VatConRate were 1.13, an MRP of 113 would give 100.
                if (batch.SELLRATEBEFORETAX == 0 && batch.MRP > 0)
                    batch.SELLRATEBEFORETAX = batch.MRP / (ProductionTrnProdObj.Product.VAT == 1 ? GlobalSetting.VatConRate : 1);
                if (batch.W_SELLRATEBEFORETAX == 0 && batch.W_MRP > 0)
                    batch.W_SELLRATEBEFORETAX = batch.W_MRP / (ProductionTrnProdObj.Product.VAT == 1 ? GlobalSetting.VatConRate : 1);
                ProductionTrnProdObj.BatchDetails = batch;
                ProductionTrnProdObj.BATCH = batch.BATCHCODE;
                ProductionTrnProdObj.EXPDATE = batch.EXPDATE;
                ProductionTrnProdObj.MFGDATE = batch.MFGDATE;
            }
            // Reset whether or not a batch was chosen, so the next dialog starts empty.
            batch = new TBatch();
            BatchList = null;
        }

        /// <summary>
        /// Validates the issue entry, converts it to base units, puts it into ProdList, resets the
        /// entry fields and reprices the produced row.
        /// </summary>
        public virtual void ExecuteAdd(object obj)
        {
            if (TrnProdObj == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(TrnProdObj.MCODE))
            {
                MessageBox.Show("please select the item first to add...", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                FocusedElement = (short)FocusElements.ItemCode;
                return;
            }
            if (string.IsNullOrEmpty(TrnProdObj.WAREHOUSE))
            {
                MessageBox.Show("Please select the warehouse from the list", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Hand);
                FocusedElement = (short)FocusElements.warehouse;
                return;
            }
            // This check runs only when the setting equals 1; a match needs the same item code,
            // alternate unit, barcode and batch.
            if (GlobalSetting.EnableMultipleAddSameItem == 1 && TrnMainBaseModelObj.ProdList.Any(item => item.MCODE == productObj.MCODE && item.ALTUNIT == TrnProdObj.ALTUNIT && item.BC == BARCODE && item.BATCH == TrnProdObj.BATCH))
            {
                MessageBox.Show("Item  is already in the Table below", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                FocusedElement = (short)FocusElements.ItemCode;
                return;
            }

            // Blocks a quantity above the chosen batch's stock, but only for new vouchers.
            if (!ValidBatch(TrnProdObj))
            {
                return;
            }

            TrnProdObj.VoucherType = VoucherTypeEnum.StockConversion_Issue;

            // Alternate units are converted to base units, e.g. AltQty 3 with ConversionFactor 12
            // gives RealQty 36, and ALTRATE 120 gives REALRATE 10.
            TrnProdObj.RealQty = TrnProdObj.AltQty * TrnProdObj.unitQty.ConversionFactor;
            TrnProdObj.REALRATE = TrnProdObj.ALTRATE / TrnProdObj.unitQty.ConversionFactor;
            TrnProdObj.Quantity = TrnProdObj.RealQty;
            TrnProdObj.RATE = TrnProdObj.REALRATE;

            // QUANTITY2 takes its factor from SelectedAltUnit, not from unitQty.
            TrnProdObj.QUANTITY2 = SelectedAltUnit.CONFACTOR;   // to save altqty convfactor into quantity2
            // SNO 0 marks a new row, which is appended with the next number. A row coming back
            // from ExecuteGridLoad is appended at the end, and then all rows are numbered 1..n in
            // list order, e.g. editing row 2 of three gives the order 1,3,2, which is renumbered
            // to 1,2,3 with the edited row last.
            if (TrnProdObj.SNO == 0)
            {
                TrnProdObj.SNO = TrnMainBaseModelObj.GetSno();
                TrnMainBaseModelObj.ProdList.Add(TrnProdObj);

            }
            else
            {
                int count = 0;
                TrnMainBaseModelObj.ProdList.Add(TrnProdObj);

                TrnMainBaseModelObj.ProdList.ForEach(x => x.SNO = 0);
                TrnMainBaseModelObj.ProdList.ForEach(x => x.SNO = ++count);

            }

            GetMultiWarehousePerTransactionSetting(TrnMainBaseModelObj.ProdList, TrnProdObj.WAREHOUSE);
            // The warehouse is carried over so the next empty entry starts with it.
            string warehouse = TrnProdObj.WAREHOUSE;

            TrnProdObj = new TrnProd();
            productObj = new Product();
            BARCODE = null;
            SelectedProduct = null;
            TrnProdObj.WAREHOUSE = warehouse;
            productObj.WHOUSE = warehouse;

            // The produced item's rate is the total amount of all issued rows divided by the
            // quantity produced. For example, issued amounts of 300 and 200 with ALTQTY_IN 10 give
            // an ALTRATE of 50. It is left as it is while no quantity produced has been entered.
            if (ProductionTrnProdObj.ALTQTY_IN > 0)
                ProductionTrnProdObj.ALTRATE = TrnMainBaseModelObj.ProdList.Sum(x => x.AMOUNT) / ProductionTrnProdObj.ALTQTY_IN;
            // Recalculation comes after the row change so the bill totals include the new row.
            TrnMainBaseModelObj.ReCalculateBill();
            FocusedElement = (short)FocusElements.ItemCode;

            //it prevents that if expirydate is changed then you have to add each time to keep new expdate 
            if (CheckExpiryDate)
            {
                expdate = ProductionTrnProdObj.EXPDATE;
            }
        }




        /// <summary>
        /// Reads the stock of the produced item into ProductionItemStock, using "%" as the
        /// warehouse when none is set; errors are shown rather than thrown.
        /// </summary>
        private async void CalculateProductionStock()
        {
            try
            {
                string whouse = ProductionTrnProdObj.WAREHOUSE;
                // For Productions vouchers with no item chosen, stock is zeroed without a query.
                if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.Productions && string.IsNullOrEmpty(SelectedItem))
                {
                    ProductionItemStock = 0d;
                    return;
                }
                if (string.IsNullOrEmpty(whouse))
                {
                    whouse = "%";
                }
                ProductionItemStock = await daTran.getStock(new TrnProd() { MCODE = SelectedItem, PhiscalID = GlobalClass.CurFiscalYear.PhiscalID, DIVISION = GlobalClass.DIVISION, WAREHOUSE = whouse }, "RMD_TRNPROD");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Stock Check");
            }

        }


        /// <summary>
        /// The stock limit is enforced only in New mode and only when the row carries batch
        /// details.
        /// </summary>
        protected bool ValidBatch(TrnProd prod)
        {
            if (prod.BatchDetails != null && prod.BatchDetails.STOCK < prod.AltQty && _action.Mode() == ButtonAction.New)
            {
                MessageBox.Show("Entered Quantity exceeds Stock Qty for selected batch.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            return true;

        }



        /// <summary>
        /// Turns ProductionTrnProdObj into the received row and appends it to ProdList; SaveMethod
        /// calls it and checks whether the row got in.
        /// </summary>
        public void AddProductionItemToProdList()
        {
            if (ProductionTrnProdObj == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(ProductionTrnProdObj.MCODE))
            {
                MessageBox.Show("please select the item first to add...", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                FocusedElement = (short)FocusElements.ItemCode;
                return;
            }

            if (string.IsNullOrEmpty(ProductionTrnProdObj.WAREHOUSE))
            {
                MessageBox.Show("Please select the warehouse from the list", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Hand);
                FocusedElement = (short)FocusElements.warehouse;
                return;
            }
            // A duplicate is a row with the same item code whose UNIT equals the selected
            // production alternate unit.
            if (TrnMainBaseModelObj.ProdList.Any(item => item.MCODE == ProductionItem.MCODE) && TrnMainBaseModelObj.ProdList.Where(item => item.MCODE == ProductionItem.MCODE).Any(i => i.UNIT == SelectedProductionAltUnit.ALTUNIT))
            {
                MessageBox.Show("Item  is already in the Table below", "Duplicate Data", MessageBoxButton.OK, MessageBoxImage.Hand);
                FocusedElement = (short)FocusElements.ItemCode;
                return;
            }

            ProductionTrnProdObj.VoucherType = VoucherTypeEnum.StockConversion_Received;
            // e.g. ALTQTY_IN 2 with ConversionFactor 12 gives REALQTY_IN 24, and ALTRATE 600 gives
            // REALRATE 50.
            ProductionTrnProdObj.REALQTY_IN = ProductionTrnProdObj.ALTQTY_IN * ProductionTrnProdObj.unitQty.ConversionFactor;
            ProductionTrnProdObj.REALRATE = ProductionTrnProdObj.ALTRATE / ProductionTrnProdObj.unitQty.ConversionFactor;
            ProductionTrnProdObj.Quantity = ProductionTrnProdObj.REALQTY_IN;
            ProductionTrnProdObj.RATE = ProductionTrnProdObj.REALRATE;
            // The sum is taken before the row is added, so it covers the issue rows only.
            ProductionTrnProdObj.NETAMOUNT = TrnMainBaseModelObj.ProdList.Sum(x => x.AMOUNT);
            if (CheckExpiryDate)
            {
                ProductionTrnProdObj.EXPDATE = expdate;
            }
            // The manufacturing date of the produced row is the voucher's transaction date.
            ProductionTrnProdObj.MFGDATE = TrnMainBaseModelObj.TRNDATE;
            ProductionTrnProdObj.QUANTITY2 = SelectedProductionAltUnit.CONFACTOR;   // to save altqty convfactor into quantity2
            ProductionTrnProdObj.SNO = TrnMainBaseModelObj.GetSno();

            TrnMainBaseModelObj.ProdList.Add(ProductionTrnProdObj);
            GetMultiWarehousePerTransactionSetting(TrnMainBaseModelObj.ProdList, ProductionTrnProdObj.WAREHOUSE);
            FocusedElement = (short)FocusElements.ItemCode;
        }

        /// <summary>
        /// Same filter as GetItemlist (PTYPE below 10, DISCONTINUE 0 or 2) but with PTYPE 1 also
        /// excluded.
        /// </summary>
        public ObservableCollection<Item> GetProductionItemlist()
        {
            return new ObservableCollection<Item>(StaticCollection.ItemList.Where(x => x.PTYPE < 10 && x.PTYPE != 1 && (new byte[] { 0, 2 }).Any(y => y == x.DISCONTINUE)).ToList());

        }
        /// <summary>
        /// Replaces all issue rows with the recipe of the produced item, scaled by its quantity
        /// produced, then prices the produced row from their amounts.
        /// </summary>
        private void LoadReceipe(object obj)
        {
            if (TrnProdObj == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(ProductionTrnProdObj.MCODE))
            {
                MessageBox.Show("please select the item first to add...", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                FocusedElement = (short)FocusElements.ItemCode;
                return;
            }
            if (ProductionTrnProdObj.ALTQTY_IN <= 0)
            {
                MessageBox.Show("Please enter the valid Quantity for the item", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                FocusedElement = (short)FocusElements.quantity;
                return;
            }
            if (string.IsNullOrEmpty(TrnProdObj.WAREHOUSE))
            {
                MessageBox.Show("Please select the warehouse from the list", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Hand);
                FocusedElement = (short)FocusElements.warehouse;
                return;
            }

            // Rows added by hand are discarded before the recipe rows are built.
            TrnMainBaseModelObj.ClearProdList();

            // The second argument to GetReceipe is always 0 here.
            var receipes = new ReceipeDataAccess().GetReceipe(ProductionTrnProdObj.MCODE, 0);
            foreach (ReceipeProd receipe in receipes)
            {
                TrnProd prod = new TrnProd()
                {
                    MCODE = receipe.RMCODE,
                    UNIT = receipe.BASEUNIT,
                    ALTUNIT = receipe.BASEUNIT,
                    RATE = receipe.RATE,
                    ALTRATE = receipe.RATE,
                    REALRATE = receipe.RATE,
                    Quantity = receipe.QTY * TrnProdObj.Quantity,
                    WAREHOUSE = TrnProdObj.WAREHOUSE,
                    ITEMDESC = receipe.DESCA,
                    MENUCODE = receipe.MENUCODE,
                    VoucherType = VoucherTypeEnum.StockConversion_Issue,
                    NETAMOUNT = receipe.AMOUNT,
                    unitQty = new UnitAndQty { ConversionFactor = 1, Unit = receipe.BASEUNIT, Rate = receipe.RATE, BaseUnit = receipe.BASEUNIT, BaseRate = receipe.RATE }
                };
                // Each recipe quantity is per unit produced, e.g. QTY 0.5 with ALTQTY_IN 10 gives
                // AltQty 5; with a conversion factor of 1, RealQty is also 5.
                prod.AltQty = receipe.QTY * ProductionTrnProdObj.ALTQTY_IN;
                prod.RealQty = prod.AltQty * prod.unitQty.ConversionFactor;
                // A raw material that is already present with the same unit gets its quantities
                // added to the existing row instead of getting a second row.
                if (TrnMainBaseModelObj.ProdList.Any(x => x.MCODE == prod.MCODE && x.ALTUNIT == prod.ALTUNIT))
                {
                    var item = TrnMainBaseModelObj.ProdList.FirstOrDefault(x => x.MCODE == prod.MCODE && x.ALTUNIT == prod.ALTUNIT);
                    item.RealQty += prod.AltQty * prod.unitQty.ConversionFactor;
                    item.Quantity += prod.RealQty;
                    item.AltQty += prod.AltQty;
                }
                else
                {
                    prod.Quantity = prod.RealQty;
                    prod.SNO = TrnMainBaseModelObj.GetSno();
                    TrnMainBaseModelObj.ProdList.Add(prod);

                }


            }
            // ALTQTY_IN was checked to be above zero earlier in this method, so the division has a
            // nonzero divisor.
            ProductionTrnProdObj.ALTRATE = TrnMainBaseModelObj.ProdList.Sum(x => x.AMOUNT) / ProductionTrnProdObj.ALTQTY_IN;
            TrnMainBaseModelObj.ReCalculateBill();
            // A fresh entry object keeps only the warehouse, just as ExecuteAdd does.
            TrnProd ttt = new TrnProd();
            ttt.WAREHOUSE = TrnProdObj.WAREHOUSE;
            TrnProdObj = ttt;
            Product hhh = new Product();
            hhh.WHOUSE = TrnProdObj.WAREHOUSE;
            productObj = hhh;
            BARCODE = null;
            SelectedProduct = null;
            FocusedElement = (short)FocusElements.ItemCode;

        }

        #endregion
        #region method
        /// <summary>
        /// Items offered on the issue side: PTYPE below 10 and DISCONTINUE 0 or 2.
        /// </summary>
        public override ObservableCollection<Item> GetItemlist()
        {
            return new ObservableCollection<Item>(StaticCollection.ItemList.Where(x => x.PTYPE < 10 && (new byte[] { 0, 2 }).Any(y => y == x.DISCONTINUE)).ToList());
        }
        /// <summary>
        /// Both the issue list and the production list are refreshed when the repository changes.
        /// </summary>
        public override void RepositoryChanged()
        {
            base.RepositoryChanged();
            productionItemList = GetProductionItemlist();
        }
        /// <summary>
        /// After the base load, the row with REALQTY_IN &gt; 0 is taken as the received row. It is
        /// fed back through the production setters and removed from ProdList, and the totals and
        /// produced rate are recomputed from the issue rows that remain.
        /// </summary>
        public override bool LoadVoucher()
        {
            if (base.LoadVoucher())
            {
                TrnProd ProdItem = TrnMainBaseModelObj.ProdList.FirstOrDefault(x => x.REALQTY_IN > 0);
                if (ProdItem != null)
                {
                    // This runs the SelectedItem setter, including barcode selection, and builds
                    // the ProductionItem that the next line reads.
                    SelectedItem = ProdItem.MCODE;
                    SelectedProductionAltUnit = ProductionItem.AlternateUnits.First(x => x.ALTUNIT == ProdItem.ALTUNIT);
                    ProductionTrnProdObj.ALTQTY_IN = ProdItem.ALTQTY_IN;
                    ProductionTrnProdObj.WAREHOUSE = ProdItem.WAREHOUSE;
                    TrnMainBaseModelObj.ProdList.Remove(ProdItem);
                    // Totals are recomputed because the received row has been taken out of the
                    // list.
                    TrnMainBaseModelObj.TotalQuantity = TrnMainBaseModelObj.ProdList.Sum(x => x.Quantity);
                    TrnMainBaseModelObj.TOTAMNT = TrnMainBaseModelObj.ProdList.Sum(x => x.AMOUNT);
                    ProductionTrnProdObj.ALTRATE = TrnMainBaseModelObj.ProdList.Sum(x => x.AMOUNT) / ProductionTrnProdObj.ALTQTY_IN;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Plain property with no change notification, set by CalculateProductionStock.
        /// </summary>
        public double ProductionItemStock { get; set; }

        /// <summary>
        /// Clears the voucher and both entry sides; the voucher number is kept only in Edit mode.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.StockConversion_Issue);
            if (_action.Mode() != ButtonAction.Edit)
            {
                vn = 0;
                VnString = string.Empty;
            }
            TrnProdObj = new TrnProd();
            ProductionTrnProdObj = new TrnProd();
            // ProductionItem is cleared before SelectedItem so that no production fields refer to
            // the old item.
            ProductionItem = null;
            SetWarehouse(TrnProdObj);
            SelectedItem = null;
            // Null skips the unit-copy branch of the setter, leaving the new ProductionTrnProdObj
            // empty.
            SelectedProductionAltUnit = null;
            SelectedProduct = null;
            SelectedAltUnit = null;
            BARCODE = null;
            CheckExpiryDate = false;
            return false;
        }

        /// <summary>
        /// Asks for confirmation, validates, temporarily adds the received row and saves product
        /// rows only (DoSaveTran false) under TRNMODE "Productions".
        /// </summary>
        public override void SaveMethod(object obj)
        {

            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            try
            {
                if (string.IsNullOrEmpty(TrnMainBaseModelObj.DIVISION))
                {
                    MessageBox.Show("Please select the division ..", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                if (string.IsNullOrEmpty(ProductionTrnProdObj.WAREHOUSE))
                {
                    MessageBox.Show("Please select the warehouse from the list", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Hand);
                    FocusedElement = (short)FocusElements.warehouse;
                    return;
                }
                // This appends the received (production) row to ProdList so that the same list
                // saves both issue and receipt lines. If it fails validation, it returns without
                // adding the row, and nothing is saved.
                AddProductionItemToProdList();
                // If AddProductionItemToProdList rejected the row, the save stops here.
                if (!TrnMainBaseModelObj.ProdList.Contains(ProductionTrnProdObj))
                    return;

                TrnmainSaveAndLoad _da = new TrnmainSaveAndLoad(TrnMainBaseModelObj);
                _da.DoSaveProd = true;
                _da.DoSaveTran = false;

                CommonValuesForSaveTrnmain();
                TrnMainBaseModelObj.TRNMODE = "Productions";
                FunctionResponse fr = _da.SaveData();
                if (fr.status == "ok")
                {
                    // After a successful save the screen switches to View, and voucharList is
                    // cleared so the voucher list is fetched again.
                    SetAction(ButtonAction.View);
                    voucharList = null;
                    MessageBox.Show("Records are saved sucessfully...");
                }
                else
                {
                    MessageBox.Show($"{fr.result}");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                // The received row is removed whether the save succeeded, failed or threw, so
                // ProdList again holds issue rows only and a retry is not rejected by the
                // duplicate check in AddProductionItemToProdList.
                if (TrnMainBaseModelObj.ProdList?.Count > 0)
                {
                    TrnMainBaseModelObj.ProdList.Remove(ProductionTrnProdObj);
                }
            }
        }





        #region barcode choose method
        /// <summary>
        /// Reads the barcodes of the given item code as JSON and either takes one directly or lets
        /// the user pick one from a dialog.
        /// </summary>
        private void SelectBarcode(string value)
        {
            List<BarcodeSelectModel> barcodeSelModel = JsonConvert.DeserializeObject<List<BarcodeSelectModel>>(new VehicleDataAccess().GetBarcodeListJson(value));
            // With barcode details off, or with a single barcode, the first barcode is taken
            // without a dialog. An item with no barcode leaves none.
            if (GlobalSetting.GblEnableBarcodeDetails == 0 || barcodeSelModel.Count == 1)
            {
                // This writes the backing field directly, so no BARCODE change is raised on this
                // path.
                _BARCODE = barcodeSelModel.FirstOrDefault()?.BCODE;
                return;
            }
            // With several barcodes the dialog shows the item's PRATE_A, and the rate column is
            // visible only for voucher types in PRateVouchers.
            if (barcodeSelModel.Count > 1)
            {
                ChooseItemViewModel<BarcodeSelectModel> itemPopup = new ChooseItemViewModel<BarcodeSelectModel>(barcodeSelModel) { PRATE = _ProductionItem.PRATE_A, PRateVisible = TransactionValidator.PRateVouchers.Any(x => x == TrnMainBaseModelObj.VoucherType) };
                ItemChooseDialog dlg = new ItemChooseDialog(false) { Title = "Barcode Selection", DataContext = itemPopup };
                if (dlg.ShowDialog() == true)
                {
                    BarcodeSelectModel awxd = itemPopup.SelectedItem;
                    // The chosen barcode also sets colour and size on ProductionItem when barcode
                    // details are on, along with the rate string and the produced quantity string.
                    BARCODE = awxd.BCODE;
                    if (GlobalSetting.GblEnableBarcodeDetails == 1)
                    {
                        ProductionItem.COLOR = awxd.COLOR ?? string.Empty;
                        ProductionItem.SIZE = awxd.SIZE ?? string.Empty;
                    }

                    if (TransactionValidator.PRateVouchers.Any(x => x == TrnMainBaseModelObj.VoucherType))
                    {
                        ProductionTrnProdObj.ALTRATESTR = itemPopup.PRATE.ToString();
                    }
                    ProductionTrnProdObj.ALTQTY_INSTR = awxd.Quantity.ToString();
                    // After a 10 ms delay, a task resets the issue-side entry fields (productObj,
                    // BARCODE, SelectedProduct) and returns focus to the item code.
                    Task.Run(async () =>
                    {
                        await Task.Delay(10);
                        productObj = new Product();
                        BARCODE = null;
                        isVehicle = false;
                        SelectedProduct = null;
                        FocusedElement = (short)FocusElements.ItemCode;
                    });


                }
                // Cancelling the dialog leaves the barcode as it was; with barcode details on and
                // no barcodes found, neither branch runs and nothing changes.
                return;
            }
        }
        #endregion
        #endregion
    }
}
