/*
 * A partial view-model for a voucher entry screen that keeps one transaction object,
 * TrnMainBaseModelObj, in step with what the screen binds to. Property setters write voucher
 * number, suffix, date, mode and per-item discount into that object and raise change
 * notifications. Voucher and proforma lists are fetched on a background task and delivered through
 * their setters. Choosing a proforma invoice starts a load chain that subclasses complete by
 * overriding. TrnMainBaseModelObj must be assigned before CheckTrn_Date, the discount setters or
 * the proforma load run, and FormInventoryMode must be set before it is read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ImsPosLibraryCore;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibrary;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Models;
using ImsPosLibraryCore.Helper;
using System.Windows;
using System.Windows.Controls;
using POS.ViewModel;

namespace POS.Library
{
    public partial class ucEntryPartViewModel : BaseViewModel
    {
        private string _FormInventoryMode;

        private string _ImportFormat;

        /// <summary>
        /// Backing field for daTran. It is created on first access and reused afterwards.
        /// </summary>
        private TrnmainSaveAndLoad _SaveObj;
        internal TrnmainSaveAndLoad daTran
        {
            get
            {
                if (_SaveObj == null)
                    _SaveObj = new TrnmainSaveAndLoad();
                return _SaveObj;
            }
        }

        public string _refno = "";

        public importExportDataAccess ieda;

        private ProductSaveAndUpdate psu;

        private bool _IsDisplayMessageEnable;
        private string _DisplayMessage;

        public bool IsDisplayMessageEnable
        {
            get
            { return _IsDisplayMessageEnable; }
            set
            {
                _IsDisplayMessageEnable = value;
                OnPropertyChanged("IsDisplayMessageEnable");
            }
        }
        public string DisplayMessage
        {
            get { return _DisplayMessage; }
            set
            {
                _DisplayMessage = value;
                OnPropertyChanged("DisplayMessage");
            }
        }

        /// <summary>
        /// True only when the wholesale-rate setting equals 1; any other value counts as off.
        /// </summary>
        private bool IsWholesale
        {
            get
            {
                return GlobalSetting.OnlyWholesaleRateInBackend == 1;
            }
        }

        public bool ChkExciseVisible
        {
            get
            {
                // The cast needs TrnMainBaseModelObj to be a TTrnMain, or an InvalidCastException
                // is thrown. The result is true only for Purchase vouchers while the ECS setting
                // is 1.
                return ((TTrnMain)TrnMainBaseModelObj).VoucherType == VoucherTypeEnum.Purchase && GlobalSetting.EnableECS == 1;
            }
        }


        public string ImportFormat
        {
            get
            { return _ImportFormat; }
            set
            {
                _ImportFormat = value;
                OnPropertyChanged("ImportFormat");
            }
        }

        /// <summary>
        /// Chooses the voucher series that VoucherSeriesList and GetVoucharlist read, so it must be
        /// set before either runs.
        /// </summary>
        public VoucherTypeEnum JournalType;

      
        public VoucherSeries SelectedVoucherSeries
        {
            get;
            set;
        }

        private ObservableCollection<VoucherSeries> _VoucherSeriesList;

        public ObservableCollection<VoucherSeries> VoucherSeriesList
        {
            get
            {
                // The series list is read once, for the JournalType current at that moment, and
                // cached. Later changes to JournalType do not reload it, and the setter replaces
                // it without notification.
                if (_VoucherSeriesList == null)
                    _VoucherSeriesList = new ReadVoucherSeries().GetSeriesList(JournalType);
                return _VoucherSeriesList;
            }
            set
            {
                _VoucherSeriesList = value;
            }
        }

        private string _total;

        public string total
        {
            get
            {
                
                    // Recomputed on every read as the sum of NETAMOUNT over ProdList, with two
                    // decimals, so NETAMOUNT values 10.5 and 4.25 give "14.75". A value assigned
                    // through the setter is overwritten at the next read.
                    _total = TrnMainBaseModelObj.ProdList.Sum(i => GParse.ToDecimal(i.NETAMOUNT)).ToString("#0.00");
                               

                return _total;
            }
            set
            {
                _total = value;
                OnPropertyChanged("total");
                OnPropertyChanged("Ftotal");
            }
        }

        public string Ftotal
        {
            get
            {
                // Divides the last cached _total by EXRATE, using 1 when EXRATE is 0. A _total of
                // "150.00" with EXRATE 1.5 gives 100.
                return (GParse.ToDecimal(_total) / (((TTrnMain)TrnMainBaseModelObj).EXRATE == 0 ? 1 : ((TTrnMain)TrnMainBaseModelObj).EXRATE)).ToString();
            }
        }
        public bool EnableForex
        {
            get;
            set;
        }
        public bool DisableForex
        {
            get;
            set;
        }

        private bool _isVehicle;

        public bool isVehicle
        {
            get { return _isVehicle; }
            set { _isVehicle = value; OnPropertyChanged("isVehicle"); }
        }

        public bool ExciseVisible
        {
            get;
            set;
        }


        public string Refno
        {
            get
            {
                return _refno;
            }
            set
            {
                _refno = value;

                OnPropertyChanged("Refno");


            }
        }

        public RelayCommand VehiclesDetailEntryCommand
        {
            get;
            set;
        }

        public RelayCommand LoadGridData
        {
            get
            {
                // A new RelayCommand is built on every read. It can run only while
                // EntryPanelEnabled is true.
                return new RelayCommand(ExecuteGridLoad, CanExecuteGridLoad);
            }
        }

        /// <summary>
        /// Writing this field directly skips the date handling in the CheckTrn_Date setter.
        /// </summary>
        public bool _CheckTrn_Date;
        public virtual bool AllowBackDateEntry
        {
            get
            {
                // True when the current user has a right named BACKDATEENTRY, compared
                // case-insensitively, whose value is exactly "1".
                return GlobalClass.CurUser.userRights.Any(x => x.right.Equals("BACKDATEENTRY", StringComparison.CurrentCultureIgnoreCase) && x.value == "1");
            }
        }


        private string _voucherprefix;

        /// <summary>
        /// Assigning this field directly skips the notification and the PropertyChanged
        /// subscription that the TrnMainBaseModelObj setter performs.
        /// </summary>
        public TrnMainBaseModel _TrnMainBaseModelObj;

        /// <summary>
        /// Provide Division Key for division based transaction
        /// 
        /// </summary>
        public string Division { get; set; }

        /// <summary>
        /// Used for Inventory Movement Mode on load to prevent re-allocation.
        /// </summary>
        public string FormInventoryMode
        {
            get
            {
                // A null or empty mode throws here, so a subclass must assign it through the
                // protected setter before anything reads it.
                if (string.IsNullOrEmpty(_FormInventoryMode))
                    throw new Exception("Inventory Movement mode is not set properly");

                return _FormInventoryMode;
            }
            protected set { _FormInventoryMode = value; }
        }

        private ObservableCollection<TDivision> _divisions;
        public ObservableCollection<TDivision> Divisions
        {
            get
            {
                if (_divisions == null)
                {
                    // Built once from the static division list, keeping only divisions whose
                    // INITIAL appears in the current user's division list.
                    var uDivs = from d in StaticCollection.DivisionList
                                where GlobalClass.CurUser.divisions.Any(y => y == d.INITIAL)
                                select d;
                    _divisions = new ObservableCollection<TDivision>(uDivs);
                }
                return _divisions;
            }
        }

        private bool _ShowLoadByRequisition;
        public bool ShowLoadByRequisition
        {
            get
            {
                return _ShowLoadByRequisition;
            }
            set
            {
                _ShowLoadByRequisition = value;
                OnPropertyChanged("ShowLoadByRequisition");
            }
        }

        public bool EnableVehicleImport
        {
            get
            {
                return GlobalSetting.HASVEHICLESALE == 1;
            }
        }

        public bool CheckTrn_Date
        {
            get
            {
                return _CheckTrn_Date;
            }
            set
            {
                // Setting the same value returns at once, so no date is changed.
                if (_CheckTrn_Date == value) { return; }
                _CheckTrn_Date = value;
                OnPropertyChanged("CheckTrn_Date");

                if (_CheckTrn_Date)
                {
                    // Turning the check on fills TRN_DATE with the current time and BS_DATE with
                    // its converted date only when no date exists yet. Turning it off clears
                    // TRN_DATE but leaves BS_DATE as it was.
                    if (!TrnMainBaseModelObj.TRN_DATE.HasValue)
                    {
                        TrnMainBaseModelObj.TRN_DATE = DateTime.Now;
                        TrnMainBaseModelObj.BS_DATE = GlobalClass.GetBSDate(TrnMainBaseModelObj.TRN_DATE.Value);
                    }
                }
                else
                    TrnMainBaseModelObj.TRN_DATE = null;

                OnPropertyChanged("CheckTrn_Date");
                OnPropertyChanged("BS_DATE");
            }
        }

        public string Voucherprefix
        {
            get
            {
                return _voucherprefix;
            }
            internal set
            {
                _voucherprefix = value;
                OnPropertyChanged("Voucherprefix");
            }
        }

       


        // INTERFACE TOOLS


        public TrnMainBaseModel TrnMainBaseModelObj
        {
            get
            {
                return _TrnMainBaseModelObj;
            }
            set
            {
                _TrnMainBaseModelObj = value;
                OnPropertyChanged("TrnMainBaseModelObj");

                // The handler is attached after the notification is raised. Assigning null throws
                // a NullReferenceException at this line.
                TrnMainBaseModelObj.PropertyChanged += SelectedParty_PropertyChanged;
            }
        }
        public TDivision selectedDivision
        {
            get
            {
                // With Division set, the matching entry in DivisionList is returned, and First
                // throws if none has that INITIAL. Otherwise the current global division is used.
                if (!string.IsNullOrEmpty(Division))
                    return DivisionList.First(x => x.INITIAL == Division);
                return GlobalClass.CurDivision;
            }
        }
        public string LedgerType
        {
            get;
            set;
        }

        public bool IndDiscountVisible { get; set; }

        internal bool _IndDiscountByPercent;
        internal string _IndDiscountValueStr;
        internal decimal _IndDiscountValue;

        public string IndDiscountValueStr
        {
            get { return _IndDiscountValueStr; }
            set
            {
                _IndDiscountValueStr = value;
                // Parses the text and passes it to IndDiscountValue, which also writes the
                // discount into the current item.
                IndDiscountValue = GParse.ToDecimal(value);
                OnPropertyChanged("IndDiscountValueStr");
            }
        }
        public decimal IndDiscountValue
        {
            get { return _IndDiscountValue; }
            set
            {
                _IndDiscountValue = value;

                // The text is rewritten only when it is empty or parses to a different number, so
                // typed text such as "5.0" survives a value of 5. A value of 0 formats to an empty
                // string under "#.##".
                if (string.IsNullOrEmpty(_IndDiscountValueStr) || GParse.ToDecimal(_IndDiscountValueStr) != value)
                    _IndDiscountValueStr = _IndDiscountValue.ToString("#.##");

                SetIndDiscount();
                OnPropertyChanged("IndDiscountValue");
            }
        }
        public bool IndDiscountByPercent
        {
            get { return _IndDiscountByPercent; }
            set
            {
                _IndDiscountByPercent = value;
                OnPropertyChanged("IndDiscountByPercent");
                SetIndDiscount();
            }
        }

        /// <summary>
        /// Writes TrnProdObj.IDIS in one of three forms. By percent it is the raw text plus "%",
        /// e.g. "10%". For sale-rate vouchers, with DiscountAmtIncVat at 1 and a VAT product, the
        /// amount is divided by VatConRate, so 113 with a rate of 1.13 gives 100. Otherwise it is
        /// the raw text.
        /// </summary>
        private void SetIndDiscount()
        {
            if (_IndDiscountByPercent)
                TrnProdObj.IDIS = Convert.ToString(_IndDiscountValueStr) + "%";
            else if (TransactionValidator.SRateVouchers.Any(x => x == ((TTrnMain)TrnMainBaseModelObj).VoucherType)
                && GlobalSetting.DiscountAmtIncVat == 1 && productObj.VAT == 1)
            {
                TrnProdObj.IDIS = Convert.ToString(IndDiscountValue / GlobalSetting.VatConRate);
            }
            else
                TrnProdObj.IDIS = Convert.ToString(_IndDiscountValueStr);
        }

        public override void ExecuteDumpToFile(object obj)
        {
            // The transaction object is dumped instead of the command argument.
            base.ExecuteDumpToFile(TrnMainBaseModelObj);
        }


        // vOUCHAR REGION


        ObservableCollection<object> _voucharList;
        public ObservableCollection<object> voucharList
        {
            get
            {
                // The first read starts a background fetch and returns null. The list arrives
                // later through the setter, whose notification updates bindings.
                if (_voucharList == null)
                {
                    GetVoucharlist();
                }
                return _voucharList;
            }
            set
            {
                _voucharList = value;
                OnPropertyChanged("voucharList");
            }
        }

        /// <summary>
        /// Uses Voucherprefix, or the series main prefix when that is empty. The fetch runs on a
        /// thread-pool task, and the result is assigned through the setter on that thread.
        /// </summary>
        public virtual void GetVoucharlist()
        {
            string prefix = Voucherprefix;
            VoucherSeries vseriesClass = new VoucherSeries(JournalType);

            if (string.IsNullOrEmpty(prefix))
                prefix = vseriesClass.VoucherMainPrefix;


            Task.Run(async () =>
            {
                var voucherObjList = await ListOfVouchers.getVouchers(JournalType.ToString(),
                    vseriesClass.VoucherMainPrefix, prefix, Division);

                voucharList = new ObservableCollection<object>(voucherObjList);
            });
        }


        ObservableCollection<object> _ProfomaVoucharList;
        public ObservableCollection<object> ProfomaVoucharList
        {
            get
            {
                // Same lazy pattern as voucharList: the first read returns null, and the proforma
                // list arrives later through the setter.
                if (_ProfomaVoucharList == null)
                {
                    GetProfomaVoucharlist();
                }
                return _ProfomaVoucharList;
            }
            set
            {
                _ProfomaVoucharList = value;
                OnPropertyChanged("ProfomaVoucharList");
            }
        }

        public void GetProfomaVoucharlist()
        {
            string prefix = Voucherprefix;
            // The series main prefix and the lookup type passed to getVouchers both come from
            // the proforma series.
            VoucherSeries vseriesClass = new VoucherSeries(VoucherTypeEnum.Performa);

            if (string.IsNullOrEmpty(prefix))
                prefix = vseriesClass.VoucherMainPrefix;


            Task.Run(async () =>
            {
                var voucherObjList = await ListOfVouchers.getVouchers(VoucherTypeEnum.Performa.ToString(),
                    vseriesClass.VoucherMainPrefix, prefix, Division);

                ProfomaVoucharList = new ObservableCollection<object>(voucherObjList);
                });
        }

        private object _selectedVouchar;

        public object selectedVouchar
        {
            get
            {
                return _selectedVouchar;
            }
            set
            {
                

                // The mode decides what happens to the selection. NOTHING keeps it. LOADED first
                // clears VnString, which sets vn to 0 and, if the number was non-zero, calls
                // SetAction(ForNew), then keeps it. Any other mode discards it as null.
                if (Tmode== "NOTHING")
                {
                    _selectedVouchar = value;
                }
                else if (Tmode== "LOADED")
                {
                    VnString = "";
                    _selectedVouchar = value;
                }
                else
                    _selectedVouchar = null;

                OnPropertyChanged("selectedVouchar");
                OnPropertyChanged("selectedDivision");
                // Called after the notifications; its body is empty here.
                OnChangeSelectedVoucher();
            }
        }

        private object _SelectedShippingVouchar;
        public object SelectedShippingVouchar
        {
            get { return _SelectedShippingVouchar; }
            set
            {
                // Stored without the mode checks that selectedVouchar applies.
                _SelectedShippingVouchar = value;
                OnPropertyChanged("SelectedShippingVouchar");
                OnPropertyChanged("selectedDivision");
            }
        }

        private object _SelectedProformaInvoice;

        public object SelectedProformaInvoice
        {
            get
            {
                return _SelectedProformaInvoice;
            }
            set
            {
                // Setting the selection runs the proforma load at once.
                _SelectedProformaInvoice = value;
                OnPropertyChanged("SelectedProformaInvoice");
                OnchageSelectedProfomaInvoice();
            }
        }

        void OnchageSelectedProfomaInvoice()
        {

            LoadProfomaMethod();
        }

        public void LoadProfomaMethod()
        {
            // VCHRNO and INITIAL are read through dynamic binding. A null selection or an object
            // without these members fails at run time.
            TrnMainBaseModelObj.VCHRNO = ((dynamic)SelectedProformaInvoice).VCHRNO;
            TrnMainBaseModelObj.DIVISION = ((dynamic)SelectedProformaInvoice).INITIAL;

            // Goes through forLoadProfoma to ProformaLoadVoucher, which does nothing unless
            // overridden.
            forLoadProfoma();
        }

        public virtual void forLoadProfoma()
        {
            ProformaLoadVoucher();

        }

        public virtual void ProformaLoadVoucher()
        {

        }
        public virtual void forLoad()
        {
            // The voucher must be loaded first, because the reverse check reads the loaded
            // transaction.
            LoadVoucher();

            // A reversed voucher disables delete and edit, then shows a message naming the
            // reversing voucher and its remarks.
            if (new VoucherReverseDataAccess().CheckReverseVoucherStatus(TrnMainBaseModelObj))
            {
                DeleteEnabled = false;
                EditEnabled = false;
                MessageBox.Show("Selected voucher is reversed in Voucher (" + TrnMainBaseModelObj.ReverseStatus.VCHRNO + ") and Remarks : " + TrnMainBaseModelObj.ReverseStatus.Remarks, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private void OnChangeSelectedVoucher()
        {
        }


        // PartySelect REGION


        private Account _SelectedMainGroup;
        public Account SelectedMainGroup
        {
            get { return _SelectedMainGroup; }
            set
            {
                _SelectedMainGroup = value;
                OnPropertyChanged("SelectedMainGroup");
            }
        }

        private string _SelectedPartyType;
        public string SelectedPartyType
        {
            get { return _SelectedPartyType; }
            set
            {
                _SelectedPartyType = value;
                OnPropertyChanged("SelectedPartyType");
            }
        }

        public Account LeAccount
        {
            get
            {
                return _LeAccount;
            }
            set
            {
                _LeAccount = value;
                OnPropertyChanged("LeAccount");
            }
        }


        private Account _LeAccount;


        /// <summary>
        /// This is Voucher number property with suffix
        /// This property will display voucher number with suffix as 89-A by concatenating 
        /// voucher number and suffix
        /// </summary>
        private string _VnWithSuffix;
        public string VnWithSuffix
        {
            get
            {
                return _VnWithSuffix;
            }

            set
            {
                _VnWithSuffix = value;
                // Without a transaction object the text is only stored, and no number or suffix is
                // split out.
                if (TrnMainBaseModelObj != null)
                {
                    splitVn(value);
                }
                OnPropertyChanged("VnWithSuffix");
            }
        }

        private string _vnString;

        public string VnString
        {
            get { return _vnString; }
            set
            {
                int x;
                // Numeric text is kept and passed to vn only when the number differs. Any other
                // text, including "", clears the string and sets vn to 0. "45" gives vn 45, while
                // "45A" gives "" and 0.
                if (int.TryParse(value.ToString(), out x))
                {
                    _vnString = value;
                    if (vn != x)
                    {
                        vn = x;
                    }
                    OnPropertyChanged("VnString");
                }
                else
                {
                    this._vnString = "";
                    this.vn = 0;
                    OnPropertyChanged("VnString");
                }
            }
        }


        private string _ProformaVnString;

        public string ProformaVnString
        {
            get { return _ProformaVnString; }
            set
            {
                int x;
                // Writes the same vn as VnString, so a proforma number replaces the voucher number
                // and can trigger the same reset.
                if (int.TryParse(value.ToString(), out x))
                {
                    _ProformaVnString = value;
                    if (vn != x)
                    {
                        vn = x;
                    }
                    OnPropertyChanged("ProformaVnString");
                }
                else
                {
                    this._ProformaVnString = "";
                    this.vn = 0;
                    OnPropertyChanged("ProformaVnString");
                }
            }
        }

        public int _vn;

        public int vn
        {
            get
            {
                return _vn;
            }
            set
            {
                // In LOADED mode a different number first calls SetAction(ForNew), which leaves
                // the loaded voucher, before the number is stored.
                if (Tmode == "LOADED" && _vn != value)
                {
                    SetAction(ButtonAction.ForNew, null);
                }
                _vn = value;
                if (TrnMainBaseModelObj != null)
                {
                    // Copies the number into the transaction's VoucherNumber when a transaction
                    // exists.
                    TrnMainBaseModelObj.VoucherNumber = _vn;
                }

                OnPropertyChanged("vn");
            }
        }

        /// <summary>
        /// SPlit the voucher number with suffix by delimiter '-' and set its number and
        /// prefix in property
        /// </summary>
        /// <param name="value"></param>
        private void splitVn(string value)
        {
            // Splits at the first dash. "89-A" gives number 89 and suffix "A", "89-A-1" gives 89
            // and "A-1", and "-A" gives 0 and "A". Without a dash the whole text is the number, ""
            // gives 0 and the suffix is left unchanged. int.Parse throws a FormatException when
            // the number part is not numeric, e.g. "A-1".
            if (value.Contains("-"))
            {
                string[] x = value.Split('-');

                TrnMainBaseModelObj.VoucherNumber = string.IsNullOrEmpty(x[0]) ? 0 : int.Parse(x[0]);
                TrnMainBaseModelObj.VoucherSuffix = value.Substring(x[0].Length + 1);

            }
            else
            {
                TrnMainBaseModelObj.VoucherNumber = string.IsNullOrEmpty(value) ? 0 : int.Parse(value);

            }
        }

        public override string Tmode
        {
            get
            {
                return base.Tmode;
            }
            set
            {
                // The mode is copied into the transaction's Mode only while one exists. A
                // transaction assigned later gets no mode until Tmode is set again.
                base.Tmode = value;
                if (TrnMainBaseModelObj != null)
                {
                    TrnMainBaseModelObj.Mode = value;
                }
            }
        }

        private bool isTrn_dateEnabled;
        private double _ItemStock;
        private bool _IsStockLoading;
        private ObservableCollection<Item> _productList;

        /// <summary>
        /// Item database Object of main ProductList
        /// </summary>
        internal Product _productObj;

        /// <summary>
        /// Data Grid entry Item object
        /// </summary>
        private TrnProd _TrnProdObj;

        private AlternateUnit _selectedAltUnit;

        private TBatch _batch;
        private IEnumerable<TBatch> _BatchList;

        #region ViewModelInitialization
        public virtual bool CanExecuteGridLoad(object obj)
        {
            return EntryPanelEnabled;
        }

        protected virtual void ExecuteGridLoad(object obj)
        {
        }

        public override void RepositoryChanged()
        {
            base.RepositoryChanged();
            // Reloads the product list after the base class handles the repository change.
            ProductList = GetItemlist();
        }
        #endregion ViewModelInitialization

        #region FieldInitialization

        public string _SelectedProduct;

        /// <summary>
        /// Item Code fetch property when focus is lost from Item Code textbox(Focused on Navigation)
        /// </summary>
        private string _ItemCodeFocus;
        public string _BARCODE;
        private string _UnitFocus;
        private string _description;
        private bool _RateFocus;

        #endregion

        Vehicle _vObj;
        ObservableCollection<Vehicle> _Vehicles;

        string _GroupName;

        private bool _DisabledACTYPE;
        ObservableCollection<string> _PartyType;

        #region Party Ledger

        private LedgerAccountForDialogViewModel _vmLedgerAccount;
        private PartyMasterDialogViewModel _vmPartyMaster;

        bool _ShowLedger;
        bool _ShowParty;

        bool _ShowCustomMessageBox;

        private System.Windows.Media.Imaging.BitmapImage _ImageViewer;

        bool _ShowDocument;

        Visibility _ShowEmptyDocumentMessage;

        #endregion Party Ledger

        public override void NewMethod(object obj)
        {
            // Only the argument "NewVoucherFromCurrent" (case-insensitive) skips UndoMethod and
            // keeps the current entries, setting the action to ForNew directly. Any other
            // argument, including null, undoes first.
            if (!(obj?.ToString() ?? "").Equals("NewVoucherFromCurrent", StringComparison.CurrentCultureIgnoreCase))
                UndoMethod(null);
            else
                _action = ButtonAction.ForNew;

            // After the new voucher is prepared, the entry panel is enabled and focus index 2 is
            // requested.
            forNewVoucher();

            EntryPanelEnabled = true;
            FocusedElement = 2;
        }
    }
}
