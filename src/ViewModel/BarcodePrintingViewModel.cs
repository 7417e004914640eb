/*
 * Backs a sticker-printing screen that collects rows in BPList and prints them. Rows come from a
 * stored voucher picked by the two-letter prefix in Voucherprefix (through LoadList, via the load
 * and add-voucher commands), from a supplier browse, or one at a time from the item editor. In the
 * editor, setting SelectedProduct fills BPObj, loads the item's barcodes and selects the first,
 * and ExecuteAddItem then validates BPObj and appends it. A scanned code runs ExecuteBarcode,
 * which drives that same editor. Printing uses a raw-printer template file when one exists, and
 * otherwise a DataTable handed to PrintBarcodeStickers.
 */
using ImsPosLibrary.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows;
using Dapper;
using Syncfusion.UI.Xaml.Grid;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Models;
using ImsPosLibraryCore.Helper;
using POS.Models;
using Item = ImsPosLibraryCore.Models.Item;
using ImsPosLibrary;
using RawPrintFunctions;

namespace POS.ViewModel
{

    class BarcodePrintingViewModel : BaseViewModel
    {
        /// <summary>
        /// Values start at 1, so FocusedElement = 0 means no focus request is pending.
        /// </summary>
        public enum FocusElements : int
        {
            vchrNo = 1,
            itemCode,
            barcode,
            price,
            printQty
        }

        /// <summary>
        /// Both price setters use this to turn a base rate into the rate for the current rate
        /// group.
        /// </summary>
        ProductSaveAndUpdate psu = new ProductSaveAndUpdate();
        private ObservableCollection<Object> _voucharList;
        dynamic _selectedVouchar;
        /// <summary>
        /// Voucher number whose rows were last loaded into BPList; ExecuteAddVoucher compares
        /// against it so the same voucher's rows are not loaded twice. ExecuteClear sets it to a
        /// single space, which no real voucher number matches.
        /// </summary>
        string vchrnoCheck;
        short _FocusedElement;
        bool _PriceTagCheck;
        BarcodePrintingModel _SelectedBPRow;
        BarcodePrintingModel _BPObj;
        Models.BarcodeModel _SelectedBarcode;
        Item _SelectedProduct;
        ObservableCollection<Item> _productList;
        ObservableCollection<BarcodePrintingModel> _BPList;
        ObservableCollection<Models.BarcodeModel> _BarcodeList;
        ObservableCollection<string> _SelectedVoucherList;
        string _GRNNO;
        /// <summary>
        /// Picks the tables read by GetVoucharlist and LoadList, and voucher numbers are filtered
        /// by their first two characters against it.
        /// </summary>
        string _voucherprefix = "PI";

        public string Voucherprefix
        {
            get { return _voucherprefix; }
            set { _voucherprefix = value; OnPropertyChanged("Voucherprefix"); }
        }
        bool _ItemBarcodeCheck = true;

        /// <summary>
        /// Read from the database on first access and cached; ModeChanged replaces it when the
        /// prefix changes.
        /// </summary>
        public ObservableCollection<Object> voucharList
        {
            get
            {
                if (_voucharList == null)
                {
                    _voucharList = GetVoucharlist();
                }

                return _voucharList;
            }
            set { _voucharList = value; OnPropertyChanged("voucharList"); }
        }

