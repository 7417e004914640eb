/*
 * View model behind the local purchase invoice entry screen, built on VoucherWithRefLoadVM. Its
 * account, cost centre and mode properties read from and write into the current
 * TrnMainBaseModelObj, so what the user picks becomes the voucher's TRNMODE, TRNAC, PARAC, RETTO
 * and COSTCENTER fields. Lines are built in TrnProdObj and added with ExecuteAdd, or pulled in
 * from an order reference, a supplier-wise PO/GRN chooser, a transfer-out reference or a supplier
 * item browse. SaveMethod validates the header, asks about purchase rate changes and hands off to
 * forSaveMethod, which fills costs and party details and writes through TrnmainSaveAndLoad.
 * UndoMethod swaps in a fresh voucher model and rewires its events before nullvalueForUndo resets
 * the selections, so the resets land on the new model.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Controls;
using POS.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace POS.ViewModel
{
    public class LocalPurchaseInvoiceViewModel : VoucherWithRefLoadVM, ITrnmainBaseModel
    {
        /// <summary>
        /// Used only by ExecuteOrderReferenceCommand to fetch the lines of an order reference; the
        /// constructor builds it with the current connection string.
        /// </summary>
        ImsPosLibraryCore.DataAccessLayer.PurchaseInvoiceDataAccess pda;


        /// <summary>
        /// Static, so one value is shared by every instance of this view model.
        /// </summary>
        public static string GoodReceivedWarehouse = "";
        public static bool BooleanTrue = true;
        public static bool BooleanFalse = false;
        /// <summary>
        /// Kept alongside TRNMODE only for the SelectedAccount setter, which reads it to decide
        /// whether PARAC should follow TRNAC. Only the SelectedAccountTranMode setter updates it;
        /// setting TrnMode directly leaves it unchanged.
        /// </summary>
        private string _SelectedAccountTranMode;

        /// <summary>
        /// The getter reads TRNMODE from the current voucher model rather than the backing field,
        /// so once UndoMethod or LoadVoucher replaces the model the value follows it.
        /// </summary>
        public string SelectedAccountTranMode
        {
            get
            {
                return TrnMainBaseModelObj.TRNMODE;
            }
            set
            {
                // TRNMODE is written first, and then TrnMode is assigned. That assignment rebuilds
                // AccountList for the new mode and writes TRNMODE a second time.
                TrnMainBaseModelObj.TRNMODE = value;
                this.TrnMode = value;
                _SelectedAccountTranMode = value;
                this.OnPropertyChanged("SelectedAccountTranMode");
            }
        }
        /// <summary>
        /// A public field: the SelectedAccount getter checks it directly to tell whether any
        /// account list has been built yet.
        /// </summary>
        public ObservableCollection<TAcList> _AccountList;
        /// <summary>
        /// ChooseAccountList replaces this collection as a whole each time the mode changes.
        /// </summary>
        public ObservableCollection<TAcList> AccountList
        {
            get
            {
                return _AccountList;
            }
            set
            {
                _AccountList = value;
                OnPropertyChanged("AccountList");
            }
        }
        TAcList _selectedPurchaseAccount;
        /// <summary>
        /// The getter looks up the account again from RETTO on every read while RETTO is set, so a
        /// loaded voucher shows its own account. An ACID that is not in PurchaseAccountList gives
        /// null. The setter writes RETTO only for a non-null account; a null value leaves RETTO as
        /// it was.
        /// </summary>
        public TAcList SelectedPurchaseAccount
        {
            get
            {
                if (TrnMainBaseModelObj.RETTO != null)
                    _selectedPurchaseAccount = PurchaseAccountList.Where(x => x.ACID == TrnMainBaseModelObj.RETTO).FirstOrDefault();
                return _selectedPurchaseAccount;
            }
            set
            {
                _selectedPurchaseAccount = value;
                if (_selectedPurchaseAccount != null)
                {
                    TrnMainBaseModelObj.RETTO = _selectedPurchaseAccount.ACID;
                }
                OnPropertyChanged("SelectedPurchaseAccount");
            }
        }
        private TAcList _SelectedAccount;
        public TAcList SelectedAccount
        {
            get
            {

                // The lookup is lazy and happens only while nothing is cached and the voucher has
                // a TRNAC.
                if (_SelectedAccount == null && TrnMainBaseModelObj.TRNAC != null)
                {
                    // When no list has been built yet, this branch only re-applies the voucher's
                    // TRNMODE, which builds AccountList. This read still returns null, and the
                    // next read finds the account. Example: a loaded voucher in Credit mode with
                    // TRNAC set reads null first, then the matching supplier on the second read.
                    if (_AccountList == null)
                    {
                        SelectedAccountTranMode = TrnMainBaseModelObj.TRNMODE;
                    }
                    else
                    {
                        _SelectedAccount = _AccountList.FirstOrDefault(x => x.ACID == TrnMainBaseModelObj.TRNAC);
                    }
                }
                return _SelectedAccount;
            }
            set
            {
                _SelectedAccount = value;
                if (_SelectedAccount != null)
                {
                    // The chosen account always becomes TRNAC. In Credit mode it also becomes
                    // PARAC, because there the account picked is the party itself. A null value
                    // clears only the cached selection.
                    TrnMainBaseModelObj.TRNAC = _SelectedAccount.ACID;
                    if (_SelectedAccountTranMode == "Credit")
                    {
                        TrnMainBaseModelObj.PARAC = _SelectedAccount.ACID;
                    }
                }
                OnPropertyChanged("SelectedAccount");
            }
        }

        private TrnProd _selectedTrnProd;

        /// <summary>
        /// The grid row the user picked; ExecuteGridLoad moves it from the line list back into the
        /// entry panel.
        /// </summary>
        public TrnProd selectedTrnProd
        {
            get { return _selectedTrnProd; }
            set
            {
                _selectedTrnProd = value;
                OnPropertyChanged("selectedTrnProd");
            }
        }

        AlternateUnit _selectedAltUnit;

        ObservableCollection<UnitAndQty> _unitList;


        public ObservableCollection<UnitAndQty> UnitList
        {
            get
            {
                return _unitList;
            }
            set
            {
                _unitList = value;
                OnPropertyChanged("UnitList");
            }
        }
        ObservableCollection<TCostCenter> _costCenters;
        /// <summary>
        /// SelectedCostcenter searches this collection by name; the constructor fills it from
        /// StaticCollection.CostcenterList.
        /// </summary>
        public ObservableCollection<TCostCenter> CostCenters
        {
            get
            {
                return _costCenters;
            }
            set
            {
                _costCenters = value;
                OnPropertyChanged("CostCenters");
            }
        }
        /// <summary>
        /// The static backing field for the instance property ExcludeVAT, so a change made through
        /// any instance is seen by all of them.
        /// </summary>
        public static bool _ExcludeVAT = false;
        /// <summary>
        /// Set once in the constructor from GblShowPurchaseTypeAccount == 1; it raises no change
        /// notification.
        /// </summary>
        public bool purchaseTypeAccountVisibility { get; set; }
        private string _POVoucher;
        private string _SelectedWarehouse;
        private TCostCenter _SelectedCostcenter;
        private string _takenBy;
        private string _remarks;
        private bool _IsVatBill;
        private bool _EnableVatAndPanBill;
        /// <summary>Whether the VAT/PAN bill choice can be changed; off on a new or undone voucher.</summary>
        public bool EnableVatAndPanBill { get { return _EnableVatAndPanBill; } set { _EnableVatAndPanBill = value; OnPropertyChanged("EnableVatAndPanBill"); } }
        /// <summary>The Excel file last chosen in OpenFile.</summary>
        public string AppDataPath { get; set; }
        public string _TRNUSER;
        /// <summary>
        /// Built once in the constructor from GlobalSetting.VATRate. The property exposes it
        /// read-only and never raises a notification for it.
        /// </summary>
        public string _tooltipsforVat;
        private bool _GoodsReceivedWiseIsChecked;
        private bool _PurchaseOrderWiseIsChecked;
        public string tooltipsforVat
        {
            get { return _tooltipsforVat; }
        }


        public override ObservableCollection<Item> ProductList
        {
            get
            {
                // A new filtered collection is built on every read, so each binding gets a
                // separate instance. Example: with the setting at 1 on a purchase voucher type, an
                // item with PTYPE 10 is left out, while PTYPE 3 is kept.
                return (GlobalSetting.DonotListServiceItemInPurchase == 1 && TransactionValidator.PurchaseVouchers.Any(x => x == TrnMainBaseModelObj.VoucherType)) ?
                    base.ProductList.Where(x => x.PTYPE < 10).ToObservableCollection() :
                    base.ProductList; //list non-serivice Item only for purchase invoice
            }
        }

        private Dictionary<string, string> _PoGrnDictionary;
        public Dictionary<string, string> PoGrnDictionary
        {
            get { return _PoGrnDictionary; }
            set { _PoGrnDictionary = value; OnPropertyChanged("PoGrnDictionary"); }
        }
        public string takenBy
        {
            get { return _takenBy; }
            set { _takenBy = value; OnPropertyChanged("takenBy"); }
        }
        public string remarks
        {
            get { return _remarks; }
            set { _remarks = value; OnPropertyChanged("remarks"); }
        }

        /// <summary>
        /// Reads and writes the static _ExcludeVAT, so the value is shared by every instance.
        /// </summary>
        public bool ExcludeVAT
        {
            get { return _ExcludeVAT; }
            set
            {
                _ExcludeVAT = value;
                OnPropertyChanged("ExcludeVAT");
            }
        }
        public bool IsVatBill
        {
            get { return _IsVatBill; }
            set
            {
                _IsVatBill = value;
                // ExecuteIsVatBill runs before the notification, so each line's ISVAT and the bill
                // totals already match the new choice when bindings refresh.
                ExecuteIsVatBill(null);
                OnPropertyChanged("IsVatBill");
            }
        }

        public TCostCenter SelectedCostcenter
        {
            get
            {
                // The selection is looked up by name on every read while COSTCENTER is set. A name
                // that is not in _costCenters gives null. Setting null leaves COSTCENTER
                // unchanged.
                if (TrnMainBaseModelObj.COSTCENTER != null)
                {
                    _SelectedCostcenter = _costCenters.Where(x => x.CostCenterName == TrnMainBaseModelObj.COSTCENTER).FirstOrDefault();
                }

                return _SelectedCostcenter;
            }
            set
            {
                _SelectedCostcenter = value;
                if (_SelectedCostcenter != null)
                {
                    TrnMainBaseModelObj.COSTCENTER = _SelectedCostcenter.CostCenterName;
                }
                OnPropertyChanged("SelectedCostcenter");
            }
        }

        public string POVoucher
        {
            get { return _POVoucher; }
            set { _POVoucher = value; OnPropertyChanged("POVoucher"); }
        }
        public bool GoodsReceivedWiseIsChecked
        {
            get { return _GoodsReceivedWiseIsChecked; }
            set
            {
                _GoodsReceivedWiseIsChecked = value;
                OnPropertyChanged("GoodsReceivedWiseIsChecked");
                // Checking opens the supplier-wise chooser at once and switches
                // VehiclesDetailEntryCommand to the chooser. Unchecking switches it back to manual
                // entry. The command is replaced rather than changed, so its notification is
                // raised by hand.
                if (_GoodsReceivedWiseIsChecked)
                {
                    SupplierWisePoGrnVoucherLoad();
                    VehiclesDetailEntryCommand = new RelayCommand(ExecuteVehiclesChooserCommand);
                }
                else
                {
                    VehiclesDetailEntryCommand = new RelayCommand(ExecuteVehiclesDetailEntryCommand);
                }
                OnPropertyChanged("VehiclesDetailEntryCommand");
            }
        }

        public bool PurchaseOrderWiseIsChecked
        {
            get { return _PurchaseOrderWiseIsChecked; }
            set
            {
                // The field is set before SupplierWisePoGrnVoucherLoad runs because that method
                // reads it to choose the POWISE filter. Unchecking only stores the value.
                _PurchaseOrderWiseIsChecked = value;
                OnPropertyChanged("PurchaseOrderWiseIsChecked");
                if (_PurchaseOrderWiseIsChecked)
                {
                    SupplierWisePoGrnVoucherLoad();
                }
            }
        }
        bool _CheckNoVisibility;

        /// <summary>
        /// Set by ChooseAccountList; it is true only in Bank mode.
        /// </summary>
        public bool CheckNoVisibility
        {
            get { return _CheckNoVisibility; }
            set
            {
                _CheckNoVisibility = value;
                OnPropertyChanged("CheckNoVisibility");
            }
        }
        string _TrnMode;
        public string TrnMode
        {
            get
            {
                return this._TrnMode;
            }
            set
            {
                this._TrnMode = value;
                // The account list is rebuilt from the field that was just assigned, before
                // TRNMODE is written.
                ChooseAccountList();
                this.TrnMainBaseModelObj.TRNMODE = value;
                this.OnPropertyChanged("TrnMode");
            }
        }
        /// <summary>
        /// Maps the mode to a source list. Credit uses customers for LocalSaleInvoice and suppliers
        /// for any other voucher type. Bank uses banks. Any other value, including null, uses cash
        /// accounts. Each branch copies the source into a new collection. Replacing the list does
        /// not reset the cached SelectedAccount.
        /// </summary>
        protected virtual void ChooseAccountList()
        {
            if (TrnMode == "Credit")
            {
                if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.LocalSaleInvoice)
                {
                    AccountList = new ObservableCollection<TAcList>(CustomerList);
                }
                else
                {
                    AccountList = new ObservableCollection<TAcList>(SupplierList);
                }

                // The cheque number field is shown only for Bank.
                CheckNoVisibility = false;
            }
            else if (TrnMode == "Bank")
            {
                AccountList = new ObservableCollection<TAcList>(BankList);
                CheckNoVisibility = true;
            }
            else
            {
                AccountList = new ObservableCollection<TAcList>(CashList);
                CheckNoVisibility = false;
            }
        }
        bool _CheckChequeDate;

        /// <summary>
        /// Checking stamps the current date and time into CHEQUEDATE, and unchecking clears it.
        /// LoadVoucher sets the backing field directly so that a loaded cheque date is not
        /// overwritten.
        /// </summary>
        public bool CheckChequeDate
        {
            get
            {

                return _CheckChequeDate;
            }
            set
            {
                _CheckChequeDate = value;
                OnPropertyChanged("CheckChequeDate");
                if (_CheckChequeDate)
                {
                    TrnMainBaseModelObj.CHEQUEDATE = DateTime.Now;
                }
                else
                {
                    TrnMainBaseModelObj.CHEQUEDATE = null;
                }
            }
        }

        bool _CheckExpiryDate;

        /// <summary>
        /// Works like CheckChequeDate but acts on the entry line's EXPDATE. ExecuteGridLoad sets
        /// the backing field directly so that the row's own expiry date is kept.
        /// </summary>
        public bool CheckExpiryDate
        {
            get
            {

                return _CheckExpiryDate;
            }
            set
            {
                _CheckExpiryDate = value;
                OnPropertyChanged("CheckExpiryDate");
                if (_CheckExpiryDate)
                {
                    TrnProdObj.EXPDATE = DateTime.Now;
                }
                else
                {
                    TrnProdObj.EXPDATE = null;
                }
            }
        }

        /// <summary>
        /// True unless GlobalSetting.PurchaseInvoiceFlow is 2. It is set only in the constructor.
        /// </summary>
        public bool CheckBoxGoodsReceivedVisibility { get; set; }

        AdditionalCostViewModel _AdditionalCost;
        /// <summary>The costs added to a purchase invoice (its Additional Cost tab): an additional cost voucher over the invoice.</summary>
        public AdditionalCostViewModel AdditionalCost
        {
            // Created on first read and kept for the life of this view model.
            get { return _AdditionalCost ?? (_AdditionalCost = new AdditionalCostViewModel(VoucherTypeEnum.AdditionalCost)); }
        }

        public RelayCommand OrderReferenceCommand { get; set; }
        public RelayCommand checkBoxCommand { get; set; }

        /// <summary>
        /// Builds the screen state from global settings. The VAT bill choice starts on, and the VAT
        /// tooltip, purchase type account visibility and goods-received visibility are set once. It
        /// then creates the first entry line and the commands, and hooks the dialog view models.
        /// </summary>
        public LocalPurchaseInvoiceViewModel(VoucherTypeEnum voucherType) : base(voucherType)
        {
            pda = new PurchaseInvoiceDataAccess() { ConnString = ConnectionDbInfo.ConnectionString };
            // The backing field is set instead of IsVatBill, so ExecuteIsVatBill does not run over
            // the lines here.
            _IsVatBill = true;
            _tooltipsforVat = (GlobalSetting.VATRate * 100).ToString() + "%of Taxable Amount";
            this.JournalType = voucherType;
            this.purchaseTypeAccountVisibility = GlobalSetting.GblShowPurchaseTypeAccount == 1;
            CheckBoxGoodsReceivedVisibility = GlobalSetting.PurchaseInvoiceFlow != 2 ? true : false;
            TrnProdObj = new TrnProd();
            // Each new entry line takes the voucher's exchange rate;
            // TrnMainBaseModelObj_PropertyChanged keeps it in step afterwards.
            TrnProdObj.EXRATE = TrnMainBaseModelObj.EXRATE;
            productObj = new Product();
            AddCommand = new RelayCommand(ExecuteAdd);
            OrderReferenceCommand = new RelayCommand(ExecuteOrderReferenceCommand);
            // A LocalPurchaseInvoice starts with manual vehicle detail entry, and any other
            // voucher type starts with the chooser. GoodsReceivedWiseIsChecked switches between
            // the two later.
            if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.LocalPurchaseInvoice)
            {
                VehiclesDetailEntryCommand = new RelayCommand(ExecuteVehiclesDetailEntryCommand);
            }
            else
            {
                VehiclesDetailEntryCommand = new RelayCommand(ExecuteVehiclesChooserCommand);
            }
            _costCenters = new ObservableCollection<TCostCenter>(StaticCollection.CostcenterList);
            // The handler is attached to this one TrnProd instance. Each replacement of TrnProdObj
            // needs its own subscription, which ExecuteAdd and nullvalueForUndo add.
            TrnProdObj.PropertyChanged += TrnProdObj_PropertyChanged;
            // Excise columns are shown when EnableECS is 1 or 2.
            ExciseVisible = new byte[] { 1, 2 }.Any(x => x == GlobalSetting.EnableECS);
            EnableVatAndPanBill = false;

            vmLedgerAccount = new LedgerAccountForDialogViewModel();
            vmPartyMaster = new PartyMasterDialogViewModel();
            // Both dialog view models report changes through the same handler.
            vmLedgerAccount.PropertyChanged += VmLedgerAccount_PropertyChanged;
            vmPartyMaster.PropertyChanged += VmLedgerAccount_PropertyChanged;
        }



        //File Locator

        public string OpenFile()
        {
            // If the dialog is cancelled, the path chosen earlier is returned unchanged, or null
            // if none was ever chosen.
            System.Windows.Forms.SaveFileDialog _FileDialog = new System.Windows.Forms.SaveFileDialog();
            _FileDialog.Filter = "Excel Files(*.xlsx)|*.xlsx";
            if (_FileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                AppDataPath = _FileDialog.FileName;
            }
            return AppDataPath;
        }

        protected override void ExecuteImport(object obj)
        {
            // Import is allowed only on a new voucher that already has an account selected;
            // otherwise an alert is shown and nothing is imported.
            if (_action.Mode() != ButtonAction.New)
            {
                MessageBox.Show("Please, Click New To Import... ", "ALERT");
                return;
            }
            if (SelectedAccount == null)
            {
                MessageBox.Show("Please choose the Party Name ..", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Stop);
                return;
            }
            base.ExecuteImport(obj);
        }

        /// <summary>
        /// Guarded the same way as ExecuteImport. After CsvToProdList fills the lines, every line
        /// in ProdList gets its rates from PRATE and both IN quantities from Quantity, and its
        /// RealQty and AltQty are zeroed. The total quantity and the bill are then recomputed.
        /// </summary>
        private void ExecuteImportCSV(object obj)
        {
            if (_action.Mode() != ButtonAction.New)
            {
                MessageBox.Show("Please, Click New To Import... ", "ALERT");
                return;
            }
            if (SelectedAccount == null)
            {
                MessageBox.Show("Please insert the Party Name ..", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Stop);
                return;
            }
            CsvToProdList();
            // Every line in ProdList is rewritten, not only the rows that were just imported.
            foreach (TrnProd item in this.TrnMainBaseModelObj.ProdList)
            {
                item.RATE = item.REALRATE = item.PRATE;
                item.REALQTY_IN = item.Quantity;
                item.ALTQTY_IN = item.Quantity;
                item.RealQty = 0;
                item.AltQty = 0;
            }
            TrnMainBaseModelObj.TotalQuantity = this.TrnMainBaseModelObj.ProdList.Sum(x => x.Quantity);
            this.TrnMainBaseModelObj.ReCalculateBill();
        }

        /// <summary>
        /// Keeps the screen's discount and barcode fields in step with the entry line. The parsed
        /// discount goes to the backing fields, and the notifications are raised here.
        /// </summary>
        public void TrnProdObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IDIS")
            {
                TrnProd newItemEntry = sender as TrnProd;

                // An empty IDIS leaves the previous discount value and mode in place, but the
                // notification is still raised.
                if (!string.IsNullOrEmpty(newItemEntry.IDIS))
                {
                    // A value with a percent sign is read as a percentage. Example: "5%" gives 5
                    // by percent, and "5" gives 5 as an amount.
                    if (newItemEntry.IDIS.IndexOf("%") < 0)
                    {
                        _IndDiscountValue = GParse.ToDecimal(newItemEntry.IDIS.Trim());
                        _IndDiscountByPercent = false;
                    }
                    else
                    {
                        _IndDiscountValue = GParse.ToDecimal(newItemEntry.IDIS.Replace("%", "").Trim());
                        _IndDiscountByPercent = true;
                    }

                }
                OnPropertyChanged("IndDiscountValue");
            }
            // The line's BC is copied into _BARCODE directly, bypassing the BARCODE setter, and
            // only the notification is raised.
            if (e.PropertyName == "BC")
            {
                TrnProd newItemEntry = sender as TrnProd;
                _BARCODE = newItemEntry.BC;
                OnPropertyChanged("BARCODE");
            }
        }
        /// <summary>
        /// Subscribed to each new voucher model in UndoMethod. In Edit mode a change of
        /// VoucherNumber discards the voucher being edited. An EXRATE change is copied onto the
        /// entry line.
        /// </summary>
        protected void TrnMainBaseModelObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_action.Mode() == ButtonAction.Edit)
            {
                if (e.PropertyName == "VoucherNumber")
                {
                    UndoMethod(null);
                }
            }
            if (e.PropertyName == "EXRATE")
            {
                TrnProdObj.EXRATE = TrnMainBaseModelObj.EXRATE;
            }

        }

        protected override void ExecuteGridLoad(object obj)
        {
            if (selectedTrnProd != null)
            {
                // The expiry checkbox state is set through the backing field, so the
                // CheckExpiryDate setter cannot replace the row's EXPDATE. It starts as true and
                // is turned off after the copy if the row has no date.
                _CheckExpiryDate = true;
                OnPropertyChanged("CheckExpiryDate");
                // The entry line becomes a property copy of the row, so editing it does not change
                // the row object.
                TrnProdObj = GParse.CopyPropertyValues(selectedTrnProd, new TrnProd()) as TrnProd;
                if (TrnProdObj.EXPDATE == null)
                {
                    _CheckExpiryDate = false;
                    OnPropertyChanged("CheckExpiryDate");
                }
                SelectedProduct = selectedTrnProd.MCODE;
                // Matched by unit name among the product's alternate units; if there is no match,
                // the selection is null.
                SelectedAltUnit = productObj.AlternateUnits.Where(x => x.ALTUNIT == selectedTrnProd.ALTUNIT).FirstOrDefault();
                // The rate and quantity fields are copied again after SelectedProduct and
                // SelectedAltUnit are set, so the entry line ends with the row's own values.
                TrnProdObj.ALTRATE = selectedTrnProd.ALTRATE;
                TrnProdObj.RATE = TrnProdObj.REALRATE = selectedTrnProd.REALRATE;
                TrnProdObj.ALTQTY_IN = selectedTrnProd.ALTQTY_IN;
                TrnProdObj.ALTQTY_INSTR = selectedTrnProd.ALTQTY_INSTR;
                ExecuteGridLoadForDiscount(selectedTrnProd);

                _BARCODE = selectedTrnProd.BC;
                OnPropertyChanged("BARCODE");

                // The row is taken out of the list, so until it is added again it exists only in
                // the entry panel. The displayed total is the sum of GENERIC over the remaining
                // lines.
                TrnMainBaseModelObj.ProdList.Remove(selectedTrnProd);
                decimal total = this.TrnMainBaseModelObj.ProdList.Sum(i => GParse.ToDecimal(i.GENERIC));
                this.total = total.ToString();
                // The flat discount is spread again only when it is above zero, and then the bill
                // is recomputed.
                if (GParse.ToDecimal(this.TrnMainBaseModelObj.FlatDiscountValue) > 0)
                {
                    this.TrnMainBaseModelObj.SetFlatDiscount();
                }
                TrnMainBaseModelObj.ReCalculateBill();
            }
        }

        /// <summary>
        /// In Cash or Bank mode, both the cash or bank account and the transaction account (PARAC)
        /// are required before a line is added. In Credit mode, the supplier is required.
        /// </summary>
        protected override void ExecuteAdd(object obj)
        {
            if (SelectedAccountTranMode.ToUpper() == "CASH" || SelectedAccountTranMode.ToUpper() == "BANK")
            {
                if (SelectedAccount == null)
                {
                    MessageBox.Show("Cash Account must be provided. Please select a cash account from the list", FormTitle + "[ExecuteAdd]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    this.FocusedElement = 5;
                    this.FocusedElement = 0;
                    return;
                }
                else if (TrnMainBaseModelObj.PARAC == null)
                {
                    MessageBox.Show("Please select the Transaction Account from the list.", FormTitle + "[ExecuteAdd]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    this.FocusedElement = 6;
                    this.FocusedElement = 0;
                    return;
                }
            }
            if (SelectedAccountTranMode.ToUpper() == "CREDIT" && SelectedAccount == null)
            {
                MessageBox.Show("Supplier must be provided. Please select a supplier from the list", FormTitle + "[ExecuteAdd]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.FocusedElement = 5;
                this.FocusedElement = 0;
                return;
            }

            // On a non-VAT bill, every line is added with ISVAT 0 whatever the product's VAT flag
            // is.
            if (IsVatBill == false)
            {
                TrnProdObj.ISVAT = 0;
            }



            // A line with a negative net amount is rejected before the base add runs.
            if (TrnProdObj.NETAMOUNT < 0)
            {
                MessageBox.Show("Please insert the valid Amount. Net amount cannot be negative ", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Stop);
                return;
            }
            base.ExecuteAdd(obj);
            // The displayed total is recomputed as the sum of GENERIC over all lines.
            decimal total = this.TrnMainBaseModelObj.ProdList.Sum(i => GParse.ToDecimal(i.GENERIC));
            this.total = total.ToString();
            // Attaches the discount and barcode handler to the entry line after the base add.
            TrnProdObj.PropertyChanged += TrnProdObj_PropertyChanged;

        }
        /// <summary>
        /// Pulls the lines of an order reference into the voucher. An empty REFORDBILL just moves
        /// focus on. Otherwise, focus moves on after the load, whether it succeeded or not.
        /// </summary>
        private void ExecuteOrderReferenceCommand(object obj)
        {
            UIElement element = Keyboard.FocusedElement as UIElement;

            if (string.IsNullOrEmpty(TrnMainBaseModelObj.REFORDBILL))
            {
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                return;
            }

            try
            {
                List<Object> refList;
                // The rows are looked up by the reference in REFORDBILL and the voucher's
                // DIVISION.
                refList = new List<Object>(pda.getOrderrefList(TrnMainBaseModelObj.REFORDBILL, TrnMainBaseModelObj.DIVISION));

                // Each row is filled into TrnProdObj, added, and the bill is recomputed. A fresh
                // TrnProdObj is then created, so the next row does not overwrite the line that was
                // just added.
                foreach (dynamic item in refList)
                {
                    SetWarehouse(TrnProdObj);
                    TrnProdObj.ITEMDESC = item.ITEMDESC;
                    TrnProdObj.MENUCODE = item.MENUCODE;
                    TrnProdObj.ALTUNIT = item.ALTUNIT;
                    TrnProdObj.UNIT = item.UNIT;
                    TrnProdObj.RATE = item.RATE;
                    TrnProdObj.Quantity = item.Quantity;
                    TrnProdObj.REALQTY_IN = item.REALQTY_IN;
                    TrnProdObj.ALTQTY_IN = item.ALTQTY_IN;
                    TrnProdObj.REALRATE = item.REALRATE;
                    TrnProdObj.PRATE = item.REALRATE;
                    TrnProdObj.VoucherType = VoucherTypeEnum.LocalPurchaseInvoice;
                    TrnProdObj.COSTCENTER = TrnMainBaseModelObj.COSTCENTER;
                    // GENERIC holds the net amount as text. Example: AMOUNT 500 with DISCOUNT 50
                    // gives "450".
                    TrnProdObj.GENERIC = (item.AMOUNT - item.DISCOUNT).ToString();
                    TrnProdObj.ISVAT = item.ISVAT;
                    TrnMainBaseModelObj.ProdList.Add(TrnProdObj);

                    TrnMainBaseModelObj.ReCalculateBill();

                    decimal total = this.TrnMainBaseModelObj.ProdList.Sum(i => GParse.ToDecimal(i.GENERIC));
                    this.total = total.ToString();
                    TrnProdObj = new TrnProd();
                    TrnProdObj.EXRATE = TrnMainBaseModelObj.EXRATE;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        public override void SaveMethod(object obj)
        {
            bool UpdatePrate = false;
            try
            {
                // Checks run in order: supplier bill number (CHALANNO) for a LocalPurchaseInvoice,
                // flat discount, net amount, the user's confirmation, the accounts, the cheque
                // date, and then supplier bill uniqueness. The first failure shows its message and
                // stops the save.
                if (string.IsNullOrEmpty(TrnMainBaseModelObj.CHALANNO) && TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.LocalPurchaseInvoice)
                {
                    MessageBox.Show("Purchase Bill No(Challnno) is missing.", "Local Purchase Invoice [Save]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                if (this.TrnMainBaseModelObj._FlatDiscountValueDecimal < 0)
                {
                    MessageBox.Show("Invalid Flat Discount percent.", "Local Purchase Invoice [Save]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                if (TrnMainBaseModelObj.NETAMNT < 0)
                {
                    MessageBox.Show("Negative Amount cannot be saved.", "Local Purchase Invoice [Save]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                if (MessageBox.Show("You are going to save the transaction. Do you want to continue?", "Local Purchase Invoice [Save]", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
                if (SelectedAccountTranMode.ToUpper() == "CASH" || SelectedAccountTranMode.ToUpper() == "BANK")
                {
                    if (SelectedAccount == null)
                    {
                        MessageBox.Show("Cash Account must be provided. Please select a Cash Account from the list", "Local Purchase Invoice [Save]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        this.FocusedElement = 5;
                        this.FocusedElement = 0;
                        return;
                    }
                    else if (TrnMainBaseModelObj.PARAC == null)
                    {
                        MessageBox.Show("Please select the Transaction Account from the list.", "Local Purchase Invoice [Save]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        this.FocusedElement = 6;
                        this.FocusedElement = 0;
                        return;
                    }
                }
                if (SelectedAccountTranMode.ToUpper() == "CREDIT" && SelectedAccount == null)
                {
                    MessageBox.Show("Party must be provided. Please select a Party from the list.", "Local Purchase Invoice [Save]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    this.FocusedElement = 5;
                    this.FocusedElement = 0;
                    return;
                }

                // A cheque number needs a cheque date; a date with no number is accepted.
                if (!string.IsNullOrEmpty(TrnMainBaseModelObj.CHEQUENO))
                {
                    if (!TrnMainBaseModelObj.CHEQUEDATE.HasValue)
                    {
                        MessageBox.Show("Cheque Date must be Provided.", "Local Purchase Invoice[Save]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        this.FocusedElement = 22;
                        return;
                    }

                }
                if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.LocalPurchaseInvoice)
                {
                    // A new voucher is checked under the marker "PINEW" instead of its own VCHRNO.
                    // The lookup uses CHALANNO, PARAC and the current fiscal year. A non-empty
                    // result names the voucher that already holds the same supplier bill.
                    string duplicateBill = ImsPosLibraryCore.DataAccessLayer.ValidationDataAccess.CheckDuplicateSupplierBill(Tmode.Equals("NEW") ? "PINEW" : TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.CHALANNO, TrnMainBaseModelObj.PARAC, GlobalClass.CurFiscalYear.PhiscalID);
                    if (!string.IsNullOrEmpty(duplicateBill))
                    {
                        MessageBox.Show("Entered Supplier Bill no already exists in '" + duplicateBill + "' for selected Supplier. Please recheck the bill no & Try again.", "Local Purchase Invoice [Save]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        this.FocusedElement = 2;
                        return;
                    }
                }
                // check p.Rate
                POS.Controls.PRateChangeConfirmViewModel rcvm = new POS.Controls.PRateChangeConfirmViewModel();
                // The answer decides whether forSaveMethod also writes the changed purchase rates
                // to the item master.
                UpdatePrate = rcvm.CheckPRateChange(TrnMainBaseModelObj.ProdList.ToList<TrnProd>(), false);

                // A VMODE of 0 is saved as 1.
                if (TrnMainBaseModelObj.VMODE == 0)
                {
                    TrnMainBaseModelObj.VMODE = 1;
                }
                // After a successful save the user may print, then the screen returns to Default
                // mode and the voucher list is reloaded.
                if (forSaveMethod(UpdatePrate))
                {
                    if (MessageBox.Show("The Records are successfully saved. Do you want to Print the voucher?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        PrintMethod(null);
                    }
                    SetAction(ButtonAction.Default, null);

                    GetVoucharlist();
                    this.FocusedElement = 1;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }
        /// <summary>
        /// Fills derived values and writes the voucher. It returns true only when the save response
        /// status is "ok". Any failure or exception shows a message and returns false.
        /// </summary>
        public bool forSaveMethod(bool UpdatePrate = false)
        {
            try
            {
                // set cost
                foreach (TrnProd item in TrnMainBaseModelObj.ProdList)
                {
                    // Each line takes the header's cost centre and uses its RATE as PRATE.
                    item.COSTCENTER = TrnMainBaseModelObj.COSTCENTER;
                    item.PRATE = item.RATE;
                    // CRATE is the per-unit cost over taxable and non-taxable value. Example:
                    // TAXABLE 900 plus NONTAXABLE 100 over Quantity 10 gives 100.
                    item.CRATE = (item.TAXABLE + item.NONTAXABLE) / item.Quantity;
                }

                // The bill-to name, address and VATNO come from the account matching PARAC. If no
                // account matches, all three become null.
                TAcList SelectedParty = AllAccountList.Where(x => x.ACID == TrnMainBaseModelObj.PARAC).FirstOrDefault();
                TrnMainBaseModelObj.BILLTO = SelectedParty?.ACNAME;
                TrnMainBaseModelObj.BILLTOADD = SelectedParty?.ADDRESS;
                TrnMainBaseModelObj.BILLTOTEL = SelectedParty?.VATNO;

                // VATBILL stores the VAT bill choice as 1 or 0.
                TrnMainBaseModelObj.VATBILL = IsVatBill ? (byte)1 : (byte)0;

                // The transaction list is prepared before the save object is built from the model.
                TrnMainBaseModelObj.PrepareTranList();

                TrnmainSaveAndLoad saveObj = new TrnmainSaveAndLoad(TrnMainBaseModelObj)
                {
                    ConnString = ConnectionDbInfo.ConnectionString,
                    DoSaveProd = true,
                    DoSaveTran = true,
                    HasMultiCurrencyEnabled = this.EnableForex,
                };

                PrepareBarcodeList(saveObj);

                // Only a LocalPurchaseInvoice saves purchase information and the optional rate
                // change to the item master.
                if (this.TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.LocalPurchaseInvoice)
                {
                    //Purchase Information
                    saveObj.DoSavePurchaseInfoinMenuitem = true;
                    saveObj.DoSaveRateChangeInMenuitem = UpdatePrate;
                }

                saveObj.DoSaveDivisionWiseRate = true;
                saveObj.DoSaveNonInventoryCost = true;
                saveObj.DoSaveReceipe = true;
                // The recipe rows a loaded voucher read back are written again from its lines.
                TrnMainBaseModelObj.AdditionProdList = null;

                CommonValuesForSaveTrnmain();

                // A single call writes everything that the Do flags above turned on.
                ImsPosLibraryCore.Models.FunctionResponse fnresponse = saveObj.SaveData();

                bool status = fnresponse.status == "ok";

                if (!status)
                {
                    MessageBox.Show(fnresponse.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                return status;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Returns true when any ADDITIONALCOST_JSON row has this voucher's VCHRNO as PIVCHRNO. It
        /// opens its own connection on TConnectionString.
        /// </summary>
        public bool DisableEditAndDelete()
        {
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(GlobalClass.TConnectionString))
                return conn.ExecuteScalar<int>("Select COUNT(*) from ADDITIONALCOST_JSON WHERE PIVCHRNO = @VCHRNO", new { VCHRNO = TrnMainBaseModelObj.VCHRNO }) > 0;
        }

        /// <summary>
        /// After the base load, adjusts the screen to the loaded voucher and returns true. If the
        /// base load fails, it returns false.
        /// </summary>
        public override bool LoadVoucher()
        {
            try
            {
                if (base.LoadVoucher())
                {
                    // A purchase invoice that an additional cost voucher refers to cannot be
                    // edited or deleted.
                    if (DisableEditAndDelete())
                    {
                        EditEnabled = false;
                        DeleteEnabled = false;
                    }
                    // The checkbox follows the loaded CHEQUEDATE through the backing field, so the
                    // setter does not overwrite the date.
                    _CheckChequeDate = true;
                    OnPropertyChanged("CheckChequeDate");
                    if (TrnMainBaseModelObj.CHEQUEDATE == null)
                    {
                        _CheckChequeDate = false;
                        OnPropertyChanged("CheckChequeDate");
                    }
                    // This goes through the property, so ExecuteIsVatBill rewrites each loaded
                    // line's ISVAT from its product's VAT flag when VATBILL is 1, or to 0
                    // otherwise.
                    IsVatBill = (TrnMainBaseModelObj.VATBILL == 1) ? true : false;

                    foreach (var item in TrnMainBaseModelObj.ProdList)
                    {
                        CalculateMargin(TrnMainBaseModelObj, item);
                    }


                    // Re-applying the loaded mode rebuilds AccountList, so SelectedAccount can
                    // resolve TRNAC against it.
                    SelectedAccountTranMode = TrnMainBaseModelObj.TRNMODE;

                    // Checks the loaded TRNAC and PARAC against the lists through the
                    // CheckDiscontinuedAccount extension; nullvalueForUndo later calls
                    // RemoveDiscontinuedAccount on the same lists.
                    AccountList.CheckDiscontinuedAccount(TrnMainBaseModelObj.TRNAC);
                    SupplierList.CheckDiscontinuedAccount(TrnMainBaseModelObj.PARAC);

                    OnPropertyChanged("SelectedAccount");
                    TrnMainBaseModelObj?.OnPropertyChanged("PARAC");
                    return true;
                }

                return false;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, FormTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return true;
            }
        }
        public override bool UndoMethod(object obj)
        {
            // A new voucher model replaces the current one, with an empty ImportDetails
            // collection. The division chosen earlier is carried over when there is one.
            this.TrnMainBaseModelObj = new TrnMainBaseModel(JournalType) { ImportDetails = new ObservableCollection<ImportDetailsItem>() };
            if (selectedDivision != null)
            {
                TrnMainBaseModelObj.DIVISION = selectedDivision.INITIAL;
            }

            // The new model needs its own subscription, because the handler was attached to the
            // model it replaces.
            this.TrnMainBaseModelObj.PropertyChanged += TrnMainBaseModelObj_PropertyChanged;

            nullvalueForUndo();
            return false;
        }

        public override void RepositoryChanged()
        {
            base.RepositoryChanged();
            ChooseAccountList();
        }
        /// <summary>
        /// Resets the screen for a blank voucher. It runs after UndoMethod has installed the new
        /// model, because most of these setters write into TrnMainBaseModelObj.
        /// </summary>
        public void nullvalueForUndo()
        {
            // The mode is set first, so AccountList is the supplier list before the selection is
            // cleared.
            SelectedAccountTranMode = "Credit";
            SelectedAccount = null;
            SelectedCostcenter = null;
            SelectedProduct = null;
            TrnProdObj = new TrnProd();
            TrnProdObj.EXRATE = TrnMainBaseModelObj.EXRATE;

            // The new entry line gets the discount and barcode handler and a default warehouse.
            TrnProdObj.PropertyChanged += TrnProdObj_PropertyChanged;
            SetWarehouse(TrnProdObj);
            try
            {
                // Defaults the purchase account to GlobalSetting.PurchaseAc. If that ACID is not
                // in the list, or the list is empty, the selection is null.
                if (PurchaseAccountList.Count() > 0)
                {
                    SelectedPurchaseAccount = PurchaseAccountList.Where(x => x.ACID == GlobalSetting.PurchaseAc).FirstOrDefault();
                }
                else
                {
                    SelectedPurchaseAccount = null;
                }
            }
            catch
            {
                MessageBox.Show("Default purchase account is not set");
            }
            // The voucher number is cleared only when not editing.
            if (_action.Mode() != ButtonAction.Edit)
            {
                vn = 0;
                VnString = string.Empty;
            }

            total = null;
            BARCODE = null;
            productObj = new Product();

            // The discount values are reset through their backing fields, and the notifications
            // are raised afterwards.
            _IndDiscountValue = default(decimal);
            this.TrnMainBaseModelObj._FlatDiscountValueDecimal = default(decimal);
            CheckTrn_Date = false;
            CheckExpiryDate = false;
            CheckChequeDate = false;

            OnPropertyChanged("IndDiscountValue");
            OnPropertyChanged("FlatDiscountValue");

            Refno = null;
            SelectedRefObj = null;
            SelectedVchrObj = null;

            this.EntryPanelEnabled = false;
            EnableVatAndPanBill = false;
            // Going through the property runs ExecuteIsVatBill, which has no lines to change on
            // the new model.
            IsVatBill = true;

            FocusedElement = 1;

            // Removes entries from both lists through the RemoveDiscontinuedAccount extension; the
            // null-conditional calls skip lists that were never built.
            AccountList?.RemoveDiscontinuedAccount();
            SupplierList?.RemoveDiscontinuedAccount();
        }
        /// <summary>
        /// Loads lines from purchase orders or goods received notes for the chosen supplier. It
        /// checks the accounts as ExecuteAdd does, then opens the party-wise chooser when
        /// checkPartyWiseItemList accepts the party.
        /// </summary>
        public void SupplierWisePoGrnVoucherLoad()
        {
            if (SelectedAccountTranMode.ToUpper() == "CASH" || SelectedAccountTranMode.ToUpper() == "BANK")
            {
                if (SelectedAccount == null)
                {
                    MessageBox.Show("Cash Account must be provided. Please select a cash account from the list", "Local Purchase Invoice [SupplierWisePoGrnVoucherLoad]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    this.FocusedElement = 5;
                    this.FocusedElement = 0;
                    return;
                }
                else if (TrnMainBaseModelObj.PARAC == null)
                {
                    MessageBox.Show("Supplier must be provided. Please select a Supplier from the list", "Local Purchase Invoice [SupplierWisePoGrnVoucherLoad]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    this.FocusedElement = 6;
                    this.FocusedElement = 0;
                    return;
                }
            }
            if (SelectedAccountTranMode.ToUpper() == "CREDIT" && SelectedAccount == null)
            {
                MessageBox.Show("Supplier must be provided. Please select a Supplier from the list", "Local Purchase Invoice [SupplierWisePoGrnVoucherLoad]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.FocusedElement = 5;
                this.FocusedElement = 0;
                return;
            }
            // The POWISE filter is passed only when purchase-order mode is checked; otherwise null
            // is passed.
            POS.Controls.PartyWiseItemList.PartyWiseItemListViewModel vm = null;
            vm = new POS.Controls.PartyWiseItemList.PartyWiseItemListViewModel(VoucherTypeEnum.PurchaseInvoice, (PurchaseOrderWiseIsChecked) ? "POWISE" : null);

            if (vm.checkPartyWiseItemList(this.TrnMainBaseModelObj.PARAC))
            {
                vm.Party = this.TrnMainBaseModelObj.PARAC;
                POS.Controls.PartyWiseItemList.PartyWiseItemList newWindow = new POS.Controls.PartyWiseItemList.PartyWiseItemList();
                newWindow.DataContext = vm;
                newWindow.ShowDialog();
                if (newWindow.DialogResult == true)
                {
                    // Both reference fields are cleared, then the distinct invoice numbers of
                    // checked rows with QUANTITY2 above zero are joined into one of them.
                    // Purchase-order mode wins when both boxes are checked.
                    TrnMainBaseModelObj.REFORDBILL = string.Empty;
                    TrnMainBaseModelObj.REFBILL = string.Empty;
                    var selectedVouchers = vm.OrderedReferenceList.Where(x => x.QUANTITY2 > 0 && x.RowChecked == true)
                        .Select(x => x.INVOICENO).Distinct();
                    foreach (string item in selectedVouchers)
                    {
                        if(PurchaseOrderWiseIsChecked)
                            TrnMainBaseModelObj.REFORDBILL += item + ",";
                        else if(GoodsReceivedWiseIsChecked)
                            TrnMainBaseModelObj.REFBILL += item + ",";
                    }
                    // Drops the trailing comma. Example: "PO1,PO2," becomes "PO1,PO2"; Math.Max
                    // keeps an empty string empty.
                    if(PurchaseOrderWiseIsChecked)
                        TrnMainBaseModelObj.REFORDBILL = TrnMainBaseModelObj.REFORDBILL.Substring(0, Math.Max(0, TrnMainBaseModelObj.REFORDBILL.Length - 1));
                    else if(GoodsReceivedWiseIsChecked)
                        TrnMainBaseModelObj.REFBILL = TrnMainBaseModelObj.REFBILL.Substring(0, Math.Max(0, TrnMainBaseModelObj.REFBILL.Length - 1));
                    this.EntryPanelEnabled = false;
                    // The existing lines are replaced, not added to.
                    TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>();
                    foreach (TrnProd trnItemRef in vm.OrderedReferenceList)
                    {
                        if (trnItemRef.QUANTITY2 > 0 && trnItemRef.RowChecked)
                        {
                            // QuantityDifference keeps what remains on the reference row. The new
                            // quantities are scaled by CONFACTOR. Example: Quantity 10 with
                            // QUANTITY2 4 and CONFACTOR 12 gives a difference of 6, Quantity and
                            // REALQTY_IN of 48, and ALTQTY_IN of 4.
                            trnItemRef.QuantityDifference = trnItemRef.Quantity - trnItemRef.QUANTITY2;

                            trnItemRef.Quantity = trnItemRef.QUANTITY2 * trnItemRef.CONFACTOR;
                            trnItemRef.REALQTY_IN = trnItemRef.QUANTITY2 * trnItemRef.CONFACTOR;
                            trnItemRef.ALTQTY_IN = trnItemRef.QUANTITY2;
                            // A positive amount discount wins. Otherwise the percent is written
                            // with a "%" suffix, so TrnProdObj_PropertyChanged-style parsing reads
                            // it as a percentage.
                            trnItemRef.IDIS = (trnItemRef.DiscountByAmt > 0) ? trnItemRef.DiscountByAmt.ToString() : (trnItemRef.DiscountByPercent.ToString() + "%");

                            if (!string.IsNullOrEmpty(vm.WareHouse))
                            {
                                trnItemRef.WAREHOUSE = vm.WareHouse;
                            }

                            TrnMainBaseModelObj.ProdList.Add(trnItemRef);
                        }

                    }
                }
                // The bill is recomputed whenever the chooser was shown, even if the user
                // cancelled.
                TrnMainBaseModelObj.ReCalculateBill();
            }
        }



        /// <summary>
        /// Returns a new copy of StaticCollection.AllAccountList on each call.
        /// </summary>
        public ObservableCollection<TAcList> GetAccountList()
        {
            return new ObservableCollection<TAcList>(StaticCollection.AllAccountList);
        }

        /// <summary>
        /// Builds the voucher from a transfer-out reference in another database. It needs a voucher
        /// number and Refno. Only lines listed in RefList with a quantity above zero are added,
        /// using that quantity.
        /// </summary>
        public override void ImportDataLoad(object obj)
        {
            try
            {
                if (TrnMainBaseModelObj.VoucherNumber == 0 || Refno == null)
                {
                    MessageBox.Show("Please Enter the Voucher No. or Referece No.", "ALERT");
                    return;
                }
                using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(GlobalClass.DataConnectionString))
                {
                    // The party is found by joining the reference's COMPANYID to an account's
                    // ACCODE.
                    TrnMainBaseModel Tmain = conn.QueryFirst<TrnMainBaseModel>("SELECT M.VCHRNO, A.ACID PARAC FROM RMD_TRNMAINS M LEFT JOIN RMD_ACLIST A ON M.COMPANYID = A.ACCODE WHERE VCHRNO = @Refno", new { Refno });
                    if (Tmain == null)
                    {
                        MessageBox.Show("Given ref Transfer Out does not exists.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    TrnMainBaseModelObj.REFBILL = Tmain.VCHRNO;
                    // In Credit mode the party is set through SelectedAccount, which also sets
                    // TRNAC and PARAC. Otherwise only PARAC is set, and only when the party is in
                    // SupplierList; if not, PARAC becomes null.
                    if (TrnMode == "Credit")
                    {
                        SelectedAccount = AccountList.FirstOrDefault(x => x.ACID == Tmain.PARAC);
                    }
                    else
                    {
                        TrnMainBaseModelObj.PARAC = SupplierList.FirstOrDefault(x => x.ACID == Tmain.PARAC)?.ACID;
                    }
                    // Each line brings its item code, description and VAT flag from MENUITEM.
                    // CONFACTOR defaults to 1 when no alternate unit row matches.
                    IEnumerable<TrnProd> prodList = conn.Query<TrnProd>("SELECT P.*, MI.MENUCODE, MI.DESCA ITEMDESC, MI.VAT ISVAT, ISNULL(U.CONFACTOR, 1) CONFACTOR FROM RMD_TRNPRODS P \r\nJOIN MENUITEM MI ON P.MCODE = MI.MCODE\r\nLEFT JOIN MultiAltUnit U ON P.MCODE = U.MCODE AND P.ALTUNIT = U.ALTUNIT \r\nWHERE VCHRNO = @Refno", new { Refno });
                    IEnumerable<TBatch> batchList = conn.Query<TBatch>("SELECT * FROM TMP_BATCHPRICE_MASTER WHERE VCHRNO = @RefNo", new { Refno });
                    if (prodList != null)
                    {
                        TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>();
                        // The Select is deferred, so each First call below runs the projection
                        // again and returns a new TrnProd for every reference row.
                        IEnumerable<TrnProd> refProds = prodList.Select(x =>
                        {
                            TrnProd prod = new TrnProd();
                            prod.ISVAT = x.ISVAT;
                            prod.BC = x.BC;
                            prod.MCODE = x.MCODE;
                            prod.UNIT = x.UNIT;
                            prod.ITEMDESC = x.ITEMDESC;
                            prod.Quantity = x.Quantity;
                            prod.RATE = x.RATE;
                            prod.PRATE = x.RATE;
                            prod.MENUCODE = x.MENUCODE;
                            prod.ALTUNIT = x.ALTUNIT;
                            prod.ALTQTY_IN = x.AltQty;
                            prod.REALQTY_IN = x.RealQty;
                            prod.REALRATE = x.REALRATE;
                            prod.ALTRATE = x.ALTRATE;
                            // The reference warehouse is used when one is set; otherwise the
                            // current warehouse is used.
                            prod.WAREHOUSE = RefWHouse?.NAME ?? GlobalClass.CurWarehouse;
                            prod.SNO = x.SNO;
                            prod.BATCH = x.BATCH;
                            prod.CONFACTOR = x.CONFACTOR;
                            prod.EXPDATE = x.EXPDATE;
                            // The amount is RATE times Quantity. Example: rate 12.5 and quantity 4
                            // give AMOUNT 50 and GENERIC "50.00".
                            prod.AMOUNT = x.RATE * x.Quantity;
                            prod.GENERIC = (x.RATE * x.Quantity).ToString("#0.00");
                            // The batch is matched on both item code and batch code; if there is
                            // no match, BatchDetails is null.
                            prod.BatchDetails = batchList.FirstOrDefault(b => b.MCODE == x.MCODE && b.BATCHCODE == x.BATCH);
                            return prod;
                        });
                        if (RefList != null)
                        {
                            foreach (RefListModel refItem in RefList)
                            {
                                if (refItem.Qty > 0)
                                {
                                    // Each reference row must match a line by MCODE and SNO. If
                                    // none matches, First throws and the catch shows the message.
                                    TrnProd prod = refProds.First(x => x.MCODE == refItem.MCODE && x.SNO == refItem.SNO);
                                    prod.Quantity = refItem.Qty;
                                    TrnMainBaseModelObj.ProdList.Add(prod);
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show("Reference list is empty! Please vertify the quantity first.");
                        }
                    }
                    // The reference number becomes the supplier bill number, and the entry state
                    // is cleared for the next input.
                    TrnMainBaseModelObj.CHALANNO = Refno;
                    TrnProdObj = new TrnProd();
                    productObj = new Product();
                    RefList = null;
                    BARCODE = null;
                    isFocusable();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public RelayCommand ImportCSVCommand
        {
            // Each read creates a new command, bound to the guarded ExecuteImport.
            get { return new RelayCommand(ExecuteImport); }
        }
        public RelayCommand BrowseSupplierWiseItemCommand
        {
            get { return new RelayCommand(BrowseSupplierWiseItem); }
        }

        public RelayCommand IsVatBillCommand
        {
            get
            {
                return new RelayCommand(ExecuteIsVatBill);
            }
        }

        /// <summary>
        /// Runs the purchase order screen's supplier browse for the supplier in PARAC. Each line it
        /// returns goes through the entry line and ExecuteAdd, so every line passes the same
        /// account, VAT and net amount checks as a manual entry.
        /// </summary>
        private void BrowseSupplierWiseItem(object obj)
        {
            try
            {
                var PO = new PurchaseOrderEntryViewModel(VoucherTypeEnum.PurchaseOrder);
                PO.selectedPopupSupplier = SupplierList.Where(x => x.ACID == this.TrnMainBaseModelObj.PARAC).FirstOrDefault();
                PO.browseCommand.Execute(null);

                if (PO.TrnMainBaseModelObj.ProdList.Count > 0)
                {
                    foreach (TrnProd tpod in PO.TrnMainBaseModelObj.ProdList)
                    {
                        // The line's UNIT is looked up as an alternate unit of the item. If it is
                        // not found, a unit with CONFACTOR 1 is used, so the quantity is taken as
                        // base units.
                        if (AltUnitList.Any(x => x.MCODE == tpod.MCODE && x.ALTUNIT == tpod.UNIT))
                        {
                            SelectedAltUnit = AltUnitList.First(x => x.MCODE == tpod.MCODE && x.ALTUNIT == tpod.UNIT);
                        }
                        else
                        {
                            SelectedAltUnit = new AlternateUnit()
                            {
                                ALTUNIT = tpod.UNIT,
                                CONFACTOR = 1
                            };
                        }

                        TrnProdObj.MCODE = tpod.MCODE;
                        TrnProdObj.Product = new Product(TrnProdObj.MCODE, true); //Re-Fetch Product
                        TrnProdObj.UNIT = tpod.UNIT;
                        TrnProdObj.RATE = TrnProdObj.REALRATE = tpod.REALRATE;
                        TrnProdObj.ALTRATE = tpod.ALTRATE;
                        // The quantity is entered as the alternate quantity text, to be read in
                        // the selected unit.
                        TrnProdObj.ALTQTY_INSTR = tpod.Quantity.ToString();
                        TrnProdObj.BC = tpod.BC;
                        TrnProdObj.MENUCODE = tpod.MENUCODE;
                        TrnProdObj.ITEMDESC = tpod.ITEMDESC; //set desc after mcode, else it will remain null
                        SetWarehouse(TrnProdObj);
                        TrnProdObj.ISVAT = tpod.ISVAT;
                        ExecuteAdd(null);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "IMS - POS", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// On a VAT bill, each line takes its product's VAT flag, or 1 when the line has no
        /// product; otherwise every line is set to 0. The bill is recomputed after each line, so an
        /// empty list is not recomputed at all.
        /// </summary>
        private void ExecuteIsVatBill(object obj)
        {
            foreach (var item in TrnMainBaseModelObj.ProdList)
            {
                if (IsVatBill == true)
                {
                    item.ISVAT = item.Product == null ? Convert.ToByte(1) : item.Product.VAT;
                }
                else { item.ISVAT = 0; }
                TrnMainBaseModelObj.ReCalculateBill();
            }
        }

        ObservableCollection<Vehicle> _vehiclesPartsList;

        public ObservableCollection<Vehicle> vehiclesPartsList
        {
            get
            {
                return _vehiclesPartsList;
            }
            set
            {
                _vehiclesPartsList = value;
                OnPropertyChanged("vehiclesPartsList");
            }
        }
        /// <summary>
        /// Each read creates a new command instance.
        /// </summary>
        public RelayCommand AddVehiclesDetailsCommand { get { return new RelayCommand(ExecuteAddVehiclesDetailsCommand); } }


        private bool _IsCheckedShowStock;
    }
}
