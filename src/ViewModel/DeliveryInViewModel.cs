/*
 * Drives a WPF entry screen for goods-in and delivery vouchers: a TrnMainBaseModel header holds a
 * ProdList of TrnProd lines, and the party, cost center, VAT and order-reference properties here
 * write straight into that header. Lines reach ProdList by validated single adds (ExecuteAdd), by
 * a CSV or Excel import, or by picking rows from a party-wise order dialog. A line can be pulled
 * back into the entry fields from the grid (ExecuteGridLoad). forSave packs TakenBy and remarks as
 * JSON into REMARKS, may rebuild REFORDBILL from the imported order numbers, and hands the header
 * to TrnmainSaveAndLoad; LoadVoucher and the Excel import unpack that JSON again. The static
 * importMode links the order import to the next save and is cleared by undo and by a successful
 * save.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Controls.PartyWiseItemList;
using POS.Library;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using static Dapper.SqlMapper;

namespace POS.ViewModel
{
    public class DeliveryInViewModel : ucEntryPartViewModel, ITrnmainBaseModel
    {
        /// <summary>
        /// Set to 1 after each successful add and back to 0 by forUndo.
        /// </summary>
        public int FocusIndexAfterAddClick = 0;
        /// <summary>
        /// Each assignment reapplies the VAT flag to every existing line and recalculates the bill
        /// right away, so toggling affects lines already entered; the backing field starts as true.
        /// </summary>
        public bool IsVatBill { get => _IsVatBill; set { _IsVatBill = value; ExecuteIsVatBill(null); OnPropertyChanged(nameof(IsVatBill)); } }
        public bool ShowDeliveryChoseOption { get => _ShowDeliveryChoseOption; set { _ShowDeliveryChoseOption = value; OnPropertyChanged(nameof(ShowDeliveryChoseOption)); } }
        private string _OrderRefNo;
        public string OrderRefNo
        {
            get
            {
                // Falls back to the header's REFORDBILL whenever the local value is null or empty,
                // so a reference loaded into the header shows up without being assigned here.
                if (String.IsNullOrEmpty(_OrderRefNo))
                    _OrderRefNo = TrnMainBaseModelObj?.REFORDBILL;
                return _OrderRefNo;
            }
            set
            {
                _OrderRefNo = value;
                // Writes through to the header, so assigning null (as forUndo does) clears
                // REFORDBILL as well.
                TrnMainBaseModelObj.REFORDBILL = _OrderRefNo;
                OnPropertyChanged(nameof(OrderRefNo));
            }
        }
        private string _takenBy;
        public string takenBy
        {
            get
            {
                return _takenBy;
            }
            set
            {
                _takenBy = value;
                OnPropertyChanged(nameof(takenBy));
            }
        }
        private string _remarks;
        public string remarks
        {
            get
            {
                return _remarks;
            }
            set
            {
                _remarks = value;
                OnPropertyChanged(nameof(remarks));
            }
        }
        public ICommand OpenSourceFileCommand { get => _OpenSourceFileCommand; set { _OpenSourceFileCommand = value; OnPropertyChanged(nameof(OpenSourceFileCommand)); } }

        /// <summary>
        /// True only for Purchase vouchers; computed on each read from the header's voucher type.
        /// </summary>
        public bool ShowBillFormat
        {
            get => TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.Purchase;
        }

        /// <summary>
        /// With VAT on, each line takes its product's VAT flag, or 1 when the line has no Product
        /// (the value of a new Product with VAT = 1). With VAT off, every line gets 0. When
        /// ProdList is empty, no recalculation happens at all.
        /// </summary>
        private void ExecuteIsVatBill(object obj)
        {
            foreach (TrnProd trnprod in TrnMainBaseModelObj.ProdList)
            {
                if (IsVatBill)
                {
                    trnprod.ISVAT = trnprod.Product?.VAT ?? (new Product() { VAT = 1 }).VAT;
                }
                else
                {
                    trnprod.ISVAT = 0;
                }
                TrnMainBaseModelObj.ReCalculateBill();
            }
        }

        private DataTable _dataTable;

        private string _SelectedCostCenter;
        public string SelectedCostCenter
        {
            get
            {
                // The header's COSTCENTER wins over the local field once the cost center list has
                // been loaded, so the bound value follows vouchers loaded into the header.
                if (TrnMainBaseModelObj.COSTCENTER != null && _CostCenterList != null)
                {
                    _SelectedCostCenter = TrnMainBaseModelObj.COSTCENTER;
                }
                return _SelectedCostCenter;
            }
            set
            {
                _SelectedCostCenter = value;
                // A null assignment only clears the local field and leaves the header's COSTCENTER
                // unchanged.
                if (_SelectedCostCenter != null)
                {
                    TrnMainBaseModelObj.COSTCENTER = _SelectedCostCenter;
                }
                OnPropertyChanged(nameof(SelectedCostCenter));
            }
        }
        private TAcList _SelectedParty;
        public TAcList SelectedParty
        {
            get
            {
                // Resolves the party by matching PARAC against _PartyList; if PARAC names an
                // account missing from the list, the getter returns null even though PARAC is set.
                if (TrnMainBaseModelObj.PARAC != null && _PartyList != null)
                {
                    _SelectedParty = _PartyList.Where(x => x.ACID == TrnMainBaseModelObj.PARAC).FirstOrDefault();
                }
                return _SelectedParty;
            }
            set
            {
                _SelectedParty = value;
                // Both PARAC and TRNAC take the party's ACID; a null assignment leaves both header
                // fields unchanged.
                if (_SelectedParty != null)
                {
                    TrnMainBaseModelObj.PARAC = _SelectedParty.ACID;
                    TrnMainBaseModelObj.TRNAC = _SelectedParty.ACID;
                }
                OnPropertyChanged(nameof(SelectedParty));
            }
        }
        private AlternateUnit _SelectedAltUnit;
        private TrnmainSaveAndLoad _TrnmainSaveAndLoadObj;
        public TrnmainSaveAndLoad TrnmainSaveAndLoadObj
        {
            get => _TrnmainSaveAndLoadObj; set { _TrnmainSaveAndLoadObj = value; OnPropertyChanged(nameof(TrnmainSaveAndLoadObj)); }
        }

        private TrnProd _selectedTrnProd;
        public TrnProd selectedTrnProd
        {
            get
            {
                return _selectedTrnProd;
            }
            set
            {
                _selectedTrnProd = value;
                OnPropertyChanged(nameof(selectedTrnProd));
            }
        }
        private TrnMainBaseModel _TempObj;
        private ObservableCollection<TCostCenter> _CostCenterList;
        public ObservableCollection<TCostCenter> CostCenterList
        {
            get
            {
                // Copied once from StaticCollection on first read, so later changes to the static
                // list are not reflected unless the property is reassigned.
                if (_CostCenterList == null)
                {
                    _CostCenterList = new ObservableCollection<TCostCenter>(StaticCollection.CostcenterList);
                }
                return _CostCenterList;
            }
            set
            {
                _CostCenterList = value;
                OnPropertyChanged(nameof(CostCenterList));
            }
        }
        private ObservableCollection<TWarehouse> _WarehouseList;
        public ObservableCollection<TWarehouse> WarehouseList
        {
            get
            {
                if (_WarehouseList == null)
                {
                    _WarehouseList = new ObservableCollection<TWarehouse>(StaticCollection.WarehouseList);
                }
                return _WarehouseList;
            }
            set
            {
                _WarehouseList = value;
                OnPropertyChanged(nameof(WarehouseList));
            }
        }
        private ObservableCollection<TAcList> _PartyList;
        public ObservableCollection<TAcList> PartyList { get { return _PartyList; } set { _PartyList = value; OnPropertyChanged(nameof(PartyList)); } }

        private ObservableCollection<TrnProd> _TempList;
        public ObservableCollection<object> receiptVoucherList
        {
            get
            {
                // Returns an empty list when vehicle delivery is disabled; otherwise every read
                // opens a new connection and reruns the query, newest TRNDATE first.
                if (GlobalSetting.VehicleDeliveryEnable == 0)
                {
                    return new ObservableCollection<object>();
                }
                using (var con = new System.Data.SqlClient.SqlConnection(GlobalClass.DataConnectionString))
                {
                    return new ObservableCollection<object>(con.Query<object>(" SELECT VCHRNO,TRNDATE,TOTAMNT,BILLTO,REMARKS FROM ACCMAIN ORDER BY TRNDATE DESC"));
                }
            }
            
        }
        private bool _enableOnAddClick;
        public bool enableOnAddClick
        {
            get { return _enableOnAddClick; }
            set
            {
                _enableOnAddClick = value;
                OnPropertyChanged(nameof(enableOnAddClick));
            }
        }
        private ICommand _OpenSourceFileCommand;
        public RelayCommand ImportCSVCommand { get; set; }
        private bool _ShowDeliveryChoseOption;
        public RelayCommand AddVehiclesDetailsCommand
        {
            get
            {
                // A new RelayCommand is built on every read of the property.
                return new RelayCommand(ExecuteAddVehiclesDetailsCommand);
            }
        }
        private ObservableCollection<object> _receiptVoucherList;

        /// <summary>
        /// The header with an empty ProdList is created before the commands and party list, which
        /// depend on it. The party list starts as a copy of SupplierList and is swapped later by
        /// RepositoryChanged.
        /// </summary>
        public DeliveryInViewModel(VoucherTypeEnum vouchertype) : base(vouchertype)
        {
            this.JournalType = vouchertype;
            TrnMainBaseModelObj = new TrnMainBaseModel(vouchertype)
            {
                ProdList = new ObservableCollection<TrnProd>()
            };
            this.AddCommand = new RelayCommand(ExecuteAdd);
            this.ImportCSVCommand = new RelayCommand(ExecuteImportCSV);
            this._PartyList = new ObservableCollection<TAcList>(this.SupplierList);
            // Called once per view model, before the party dialog view model is wired up.
            ieda.CreateDefaultDeliveryWarehouse();
            this.VehiclesDetailEntryCommand = new RelayCommand(ExecuteVehiclesDetailEntryCommand);

            vmPartyMaster = new PartyMasterDialogViewModel();
            vmPartyMaster.PropertyChanged += VmLedgerAccount_PropertyChanged;
			// Wholesale mode is fixed from the global setting at construction: a value of 1 gives
			// true, any other value gives false.
			this.TrnMainBaseModelObj.IsWholesale = GlobalSetting.OnlyWholesaleRateInBackend == 1;
        }
        /// <summary>
        /// Static, so the value is shared by every instance of this view model. It is set to
        /// "PurchaseOrderWise" by the order import, and forSave reads it together with
        /// POrderWiseIsChecked.
        /// </summary>
        private static string importMode = "";
        public static bool BooleanTrue = true, BooleanFalse = false;
        #region overrides
        private bool _IsVatBill = true;
        private bool _WareHouseEnabled = true;
        public bool WareHouseEnabled
        {
            get { return _WareHouseEnabled; }
            set
            {
                _WareHouseEnabled = value;
                OnPropertyChanged(nameof(WareHouseEnabled));
            }
        }
        private bool _POrderWiseIsChecked;
        /// <summary>
        /// Checking this box clears the other option through its backing field, which keeps that
        /// option's setter from running. It then opens the order import immediately. Unchecking
        /// only raises the notification.
        /// </summary>
        public bool POrderWiseIsChecked
        {
            get => _POrderWiseIsChecked;
            set
            {
                _POrderWiseIsChecked = value;
                if (_POrderWiseIsChecked)
                {
                    _TTableWiseIsChecked = false;
                    OnPropertyChanged(nameof(TTableWiseIsChecked));
                    // If no party is selected, the import resets this property to false, which
                    // re-enters this setter with false and only raises the notification.
                    ImportPurchaseOrderWiseItem();
                }
                OnPropertyChanged(nameof(POrderWiseIsChecked));
            }
        }
        private bool _TTableWiseIsChecked;
        /// <summary>
        /// Mirrors POrderWiseIsChecked: checking this box clears the order-wise option through its
        /// backing field, without triggering an import.
        /// </summary>
        public bool TTableWiseIsChecked
        {
            get => _TTableWiseIsChecked;
            set
            {
                _TTableWiseIsChecked = value;
                if (_TTableWiseIsChecked)
                {
                    _POrderWiseIsChecked = false;
                    OnPropertyChanged(nameof(POrderWiseIsChecked));
                }
                OnPropertyChanged(nameof(TTableWiseIsChecked));
            }
        }
     
        public override void SaveMethod(object obj)
        {
            forSave();
        }

        /// <summary>
        /// Runs the checks in order: party selected, then the expiry date for Purchase, then the
        /// return quantity for PurchaseReturn, then expiry validity. Any failure shows a message
        /// and returns before base.ExecuteAdd, so no line is added.
        /// </summary>
        protected override void ExecuteAdd(object obj)
        {
            try
            {
                if (SelectedParty== null)
                {
                    MessageBox.Show("Party is not selected. Please select a Party from the list.", FormTitle + " [ExecuteAdd]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    // The focus index is set to the field to correct and then reset to 0; the same
                    // pattern repeats for the other checks below.
                    FocusedElement = 5;
                    FocusedElement = 0;
                    return;
                }
                if(JournalType == VoucherTypeEnum.Purchase && productObj.REQEXPDATE == 1)
                {
                    if (!TrnProdObj.EXPDATE.HasValue)
                    {
                        MessageBox.Show("Invalid expiry date. Please enter valid expiry date and try again", FormTitle + " [ExecuteAdd]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        FocusedElement = 17;
                        FocusedElement = 0;
                        return;
                    }
                }
                if (JournalType == VoucherTypeEnum.PurchaseReturn)
                {
                    using (var con = new System.Data.SqlClient.SqlConnection(GlobalClass.DataConnectionString))
                    {
                        // Looks up the quantity of this item on the referenced bill, counting only
                        // rows with ADDTIONALROW = 0, as the upper limit for the return. Example:
                        // 10 delivered and "12" entered gives 12 > 10, so the add is refused.
                        var b = con.ExecuteScalar<decimal>("SELECT quantity FROM INVPROD WHERE ADDTIONALROW=0 AND MCODE = @MCODE AND VCHRNO= @REFBILL",new { MCODE =  TrnProdObj.MCODE, REFBILL = TrnMainBaseModelObj.REFBILL });
                        // ALTQTY_INSTR is text; a non-numeric value makes Convert.ToDecimal throw,
                        // and the outer catch reports it in a message box.
                        if (Convert.ToDecimal(TrnProdObj.ALTQTY_INSTR) > b)
                        {
                            MessageBox.Show("Return Quantity exceed the Deliver Quantity", FormTitle + " [ExecuteAdd]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            FocusedElement = 14;
                            FocusedElement = 0;
                            return;
                        }
                    }
                }
                if(TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.Purchase && productObj.REQEXPDATE==1)
                {
                    if (!TrnProdObj.EXPDATE.HasValue)
                    {
                        MessageBox.Show("Selected product requires Expiry Date to be entered. Please enter expiry date and try again.",FormTitle + " [ExecuteAdd]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    else
                    if (TrnProdObj.EXPDATE.Value.Date <= GlobalClass.ServerDate)
                    {
                        MessageBox.Show("Invalid Expiry Date. Expiry date must be a Future date.",FormTitle + " [ExecuteAdd]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;

                    }
                    else
                    {
                        TrnProdObj.EXPDATE = TrnProdObj.EXPDATE.Value.Date;
                    }
                }
                // After the base add, the add button is disabled and the focus index moves to 1;
                // forUndo restores both for the next voucher.
                base.ExecuteAdd(obj);
                enableOnAddClick = false;
                FocusIndexAfterAddClick = 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Goods Received", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion
        /// <summary>
        /// Needs New mode and a selected party. With the order-wise option checked, it opens the
        /// order picker instead of reading a file.
        /// </summary>
        private void ExecuteImport(object obj)
        {
            if (_action.Mode() != ButtonAction.New) { MessageBox.Show("Please, Click New To Import... ", "ALERT"); return; }
            if (SelectedParty == null) { MessageBox.Show("Please choose the Party Name ..", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Error); return; }

            if (_POrderWiseIsChecked)
            {
                ImportPurchaseOrderWiseItem();
                return;
            }
            ImportFile import = new ImportFile();
            import.GetExcelDatasToList();
            // ProdList is replaced only when the import reports a loadable list, but TotalQuantity
            // is recomputed either way.
            if (import.LoadList)
            {
                this.TrnMainBaseModelObj.ProdList = import.MatchedProductList;
            }
            TrnMainBaseModelObj.TotalQuantity = TrnMainBaseModelObj.ProdList.Sum(x => x.Quantity);
            try
            {
                // Expects the JSON shape written by forSave; plain text or any other parse failure
                // falls back to showing the raw REMARKS as remarks.
                dynamic d = Newtonsoft.Json.Linq.JObject.Parse(TrnMainBaseModelObj.REMARKS);
                takenBy = d.TakenBy;
                remarks = d.REMARKS;
            }
            catch (Exception ex)
            {
                remarks = TrnMainBaseModelObj.REMARKS;
            }
            // Clears the entry fields so the next manual add starts empty.
            TrnProdObj = new TrnProd();
            productObj = new Product();
            BARCODE = null;
            EditEnabled = true;
        }
        /// <summary>
        /// Needs New mode and a selected party. After CsvToProdList fills the lines, each line's
        /// Quantity is moved into both inward fields and the outward quantities are zeroed.
        /// Example: Quantity 5 gives REALQTY_IN 5 and ALTQTY_IN 5, with no unit conversion applied.
        /// </summary>
        private void ExecuteImportCSV(object obj)
        {
            if (_action.Mode() != ButtonAction.New) { MessageBox.Show("Please, Click New To Import... ", "ALERT"); return; }
            if (SelectedParty == null) { MessageBox.Show("Please insert the Party Name ..", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Error); return; }
            this.CsvToProdList();
            foreach (TrnProd trnprod in TrnMainBaseModelObj.ProdList)
            {
                trnprod.REALQTY_IN = trnprod.Quantity;
                trnprod.ALTQTY_IN = trnprod.Quantity;
                trnprod.RealQty = 0;
                trnprod.AltQty = 0;
            }
        }

        /// <summary>
        /// Copies header fields from _TempObj, which getTrnMainList must have filled first.
        /// </summary>
        public void valueOfTrnMainsToImport()
        {
            TrnMainBaseModelObj.DIVISION = _TempObj.DIVISION;
            TrnMainBaseModelObj.TOTAMNT = _TempObj.TOTAMNT;
            TrnMainBaseModelObj.PARAC = _TempObj.PARAC;
            TrnMainBaseModelObj.COSTCENTER = _TempObj.COSTCENTER;
            TrnMainBaseModelObj.NETAMNT = _TempObj.NETAMNT;
            TrnMainBaseModelObj.TRNMODE = _TempObj.TRNMODE;
            TrnMainBaseModelObj.BILLTO = _TempObj.BILLTO;
            TrnMainBaseModelObj.BILLTOADD = _TempObj.BILLTOADD;
            TrnMainBaseModelObj.REMARKS = _TempObj.REMARKS;
            TrnMainBaseModelObj.VMODE = _TempObj.VMODE;

            TrnMainBaseModelObj.TRN_DATE = _TempObj.TRN_DATE;
            TrnMainBaseModelObj.BS_DATE = _TempObj.BS_DATE;
            TrnMainBaseModelObj.PhiscalID = _TempObj.PhiscalID;
           

            TrnMainBaseModelObj.STAMP = _TempObj.STAMP;
            TrnMainBaseModelObj.EditUser = _TempObj.EditUser;
            TrnMainBaseModelObj.TERMINAL = _TempObj.TERMINAL;
            TrnMainBaseModelObj.EDATE = _TempObj.EDATE;
            TrnMainBaseModelObj.TRNAC = _TempObj.TRNAC;
            // Single throws unless exactly one entry in PartyList has the source PARAC. The
            // SelectedParty setter then writes the same ACID back into PARAC and TRNAC.
            SelectedParty = PartyList.Single(x => x.ACID == _TempObj.PARAC);
            SelectedCostCenter = _TempObj.COSTCENTER;
        }
        /// <summary>
        /// Replays each source line through the entry fields: setting SelectedProduct is relied on
        /// to load productObj, whose alternate units are then searched by the line's UNIT.
        /// </summary>
        public void valueofTrnProdsToImport()
        {
            foreach (TrnProd item in _TempList)
            {
                this.SelectedProduct = item.MCODE;
                this.SelectedAltUnit = productObj.AlternateUnits.Where(x => x.ALTUNIT == item.UNIT).FirstOrDefault();
                TrnProdObj.Quantity = item.Quantity;
                TrnProdObj.WAREHOUSE = item.WAREHOUSE;
                TrnProdObj.COSTCENTER = TrnMainBaseModelObj.COSTCENTER;
                // Converts the entered quantity into base units through the unit's CONFACTOR.
                // Example: 2 of a unit with CONFACTOR 12 gives REALQTY_IN 24, while ALTQTY_IN
                // stays 2.
                TrnProdObj.REALQTY_IN = SelectedAltUnit.CONFACTOR * item.Quantity;
                TrnProdObj.ALTQTY_IN = item.Quantity;
                TrnProdObj.BC = item.BC;
                TrnMainBaseModelObj.ProdList.Add(TrnProdObj);
            }

        }

        /// <summary>
        /// Resets _TempObj to an empty model before querying. If the lookup fails, including when
        /// Single finds zero or several rows for OrderRefNo, the error is shown and _TempObj stays
        /// empty.
        /// </summary>
        public void getTrnMainList(string TableName)
        {
            _TempObj = new TrnMainBaseModel();

            using (var con = new System.Data.SqlClient.SqlConnection(GlobalClass.DataConnectionString))
            {
                con.Open();

                try
                {

                    string sqlstr = "SELECT * from " + TableName + " WHERE VCHRNO=@VCHRNO";

                    _TempObj = con.Query<TrnMainBaseModel>(sqlstr, new { VCHRNO = OrderRefNo }).Single();

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);

                }
            }
        }

        /// <summary>
        /// Returns every row whose VCHRNO equals OrderRefNo. On error it shows the message and
        /// returns null, so callers must handle null.
        /// </summary>
        public ObservableCollection<TrnProd> getTrnProdList(string TableName)
        {
            using (var con = new System.Data.SqlClient.SqlConnection(GlobalClass.DataConnectionString))
            {
                con.Open();

                try
                {

                    string sqlstr = "SELECT * from " + TableName + " WHERE VCHRNO=@VCHRNO";

                    return new ObservableCollection<TrnProd>(con.Query<TrnProd>(sqlstr, new { VCHRNO = OrderRefNo })); ;

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return null;
                }
            }
        }
        public void TrnMainBaseModelObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // In Edit mode, a change of voucher number undoes the current edit, so the entry state
            // does not carry over to a different voucher.
            if (_action == ButtonAction.Edit && e.PropertyName == nameof(TrnMainBaseModelObj.VoucherNumber))
            {
                ExecuteUndo(null);
            }
        }
        /// <summary>
        /// Moves the selected grid row back into the entry fields and removes it from ProdList. The
        /// next ExecuteAdd then re-adds it with any changes, and TotalQuantity is recomputed
        /// without the row.
        /// </summary>
        protected override void ExecuteGridLoad(object obj)
        {
            if (selectedTrnProd != null)
            {
                TrnProdObj = selectedTrnProd.CopyPropertyValues(new TrnProd()) as TrnProd;
                SelectedProduct = selectedTrnProd.MCODE;
                SelectedAltUnit = productObj.AlternateUnits.Where(x => x.ALTUNIT == selectedTrnProd.ALTUNIT).FirstOrDefault();
                // The barcode is set through its backing field, skipping the BARCODE setter, and
                // the change is then announced by hand.
                _BARCODE = selectedTrnProd.BC;
                OnPropertyChanged(nameof(BARCODE));
                TrnProdObj.ALTRATE = selectedTrnProd.ALTRATE;
                // Quantity text is copied only when the matching numeric quantity is positive, so
                // a zero quantity keeps the fresh entry's default text.
                if (selectedTrnProd.ALTQTY_IN > 0)
                {
                    TrnProdObj.ALTQTY_INSTR = selectedTrnProd.ALTQTY_INSTR;
                }
                if (selectedTrnProd.AltQty > 0)
                {
                    TrnProdObj.AltQtyStr = selectedTrnProd.AltQtyStr;
                }

                TrnMainBaseModelObj.ProdList.Remove(selectedTrnProd);
                TrnMainBaseModelObj.TotalQuantity = TrnMainBaseModelObj.ProdList.Sum(x => x.Quantity);

            }
        }

        public override bool UndoMethod(object obj)
        {
            // SetWarehouse runs on the current entry line before the header is replaced, and
            // forUndo then resets the bound selections against the new empty header.
            SetWarehouse(TrnProdObj);
            TrnMainBaseModelObj = new TrnMainBaseModel(JournalType);
            forUndo();
            return false;
        }
        public override bool LoadVoucher()
        {
            try
            {
                if (base.LoadVoucher())
                {
                    // Runs only after the base load succeeds. The loaded party is checked against
                    // the party list, and SelectedParty is re-raised so its getter resolves the
                    // new PARAC.
                    PartyList.CheckDiscontinuedAccount(TrnMainBaseModelObj?.PARAC);
                    OnPropertyChanged(nameof(SelectedParty));
                    if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.Purchase)
                    {
                        // For Purchase vouchers, each line's QuantityDifference is restored from
                        // its LOYALTY value.
                        TrnMainBaseModelObj.ProdList.ToList().ForEach(x => x.QuantityDifference = x.LOYALTY);
                    }
                    try
                    {
                        // Unpacks the TakenBy/REMARKS JSON written by forSave. A parse failure is
                        // ignored, leaving takenBy and remarks at their previous values.
                        dynamic d = Newtonsoft.Json.Linq.JObject.Parse(TrnMainBaseModelObj.REMARKS);
                        takenBy = d.TakenBy;
                        remarks = d.REMARKS;
                    }
                    catch (Exception ex)
                    {

                    }
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, this.FormTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        public void forUndo()
        {
            this.SelectedParty = null;

            // Cleared through the backing field so the setter does not start an order import
            // during reset.
            this._POrderWiseIsChecked = false;
            OnPropertyChanged(nameof(POrderWiseIsChecked));

            this.SelectedCostCenter = null;
            this.SelectedProduct = null;
            takenBy = null;
            remarks = null;
            this.OrderRefNo = null;

            // The voucher number fields are kept in Edit mode and cleared otherwise.
            if (_action!= ButtonAction.Edit)
            {
                vn = 0;
                VnString = string.Empty;
            }
            selectedTrnProd = new TrnProd();
            productObj = new Product();
            TrnProdObj = new TrnProd();
            WareHouseEnabled = true;
            BARCODE = null;
            importMode = "";
            FocusIndexAfterAddClick = 0;//make default for next delivery in 
            enableOnAddClick = true;
            SetWarehouse(TrnProdObj);
            FocusedElement = 1;
           PartyList?.RemoveDiscontinuedAccount();
            FocusedElement = 0;
        }
        /// <summary>
        /// The party check comes first and the user must confirm. Every line then takes the header
        /// cost center before the save object is built.
        /// </summary>
        public void forSave()
        {

            if (SelectedParty == null)
            {
                MessageBox.Show("Please insert the Party Name ..", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            foreach (TrnProd item in TrnMainBaseModelObj.ProdList)
            {
                item.COSTCENTER = TrnMainBaseModelObj.COSTCENTER;
            }
            TrnmainSaveAndLoadObj = new TrnmainSaveAndLoad(TrnMainBaseModelObj) { ConnString = GlobalClass.TConnectionString };
            TrnmainSaveAndLoadObj.DoSaveProd = true;
            if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.Purchase)
            {
                this.PrepareBarcodeList(TrnmainSaveAndLoadObj);
            }

            // Hand-built JSON. Example: takenBy "X" and remarks "ok" give
            // {"TakenBy":"X","REMARKS":"ok"}; a null value becomes an empty string between the
            // quotes.
            string takenSt = "{\"TakenBy\":\"" + takenBy + "\""; string remSt = ",\"REMARKS\":\"" + remarks + "\"}";

            TrnMainBaseModelObj.REMARKS = takenSt + remSt;

            CommonValuesForSaveTrnmain();
            // For an order-wise import, REFORDBILL is rebuilt as a comma list of the distinct
            // INVOICENO values in first-seen order. Example: lines from P1, P1 and P2 give
            // "P1,P2".
            if (importMode == "PurchaseOrderWise" && _POrderWiseIsChecked)
            {
                TrnMainBaseModelObj.REFORDBILL = null;

                foreach (string ordersp in TrnMainBaseModelObj.ProdList.Select(x => x.INVOICENO).Distinct())
                {
                    if (TrnMainBaseModelObj.REFORDBILL == null)
                    {
                        TrnMainBaseModelObj.REFORDBILL = ordersp;
                    }
                    else
                    {
                        TrnMainBaseModelObj.REFORDBILL += "," + ordersp;
                    }
                }
            }
	        // Turns off the global mixed tender mode for the whole application, then prepares and
	        // saves the accounting entries together with the voucher.
	        if(GlobalSetting.EnableAcBaseDelivery>=1)
            {
                GlobalSetting.GblEnableMixedTenderMode = 0;
                TrnMainBaseModelObj.PrepareTranList();
                TrnmainSaveAndLoadObj.DoSaveTran = true;
            }
            FunctionResponse response = TrnmainSaveAndLoadObj.SaveData("");

            // On success, the voucher list and importMode are cleared, printing is offered, and
            // the screen returns to Undo state. On failure, only the result text is shown.
            if (response.status == "ok")
            {
                voucharList = null;
                importMode = "";
                if (MessageBox.Show(" The Records are successfully saved. Do you want to Print the Document ?"
                    , "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    PrintMethod(null);
                }
                SetAction(ButtonAction.Undo);
            }
            else
            {
                MessageBox.Show("" + response.result);
            }
        }
        public RelayCommand checkBoxCommand { get; set; }
        /// <summary>
        /// Needs a party; without one, the order-wise option is unchecked again. Delivery vouchers
        /// read order-delivery items and Purchase vouchers read goods-received purchase orders; any
        /// other voucher type returns without doing anything.
        /// </summary>
        private void ImportPurchaseOrderWiseItem()
        {
            if (SelectedParty == null)
            {
                MessageBox.Show("Select The Party First", "Goods Received", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                POrderWiseIsChecked = false;
                return;
            }

            PartyWiseItemListViewModel PartyWiseItemlist = null;
            if(TrnMainBaseModelObj.VoucherType== VoucherTypeEnum.Delivery)
            {
                PartyWiseItemlist = new PartyWiseItemListViewModel(VoucherTypeEnum.OrderDelivery);
            }
            else if(TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.Purchase)
            {
                PartyWiseItemlist = new PartyWiseItemListViewModel(VoucherTypeEnum.GoodsReceivedPO);
            }
            else
            {
                return;
            }
            // The dialog opens only when the party has items to list.
            if (PartyWiseItemlist.checkPartyWiseItemList(SelectedParty.ACID))//To check WhetherItemsExist From Purchase OrderFrom given party
            {
                PartyWiseItemlist.Party = SelectedParty.ACID;
                PartyWiseItemList window = new PartyWiseItemList()
                {
                    DataContext = PartyWiseItemlist
                };
                window.ShowDialog();
                if (window.DialogResult == true)
                {
                    // Confirming the dialog locks manual entry and replaces ProdList completely.
                    // Only checked rows with a positive QUANTITY2 (the quantity being taken in)
                    // are kept.
                    EntryPanelEnabled = false;
                    TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>();
                    importMode = "PurchaseOrderWise";
                    foreach (TrnProd trnprod in PartyWiseItemlist.OrderedReferenceList)
                    {
                        if (trnprod.QUANTITY2 > 0 && trnprod.RowChecked)
                        {
                            trnprod.Product = new Product(trnprod.MCODE, true);
                            // Discounts are prorated to the quantity taken. Example: ordered 10
                            // with a flat discount of 50 and 4 taken gives 50/10*4 = 20, with
                            // QuantityDifference 10 - 4 = 6.
                            trnprod.FLATDISCOUNT = (trnprod.FLATDISCOUNT / trnprod.Quantity) * trnprod.QUANTITY2;
                            trnprod.INDDISCOUNT = (trnprod.INDDISCOUNT / trnprod.Quantity) * trnprod.QUANTITY2;
                            trnprod.QuantityDifference = trnprod.Quantity - trnprod.QUANTITY2;//For debit note
                            trnprod.Quantity = trnprod.QUANTITY2 * trnprod.CONFACTOR;
                            // The converted quantity goes into the outward fields when the form's
                            // inventory mode is "Out", and into the inward fields otherwise.
                            if (this.FormInventoryMode == "Out")
                            {
                                trnprod.RealQty = trnprod.QUANTITY2 * trnprod.CONFACTOR;
                                trnprod.AltQty = trnprod.QUANTITY2;
                            }
                            else
                            {
                                trnprod.REALQTY_IN = trnprod.QUANTITY2 * trnprod.CONFACTOR;
                                trnprod.ALTQTY_IN = trnprod.QUANTITY2;
                            }
                            // Overwritten for each kept row, so the last checked row's remarks
                            // remain.
                            remarks = trnprod.REMARKS;
                            if (trnprod.DiscountByAmt > 0 || trnprod.DiscountByPercent > 0)
                            {
                                // An amount discount takes precedence over a percentage. Example:
                                // amount 0 and percent 5 give "5%".
                                trnprod.IDIS = trnprod.DiscountByAmt > 0 ? trnprod.DiscountByAmt.ToString() : (trnprod.DiscountByPercent.ToString() + "%");
                            }
                            trnprod.WAREHOUSE = PartyWiseItemlist.WareHouse;
                            TrnMainBaseModelObj.ProdList.Add(trnprod);
                        }
                    }
                }

                // Totals are recomputed even when the dialog is cancelled, using whatever ProdList
                // holds. When flat and per-line discounts are both present, OverWriteIndDiscount
                // is set to 0 before the flat value is applied.
                TrnMainBaseModelObj.TOTALFLATDISCOUNT = TrnMainBaseModelObj.ProdList.Sum(x => x.FLATDISCOUNT);
                if (TrnMainBaseModelObj.TOTALFLATDISCOUNT > 0)
                {
                    if (TrnMainBaseModelObj.ProdList.Sum(x => x.INDDISCOUNT) > 0)
                    {
                        TrnMainBaseModelObj.OverWriteIndDiscount = 0;
                    }
                    TrnMainBaseModelObj.FlatDiscountValue = (TrnMainBaseModelObj.TOTALFLATDISCOUNT).ToString();
                }

                TrnMainBaseModelObj.ReCalculateBill();
                TrnMainBaseModelObj.TotalQuantity = TrnMainBaseModelObj.ProdList.Sum(x => x.Quantity);
                TrnMainBaseModelObj.TOTAMNT = TrnMainBaseModelObj.ProdList.Sum(x => x.AMOUNT);
            }
        }
        public override void PrintMethod(object obj)
        {
            // When no print format is set up for this voucher type and prefix, the built-in
            // goods-received print is used with the company details, and the screen is then reset.
            // Otherwise printing is left to the base class.
            if (RdlPrintFormatDataAccess.Instance.GetPrintFormat(GlobalClass.GetVoucherDefaultPrefix(TrnMainBaseModelObj.VoucherType), TrnMainBaseModelObj.VoucherType.ToString()).Count() == 0)
            {
                new GrnPrint()
                {
                    CompanyName = GlobalClass.company.NAME,
                    CompanyAddress = GlobalClass.company.ADDRESS,
                    CompanyPan = GlobalClass.company.VAT,
                    PSales = TrnMainBaseModelObj,
                    PSDetails = TrnMainBaseModelObj.ProdList.ToList()
                }.Print();
                UndoMethod(null);
            }
            else
            {
                base.PrintMethod(obj);
            }
        }
        public override void RepositoryChanged()
        {
            base.RepositoryChanged();
            // Purchase vouchers list suppliers; every other type lists customers. This replaces
            // the supplier copy made in the constructor.
            if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.Purchase)
            {
                PartyList = new ObservableCollection<TAcList>(StaticCollection.SupplierList);
            }
            else
            {
                PartyList = new ObservableCollection<TAcList>(StaticCollection.CustomerList);
            }
        }
    }
}