        public ObservableCollection<object> GetVoucharlist()
        {
            // Table map: "GR" reads GRNMAIN, "PO" reads RMD_ORDERMAIN, "OP" reads OPMAIN, and any
            // other prefix, including "PI" and "DM", reads RMD_TRNMAIN.
            string table = "RMD_TRNMAIN";
            if (Voucherprefix == "GR")
                table = "GRNMAIN";
            else if (Voucherprefix == "PO")
                table = "RMD_ORDERMAIN";
            else if (Voucherprefix == "OP")
                table = "OPMAIN";
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                con.Open();

                // VNO drops the first two characters of VCHRNO, e.g. "PI1025" gives "1025". Only
                // vouchers of the current fiscal year whose first two characters equal the prefix
                // are listed.
                string query = "SELECT RIGHT(VCHRNO,LEN(VCHRNO)-2) VNO, VCHRNO,DIVISION,PhiscalId,TRNDATE,TRNTIME,TRNUSER,TRNAC,BSDATE,POSTUSER,POST,EDITUSER,EDATE FROM " + table + " WHERE LEFT(VCHRNO,2) =left(@PREFIX,2) and PhiscalID = @PHISCALID";

                // Dapper's untyped Query yields dynamic rows, so VCHRNO is later read through the
                // dynamic selectedVouchar at run time.
                return new ObservableCollection<Object>(con.Query(query, new
                {
                    PREFIX = Voucherprefix,
                    PHISCALID = GlobalClass.CurFiscalYear.PhiscalID
                }));
            }
        }
        public dynamic selectedVouchar
        {
            get
            {
                return _selectedVouchar;

            }
            set { _selectedVouchar = value; OnPropertyChanged("selectedVouchar"); }
        }

        public short FocusedElement
        {
            get { return _FocusedElement; }
            set { _FocusedElement = value; OnPropertyChanged("FocusedElement"); }
        }
        public bool ItemBarcodeCheck
        {
            get { return _ItemBarcodeCheck; }
            set { _ItemBarcodeCheck = value; OnPropertyChanged("ItemBarcodeCheck"); }
        }
        public bool PriceTagCheck
        {
            get { return _PriceTagCheck; }
            set { _PriceTagCheck = value; OnPropertyChanged("PriceTagCheck"); }
        }
        public string GRNNO
        {
            get { return _GRNNO; }
            set { _GRNNO = value; OnPropertyChanged("GRNNO"); }
        }
        public BarcodePrintingModel SelectedBPRow
        {
            get
            {
                return _SelectedBPRow;

            }
            set { _SelectedBPRow = value; OnPropertyChanged("SelectedBPRow"); }
        }
        public BarcodePrintingModel BPObj
        {
            get
            {
                return _BPObj;

            }
            set { _BPObj = value; OnPropertyChanged("BPObj"); }
        }
        public BarcodeModel SelectedBarcode
        {
            get
            {
                return _SelectedBarcode;

            }
            set
            {

                // A non-null barcode needs BPObj and SelectedProduct to be set, since both are
                // read here; the product setter ensures this when it selects the first barcode.
                // The price replaces the one the product setter computed: the barcode's SRATE goes
                // through the rate group and, for a VAT item, is multiplied by 1 + VATRate, e.g.
                // 200 with a rate of 0.1 gives 220. Setting null leaves BPObj untouched.
                _SelectedBarcode = value; if (value != null)
                {
                    BPObj.Barcode = value.BCODE;
                    BPObj.Size = value.SIZE;
                    BPObj.Color = value.COLOR;
                    BPObj.Price = psu.GetRateGroupRate(SelectedProduct.MCODE, value.SRATE)* (SelectedProduct.ISVAT ? (1 + GlobalSetting.VATRate) : 1);
                }
                OnPropertyChanged("SelectedBarcode");
            }
        }

        public Item SelectedProduct
        {
            get
            {
                return _SelectedProduct;

            }
            set
            {
                // Choosing the same product again returns here without reloading barcodes or
                // raising a change, so edits in BPObj survive.
                if (_SelectedProduct == value)
                    return;
                // A null product leaves BPObj and BarcodeList as they are; callers clear those
                // separately.
                _SelectedProduct = value; if (value != null)
                {
                    if (BPObj == null)
                        BPObj = new BarcodePrintingModel();
                    BPObj.MCODE = SelectedProduct.MCODE;
                    BPObj.ItemCode = SelectedProduct.MENUCODE;
                    BPObj.ItemName = SelectedProduct.DESCA;
                    // Provisional price from the item's own rate, replaced below when the item has
                    // at least one active barcode.
                    BPObj.Price = psu.GetRateGroupRate(SelectedProduct.MCODE, SelectedProduct.RATE)* (SelectedProduct.ISVAT ? (1 + GlobalSetting.VATRate) : 1);
                    BarcodeList = GetBarcodeList(SelectedProduct.MCODE);
                    // Selecting the first barcode runs the SelectedBarcode setter, which refills
                    // barcode, size, color and price.
                    if(BarcodeList.Count > 0)
                        SelectedBarcode = BarcodeList.First();
                }
                OnPropertyChanged("SelectedProduct");
            }
        }

        /// <summary>
        /// The item list is read once on first access and kept for the life of the view model.
        /// </summary>
        public ObservableCollection<Item> ProductList
        {
            get
            {
                if (_productList == null)
                {
                    _productList = GetItemlist();
                }

                return _productList;
            }
            set { _productList = value; OnPropertyChanged("ProductList"); }
        }
        public ObservableCollection<BarcodePrintingModel> BPList
        {
            get
            {
                return _BPList;

            }
            set { _BPList = value; OnPropertyChanged("BPList"); }
        }
        public ObservableCollection<Models.BarcodeModel> BarcodeList
        {
            get
            {
                return _BarcodeList;

            }
            set { _BarcodeList = value; OnPropertyChanged("BarcodeList"); }
        }
        public ObservableCollection<string> SelectedVoucherList
        {
            get
            {
                return _SelectedVoucherList;

            }
            set { _SelectedVoucherList = value; OnPropertyChanged("SelectedVoucherList"); }
        }
        public RelayCommand BarcodeCommand
        {
            get
            {

                // Each read returns a new command wrapping ExecuteBarcode.
                return new RelayCommand(ExecuteBarcode);
            }
        }
        public RelayCommand LoadCommand { get; set; }
        public RelayCommand AddVoucherCommand { get; set; }
        public RelayCommand AddItemCommand { get; set; }
        public RelayCommand ClearCommand { get; set; }
        public RelayCommand PrintBarcodeCommand { get; set; }
        public RelayCommand LoadGridData { get; set; }
        public RelayCommand BrowseCommand
        {
            get
            {
                return new RelayCommand(SupplierWiseItemListing);
            }
        }

        public RelayCommand ModeChangedCommand
        {
            get
            {
                return new RelayCommand(ModeChanged);
            }
        }
        public BarcodePrintingViewModel()
        {
            LoadCommand = new RelayCommand(ExecuteLoadCommand);
            AddItemCommand = new RelayCommand(ExecuteAddItem);
            AddVoucherCommand = new RelayCommand(ExecuteAddVoucher);
            ClearCommand = new RelayCommand(ExecuteClear);
            PrintBarcodeCommand = new RelayCommand(ExecutePrintBarcode);
            LoadGridData = new RelayCommand(ExecuteGridLoad);
            // Running the clear at construction creates SelectedVoucherList and BPList before the
            // view binds, so later Add calls have a list to add to.
            ExecuteClear(null);
        }

        /// <summary>
        /// obj is the scanned or typed code, matched case-insensitively against the inherited
        /// BarcodeList. No match warns and returns, one match selects that item, and several
        /// matches are settled through MultiItemBarcodeViewModel, whose selectedItem picks the
        /// item; if none is picked nothing changes.
        /// </summary>
        void ExecuteBarcode(object obj)
        {
            if (obj != null)
            {
                var result = base.BarcodeList.Where(x => string.Equals(x.BCODE, obj.ToString(), StringComparison.CurrentCultureIgnoreCase));
                if (result.Count() == 0)
                {
                    MessageBox.Show("Invalid Barcode", "IMS - POS", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                else if (result.Count() > 1)
                {
                    ImsPosLibrary.ViewModel.MultiItemBarcodeViewModel mbvm = new ImsPosLibrary.ViewModel.MultiItemBarcodeViewModel(obj.ToString(), 3);
                    if (mbvm.selectedItem != null && !string.IsNullOrEmpty(mbvm.selectedItem.MCODE.ToString()))
                    {
                        var r = base.BarcodeList.First(x => string.Equals(x.BCODE, obj.ToString(), StringComparison.CurrentCultureIgnoreCase) && x.MCODE == mbvm.selectedItem.MCODE);
                        // SelectedProduct has to be set before SelectedBarcode: the product setter
                        // replaces BarcodeList and selects its first entry, and the next line then
                        // picks the scanned code from that new list, this time with a
                        // case-sensitive match.
                        SelectedProduct = ProductList.FirstOrDefault(x=> x.MCODE == r.MCODE);
                        SelectedBarcode = BarcodeList?.FirstOrDefault(x => x.BCODE == r.BCODE);
                    }
                }
                else {
                    var r = base.BarcodeList.First(x => string.Equals(x.BCODE, obj.ToString(), StringComparison.CurrentCultureIgnoreCase));
                    SelectedProduct = ProductList.FirstOrDefault(x => x.MCODE == r.MCODE);
                    SelectedBarcode = BarcodeList?.FirstOrDefault(x => x.BCODE == r.BCODE); }
            }
        }
       void ModeChanged(object obj) {
            // An unrecognised mode name keeps the current prefix but still reloads the voucher
            // list; a null obj throws here.
            switch (obj.ToString())
            {
                case "Purchase":
                    _voucherprefix = "PI";
                    break;
                case "GRN":
                    _voucherprefix = "GR";
                    break;
                case "PO":
                    _voucherprefix = "PO";
                    break;
                case "OP":
                    _voucherprefix = "OP";
                    break;
                case "DM":
                    _voucherprefix = "DM";
                    break;
            }
            // The reload is needed because voucharList only queries on first access.
            voucharList = GetVoucharlist();
        }
        void SupplierWiseItemListing(object obj)
        {
            // Opens the purchase-order browse in barcode-print mode; if it returns any products,
            // BPList is replaced by them, each marked for printing, and SelectedVoucherList is
            // left unchanged.
            var PurchaseObj = new PurchaseOrderEntryViewModel(VoucherTypeEnum.BarcodePrint);
            PurchaseObj.browseCommand.Execute(null);
            if (PurchaseObj.TrnMainBaseModelObj.ProdList.Count > 0)
                BPList = new ObservableCollection<BarcodePrintingModel>(PurchaseObj.TrnMainBaseModelObj.ProdList.Select(x => new BarcodePrintingModel { MCODE = x.MCODE, Barcode = x.BC, ItemCode = x.MENUCODE, ItemName = x.ITEMDESC, Price = x.SPRICE, Print = true, Quantity = Convert.ToInt32(x.Quantity) }));
        }
        void ExecuteGridLoad(object obj)
        {
            if (SelectedBPRow != null)
            {
                // The row is copied into the editor and removed from the grid, so it appears again
                // only when Add Item is run.
                // SingleOrDefault throws if two products share the MCODE.
                SelectedProduct = ProductList.SingleOrDefault(x => x.MCODE == SelectedBPRow.MCODE);
                // BPObj is replaced after SelectedProduct runs, so the row's own price, barcode
                // and quantity win over the values the setter filled in.
                BPObj = GParse.CopyPropertyValues(SelectedBPRow, new BarcodePrintingModel()) as BarcodePrintingModel;
                BPList.Remove(SelectedBPRow);
            }
        }
        void ExecutePrintBarcode(object obj)
        {
            try
            {
                if (MessageBox.Show("Do you want to print Barcodes for selected Items?", GlobalClass.AppName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
                if (BPList.Count == 0)
                    return;
                // The template is looked up in the process's current directory, and PriceTagCheck
                // picks the price variant.
                string filename = Path.Combine(Environment.CurrentDirectory, PriceTagCheck ? "StickerFormat_Price.zpl" : "StickerFormat.zpl");
                if (File.Exists(filename))
                {
                    var data = File.ReadAllLines(filename);
                    // The first template line is the printer name and the rest is the body; any
                    // later line identical to the first is also left out. An empty file makes
                    // data[0] throw, which the catch below reports.
                    string pname = data[0];
                    string text = string.Empty;
                    foreach (var str in data)
                        if (str != pname) text += str + Environment.NewLine;
                    // Each row marked Print is sent Quantity times, one raw job per sticker, so a
                    // quantity of 0 sends nothing; rows with quantities 3 and 2 give five jobs.
                    foreach (var item in BPList)
                        if (item.Print)
                            for (int i = 0; i < item.Quantity; i++)
                            {
                                // Price is written with two decimals, e.g. 5 becomes "5.00". A
                                // null value passed to string.Replace removes that placeholder
                                // from the sticker.
                                string lca = text.Replace("{ItemCode}", item.ItemCode)
                                .Replace("{ItemName}", item.ItemName)
                                .Replace("{Price}", item.Price.ToString("#0.00"))
                                .Replace("{Barcode}", item.Barcode)
                                .Replace("{CompanyName}", GlobalClass.company.NAME)
                                .Replace("{Batch}", item.Batch)
                                .Replace("{MfgDate}", item.MFGDATE)
                                .Replace("{ExpDate}", item.EXPDATE)
                                .Replace("{Size}",item.Size)
                                .Replace("{Color}",item.Color);
                                RawPrinterHelper.SendStringToPrinter(pname, lca, "Test");
                            }
                    // With a template present, the DataTable path below is skipped.
                    return;
                }
                // Without a template, each printable item becomes one DataTable row with its
                // Quantity as a column for PrintBarcodeStickers; no column types are given, so
                // every column is untyped.
                DataTable dt = new DataTable();
                dt.Columns.Add("Barcode");
                dt.Columns.Add("Price");
                dt.Columns.Add("Quantity");
                dt.Columns.Add("ItemName");
                dt.Columns.Add("ItemCode");
                dt.Columns.Add("Batch");
                dt.Columns.Add("MfgDate");
                dt.Columns.Add("ExpDate");
                dt.Columns.Add("Size");
                dt.Columns.Add("Color");
                foreach (var item in BPList)
                {
                    if (item.Print)
                    {
                        DataRow dr = dt.NewRow();

                        dr["Barcode"] = item.Barcode;
                        dr["Quantity"] = item.Quantity;
                        dr["ItemName"] = item.ItemName;
                        dr["ItemCode"] = item.ItemCode;
                        dr["Batch"] = item.Batch;
                        dr["MfgDate"] = item.MFGDATE;
                        dr["ExpDate"] = item.EXPDATE;
                        dr["Price"] = item.Price.ToString("#0.00");
                        dr["Size"] = item.Size;
                        dr["Color"] = item.Color;

                        dt.Rows.Add(dr);
                    }
                }
                PrintBarcodeStickers pb = new PrintBarcodeStickers(PriceTagCheck);
                pb.PrintStickers1(dt);
            }
            catch (Exception ex)
            {
                // Reports the innermost exception's message, so failures in file reading or
                // printing end here instead of escaping the command.
                MessageBox.Show(ex.GetBaseException().Message, "IMS - POS", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        void ExecuteClear(object obj)
        {

            // Resets the screen to empty voucher and row lists, with no product, editor row or
            // selected voucher.
            SelectedVoucherList = new ObservableCollection<string>();
            BPList = new ObservableCollection<BarcodePrintingModel>();
            // If no product is selected the setter returns early and BarcodeList is not touched.
            SelectedProduct = null;
            vchrnoCheck = " ";
            // With BPObj null, the next product selection creates a fresh row object.
            BPObj = null;
            this.selectedVouchar = null;
            // Focus goes to the voucher number, then the property returns to 0, so the next
            // request is again a change from 0.
            FocusedElement = (short)FocusElements.vchrNo;
            FocusedElement = 0;
        }
        void ExecuteAddVoucher(dynamic obj)
        {
            if (this.selectedVouchar == null)
                return;
            // A voucher number already in SelectedVoucherList is ignored, so each voucher is added
            // once until the screen is cleared.
            if (SelectedVoucherList.Any(x => x == this.selectedVouchar.VCHRNO))
                return;
            SelectedVoucherList.Add(this.selectedVouchar.VCHRNO);
            // A voucher just loaded by the load command is recorded in the list, but its rows are
            // not added again; in that case the selection also stays in place.
            if (vchrnoCheck == this.selectedVouchar.VCHRNO)
                return;
            foreach (var item in LoadList(this.selectedVouchar.VCHRNO))
            {
                item.Print = true;
                BPList.Add(item);
            }
            vchrnoCheck = this.selectedVouchar.VCHRNO;
            this.selectedVouchar = null;
            FocusedElement = (short)FocusElements.vchrNo;
            FocusedElement = 0;
        }
        /// <summary>
        /// Checks run in order: product, barcode, nonzero price, nonzero quantity. The first
        /// failure shows a message, sends focus to that field and returns.
        /// </summary>
        void ExecuteAddItem(dynamic obj)
        {
            if (SelectedProduct == null)
            {
                MessageBox.Show("Please select the Item...");

                FocusedElement = (short)FocusElements.itemCode;
                FocusedElement = 0;
                return;
            }
            if (SelectedBarcode == null)
            {
                MessageBox.Show("Barcode must be selected...");

                FocusedElement = (short)FocusElements.barcode;
                FocusedElement = 0;
                return;
            }
            if (BPObj.Price == 0)
            {
                MessageBox.Show("Price must be given...");

                FocusedElement = (short)FocusElements.price;
                FocusedElement = 0;
                return;
            }
            if (BPObj.Quantity == 0)
            {
                MessageBox.Show("Please mention the print quantity...");
                FocusedElement = (short)FocusElements.printQty;
                FocusedElement = 0;
                return;
            }
            BPObj.Print = true;
            // BPObj is added by reference and set to null afterwards, so the next product
            // selection builds a new object instead of editing the row now in the grid.
            BPList.Add(BPObj);
            SelectedProduct = null;
            BPObj = null;
            // This may follow BPObj = null because a null barcode does not touch BPObj.
            SelectedBarcode = null;
            BarcodeList.Clear();
            FocusedElement = (short)FocusElements.itemCode;
        }

        void ExecuteLoadCommand(dynamic obj)
        {
            // Unlike Add Voucher, this replaces BPList even when no voucher is selected, leaving
            // it empty, and it does not add to SelectedVoucherList. Recording vchrnoCheck stops a
            // following Add Voucher for the same number from duplicating rows.
            BPList = new ObservableCollection<BarcodePrintingModel>();
            if (this.selectedVouchar == null)
                return;
            foreach (var item in LoadList(this.selectedVouchar.VCHRNO))
            {
                item.Print = true;
                BPList.Add(item);
            }
            vchrnoCheck = this.selectedVouchar.VCHRNO;
        }

        ObservableCollection<Item> GetItemlist()
        {

            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                con.Open();

                // Only active items of TYPE 'A' are listed, sorted by description. RATE is the
                // rate for GlobalClass.DIVISION when one exists, else RATE_A, and the VAT column
                // becomes ISVAT.
                return new ObservableCollection<Item>(con.Query<Item>(@"Select MENUCODE,m.MCODE,DESCA,BARCODE,BASEUNIT UNIT,PRATE_A PRATE,COALESCE(d.RATE_A,m.RATE_A) RATE, VAT ISVAT from menuitem M
                                        left join(select mcode, rate_a from MENUITEM_DIVISIONWISE_RATE where division = @DIVISION) D on M.mcode = D.mcode
                                         where TYPE = 'A' AND IsActive = 1 order by desca", new
                {
                    DIVISION = GlobalClass.DIVISION
                }));
            }
        }
        ObservableCollection<BarcodePrintingModel> LoadList(string vchrno)
        {
            // Every prefix except "PO" gets batch and date columns, with dates as mm/dd/yyyy text
            // from style 101; order lines get none.
            var priceInclusive = Voucherprefix == "PO" ? "" : ",TP.BATCH, CONVERT(VARCHAR(10), TP.MFGDATE, 101) MFGDATE,  CONVERT(VARCHAR(10), TP.EXPDATE, 101) EXPDATE";
            // Table map: "GR" reads GRNPROD, "PO" reads RMD_ORDERPROD, and every other prefix
            // reads RMD_TRNPROD.
            var tableName = "RMD_TRNPROD";
            if (Voucherprefix == "GR")
                tableName = "GRNPROD";
            else if (Voucherprefix == "PO")
                tableName = "RMD_ORDERPROD";
            // For "DM" only lines with SNO = 1 are read.
            var additionalCheck = Voucherprefix == "DM" ? "AND SNO = 1" : "";
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                con.Open();
                // When a line has no barcode, TP.BC is null and LIKE '%' matches every barcode of
                // the item, giving one row per barcode; DISTINCT drops exact duplicates. Price is
                // the rate-group rate or RATE_A, times 1.13 when the item's VAT flag is 1, cast to
                // two decimals. Quantity comes from REALQTY_IN.
                return new ObservableCollection<BarcodePrintingModel>(con.Query<BarcodePrintingModel>(@"
SELECT DISTINCT TP.MCODE ,MI.MENUCODE ItemCode,MI.DESCA ItemName,ISNULL(TP.BC, B.BCODE) Barcode,COALESCE(BD.SIZE,'') SIZE, COALESCE(BD.COLOR,'') COLOR,
CAST(ISNULL(C.RG_RATE, MI.RATE_A) * (CASE WHEN MI.VAT = 1 THEN 1.13 ELSE 1 END) AS Numeric(18,2)) Price,TP.REALQTY_IN Quantity" + priceInclusive + $@" 
FROM {tableName} AS TP 
INNER JOIN MENUITEM AS MI ON TP.MCODE = MI.MCODE
JOIN BARCODE B ON TP.MCODE = B.MCODE AND B.BCODE LIKE ISNULL(TP.BC, '%') 
LEFT JOIN BARCODE_DETAIL BD ON TP.BC = BD.BARCODE AND TP.MCODE = BD.MCODE
OUTER APPLY dbo.fnGetRateGroup(MI.MCODE, MI.RATE_A, @RateGroupId) C
WHERE TP.VCHRNO = @VCHRNO " + additionalCheck, new
                {
                    VCHRNO = vchrno,
                    RateGroupId = GlobalClass.CurDivision.RATEGROUPID
                }));
            }
        }
        ObservableCollection<POS.Models.BarcodeModel> GetBarcodeList(string mcode)
        {

            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                con.Open();
                // SRATE is the barcode's own rate only when that rate and GblBarcodeWisePrice are
                // both nonzero. Otherwise it is the alternate-unit rate for the barcode's unit
                // when nonzero, else the item's RATE_A. Only active barcodes are returned, and
                // size and color default to empty text.
                return con.Query<POS.Models.BarcodeModel>(@"SELECT B.BCODE, B.UNIT, IIF(ISNULL(B.SRATE,0) = 0 OR @BCRate = 0, 	IIF(ISNULL(UOM.RATE,0) = 0, M.RATE_A, UOM.RATE), B.SRATE) SRATE, COALESCE(BD.SIZE,'') SIZE, COALESCE(BD.COLOR,'') COLOR FROM BARCODE B 
JOIN MENUITEM M ON B.MCODE = M.MCODE 
LEFT JOIN BARCODE_DETAIL BD ON B.BCODE = BD.BARCODE AND B.MCODE = BD.MCODE
LEFT JOIN MULTIALTUNIT UOM ON B.UNIT = UOM.ALTUNIT AND B.MCODE = UOM.MCODE
WHERE M.MCODE = @mcode AND B.ISACTIVE = '1'", new
                {
                    mcode = mcode,
                    BCRate = GlobalSetting.GblBarcodeWisePrice
                }).ToObservableCollection();
               
            }
        }
    }
}
