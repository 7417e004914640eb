/*
 * Drives an additional-cost voucher screen. A purchase import voucher number (PiNo) loads its
 * items into a DataTable grid. Each cost account the user adds becomes a grid column, and its
 * amount is spread over the item rows in proportion to their Amount values. addColumn and
 * ExecuteDeleteAccount recalculate each row's Total and UnitCost and the summary row whose
 * Description is "Total"; they and FillGrid then raise DataTableChanged. SaveMethod turns
 * AdditionalCosts into paired debit and credit transaction rows, stores the grid as JSON and saves
 * the import details, and LoadVoucher rebuilds accounts, grid and PI number from these, while
 * forUndo and UndoPI reset the state.
 */
namespace POS.ViewModel {
    using Dapper;
    using ImsPosLibrary.Helpers;
    using ImsPosLibraryCore;
    using ImsPosLibraryCore.DataAccessLayer;
    using ImsPosLibraryCore.Helper;
    using ImsPosLibraryCore.Models;
    using Library;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;

    public class AdditionalCostViewModel : ucEntryPartViewModel {
        private bool _ShowSubledger = true;

        #region Account Related variables
        private ObservableCollection<TAcList> _AccountList;
        public event EventHandler DataTableChanged;

        /// <summary>
        /// Raised after _data gets new columns or is replaced, because the data property has no
        /// setter and so raises no change notice of its own.
        /// </summary>
        private void OnDataTableChaned() {
            DataTableChanged?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Built lazily on first read as a copy of StaticCollection.AllAccountList.
        /// </summary>
        public ObservableCollection<TAcList> AccountList
        {
            get
            {
                if (_AccountList == null)
                {
                    _AccountList = new ObservableCollection<TAcList>(StaticCollection.AllAccountList);
                }

                return _AccountList;
            }
            set
            {
                _AccountList = value;
                OnPropertyChanged("_AccountList");
            }
        }
        public RelayCommand AddAccountCommand { get; set; }
        public RelayCommand DeleteAccountCommand { get; set; }
        public RelayCommand LoadPiCommand { get; set; }   
        #endregion

        #region Journal Variables
        private decimal _amountDifference;
        private ObservableCollection<JournalTotal> _Totals;
        private decimal _totalAmount;
        TrnTran NewRow;

        private ObservableCollection<TrnTran> _TrntranList;
        private ObservableCollection<object> _PurchasedItems;
        private TAcList _SelectedCrAccount;
        private TAcList _SelectedDrAccount;
        public ObservableCollection<ImportDetailsItem> _SourceListDetails;
        #endregion

        #region Journal Properties
        public decimal amountDifference {
            get
            {
                return _amountDifference;
            }
            set
            {
                _amountDifference = value;
                OnPropertyChanged("amountDifference");
            }
        }

        public ObservableCollection<JournalTotal> Totals {
            get
            {
                return _Totals;
            }
            set
            {
                _Totals = value;
                OnPropertyChanged("Totals");
            }
        }

        public bool ShowSubledger {
            get
            {
                return _ShowSubledger;
            }
            set
            {
                _ShowSubledger = value;
            }
        }

        public decimal totalAmount {
            get
            {
                return _totalAmount;
            }
            set
            {
                _totalAmount = value;
                OnPropertyChanged("totalAmount");
            }
        }

        public ObservableCollection<TrnTran> TrntranList {
            get
            {
                return _TrntranList;
            }
            set
            {
                _TrntranList = value;
                OnPropertyChanged("TrntranList");
            }
        }

        public ObservableCollection<object> PurchasedItems {
            get
            {
                return _PurchasedItems;
            }
            set
            {
                _PurchasedItems = value;
            }
        }

        public TAcList SelectedCrAccount {
            get
            {
                return _SelectedCrAccount;
            }
            set
            {
                _SelectedCrAccount = value;
                OnPropertyChanged("SelectedCrAccount");
            }
        }

        public TAcList SelectedDrAccount {
            get
            {
                return _SelectedDrAccount;
            }
            set
            {
                _SelectedDrAccount = value;
                OnPropertyChanged("SelectedDrAccount");
            }
        }
        public List<AddtionCostItem> Items { get; set; }
        List<AddtionCostItem> items = new List<AddtionCostItem>();

        public ObservableCollection<ImportDetailsItem> SourceListDetails {
            get
            {
                return _SourceListDetails;
            }
            set
            {
                _SourceListDetails = value;
                OnPropertyChanged("SourceListDetails");
            }
        }
        private TrnTran _SelectedRow;
        public TrnTran SelectedRow {
            get
            {
                return _SelectedRow;
            }

            set
            {
                _SelectedRow = value;
                OnPropertyChanged("SelectedRow");

                // Each non-null assignment adds SelectedRow_PropertyChanged to the row; the
                // handler is not removed from a previous row, and assigning the same row again
                // adds it a second time.
                if (value != null) {
                    SelectedRow.PropertyChanged += SelectedRow_PropertyChanged;
                }
            }
        }

        private bool _PiVchrnoEdit;
        public bool PiVchrnoEdit {
            get
            {
                return _PiVchrnoEdit;
            }
            set
            {
                _PiVchrnoEdit = value;
                OnPropertyChanged("PiVchrnoEdit");
            }
        }

        /// <summary>
        /// Keeps Totals[0] in step with debit and credit edits, so Totals must already hold one
        /// entry, as forUndo ensures. Example: rows with debits 100 and 0 and credits 0 and 60 give
        /// TotalDr 100, TotalCr 60 and amountDifference 40; editing a debit then sets totalAmount
        /// to 100, editing a credit sets it to 60.
        /// </summary>
        private void SelectedRow_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "DRAMNT" || e.PropertyName == "CRAMNT") {
                Totals[0].TotalCr = TrntranList.Sum((x) => x.CRAMNT);
                Totals[0].TotalDr = TrntranList.Sum((x) => x.DRAMNT);

                amountDifference = Math.Abs(Totals[0].TotalCr - Totals[0].TotalDr);

                // resetting total amt
                if (e.PropertyName == "DRAMNT") {
                    totalAmount = TrntranList.Sum((x) => x.DRAMNT);
                }
                else if (e.PropertyName == "CRAMNT") {
                    totalAmount = TrntranList.Sum((x) => x.CRAMNT);
                }
            }
        }

        private bool _SubledgerVisible;
        public bool SubledgerVisible {
            get
            {
                return _SubledgerVisible;
            }
            set
            {
                _SubledgerVisible = value;
                OnPropertyChanged("SubledgerVisible");
            }
        }

        private ObservableCollection<TSubLedgerTran> _Subledgers;
        public ObservableCollection<TSubLedgerTran> Subledgers {
            get
            {
                return _Subledgers;
            }
            set
            {
                _Subledgers = value;
                OnPropertyChanged("Subledgers");
            }
        }

        private TSubLedgerTran _SelectedSubLedgertran;
        public TSubLedgerTran SelectedSubLedgertran {
            get
            {
                return _SelectedSubLedgertran;
            }

            set
            {
                _SelectedSubLedgertran = value;
                OnPropertyChanged("SelectedSubLedgertran");

            }
        }

        private decimal _SubLedgerDrTotal;
        public decimal SubLedgerDrTotal {
            get => _SubLedgerDrTotal;
            set
            {
                _SubLedgerDrTotal = value;
                OnPropertyChanged("SubLedgerDrTotal");
            }
        }

        private decimal _SubLedgerCrTotal;
        public decimal SubLedgerCrTotal {
            get => _SubLedgerCrTotal;
            set
            {
                _SubLedgerCrTotal = value;
                OnPropertyChanged("SubLedgerCrTotal");
            }
        }

        private decimal _trnTranDrTotal;
        public decimal trnTranDrTotal {
            get => _trnTranDrTotal;
            set
            {
                _trnTranDrTotal = value;
                OnPropertyChanged("trnTranDrTotal");
            }
        }

        private decimal _trnTranCrTotal;
        public decimal trnTranCrTotal {
            get => _trnTranCrTotal;
            set
            {
                _trnTranCrTotal = value;
                OnPropertyChanged("trnTranCrTotal");
            }
        }

        #endregion

        public AdditionalCostViewModel(VoucherTypeEnum vouchertype) : base(vouchertype) {
            JournalType = VoucherTypeEnum.AdditionalCost;
            // Tmode starts as "NOTHING" so that setting PiNo before any button action does not
            // clear the grid through UndoPI.
            Tmode = "NOTHING";
            // The header model starts with an empty voucher prefix; UndoMethod later recreates it
            // with Voucherprefix.
            _TrnMainBaseModelObj = new TrnMainBaseModel(JournalType, "");

            GlobalClass.StaticPropertyChanged += GlobalClass_StaticPropertyChanged;
            TrnMainBaseModelObj.PropertyChanged += TrnMainBaseModelObj_PropertyChanged;
            TrntranList = new ObservableCollection<TrnTran>();

            AddAccountCommand = new RelayCommand(ExecuteAddAccount);
            LoadPiCommand = new RelayCommand(ExecuteLoadPi);
            DeleteAccountCommand = new RelayCommand(ExecuteDeleteAccount);
            // Only a global setting of 1 turns the subledger display on.
            if (GlobalSetting.GblShowSubledger == 1) {
                ShowSubledger = true;
            }
            else {
                ShowSubledger = false;
            }
            // This table is a placeholder; FillGrid, UndoPI and LoadVoucher each replace _data
            // with a new table.
            _data = new System.Data.DataTable("tbl");
            Items = new List<AddtionCostItem>();
            AdditionalCosts = new List<AddtionalCostAccount>();
            // Removing before adding keeps this handler attached only once.
            PropertyChanged -= AdditionalCostViewModel_PropertyChanged;
            PropertyChanged += AdditionalCostViewModel_PropertyChanged;
            DisableForex = true;
        }

        /// <summary>
        /// The PI number can be changed in every mode except Edit, so an edited voucher keeps the
        /// PI its grid was built from.
        /// </summary>
        private void AdditionalCostViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "Tmode") {
                if (Tmode.ToUpper() == "EDIT") {
                    PiVchrnoEdit= false;
                }
                else {
                    PiVchrnoEdit = true;
                }
            }
        }

        private void GlobalClass_StaticPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "changeproperty") {
            }
        }

        /// <summary>
        /// Recomputes Totals[0], amountDifference and totalAmount after rows are added or removed;
        /// totalAmount takes the credit sum and falls back to the debit sum when that is zero, so
        /// credits of 0 and debits of 250 give 250.
        /// </summary>
        private void TrntranList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            if (e.NewItems != null) {
                Totals[0].TotalCr = TrntranList.Sum((x) => x.CRAMNT);
                Totals[0].TotalDr = TrntranList.Sum((x) => x.DRAMNT);

                amountDifference = Math.Abs(Totals[0].TotalCr - Totals[0].TotalDr);

                // resetting total amt
                totalAmount = TrntranList.Sum((x) => x.CRAMNT);

                if (totalAmount == 0) {
                    totalAmount = TrntranList.Sum((x) => x.DRAMNT);
                }
            }

            if (e.OldItems != null) {
                Totals[0].TotalCr = TrntranList.Sum((x) => x.CRAMNT);
                Totals[0].TotalDr = TrntranList.Sum((x) => x.DRAMNT);

                amountDifference = Math.Abs(Totals[0].TotalCr - Totals[0].TotalDr);

                // resetting total amt
                totalAmount = TrntranList.Sum((x) => x.CRAMNT);

                if (totalAmount == 0) {
                    totalAmount = TrntranList.Sum((x) => x.DRAMNT);
                }
            }
        }

        #region Additional Cost related properties
        /// <summary>
        /// The getter returns the DefaultView of whichever table _data currently holds, so a
        /// rebuilt table is what the view gets after DataTableChanged; the value stored by the
        /// setter is not what the getter returns.
        /// </summary>
        public DataView DataViewCosts {
            get
            {
                return data.DefaultView;
            }
            set
            {
                _DataViewCosts = value;
                OnPropertyChanged("DataViewCosts");
            }
        }
        private DataView _DataViewCosts;
        public System.Data.DataTable data {
            get { return _data; }
        }

        private DataTable _data;

        public List<AddtionalCostAccount> AdditionalCosts { get; set; }

        /// <summary>
        /// True when more than ten cost accounts have been added; the list is created if null so
        /// this check does not throw.
        /// </summary>
        public bool AdditionalCostCount {
            get
            {
                if (AdditionalCosts == null) {
                    AdditionalCosts = new List<AddtionalCostAccount>();
                }
                return AdditionalCosts.Count > 10;
            }
        }


        private decimal _Amount;

        public decimal Amount {
            get {
                return _Amount;
            }
            set { _Amount = value;
                OnPropertyChanged("Amount"); }
        }
       
        private string _Remarks;
        public string Remarks {
            get { return _Remarks; }
            set { 
                _Remarks = value;
                OnPropertyChanged("Remarks");
            }
        }


        /// <summary>
        /// Copied into each new account's IsUnitCost in addColumn and into the header's
        /// SaveUnitCost on save; it raises no change notice.
        /// </summary>
        bool _IsGroupCost;
        public bool IsGroupCost {
            get { return _IsGroupCost; }
            set { _IsGroupCost = value; }
        }


        private string _PiNo;
        public string PiNo {
            get {
                return _PiNo;
            }
            // A new non-empty PI number that differs from the current one clears the loaded grid
            // and account pickers through UndoPI, except while Tmode is "NOTHING"; an empty value
            // never triggers it. LoadVoucher writes _PiNo directly to bypass this.
            set {
                if (!string.IsNullOrEmpty(value)) {
                    if (_PiNo != value && Tmode != "NOTHING") {
                        UndoPI();
                    }
                }
                _PiNo = value;
                OnPropertyChanged("PiNo");
            }
        }

        private string _AmountStr;
        private dynamic _selectedPIVouchar;

        /// <summary>
        /// The selection is held as dynamic, so its VNO member is resolved at run time and copied
        /// into PiNo, which may clear the grid through the PiNo setter; an object without VNO
        /// throws at that point.
        /// </summary>
        public object selectedPIVouchar {
            get {
                return _selectedPIVouchar;
            }
            set {
                _selectedPIVouchar = value;
                if (_selectedPIVouchar != null) {
                    PiNo = _selectedPIVouchar?.VNO;
                }
                OnPropertyChanged("selectedPIVouchar");
            }
        }
        public string AmountStr {
            get
            {
                // A string passed to a numeric format item comes back unchanged, so both branches
                // return the stored text as typed.
                if (GParse.ToDecimal(_AmountStr) > 0) {
                    return string.Format("{0:#0.00}", _AmountStr);
                }
                return _AmountStr;

            }
            set
            {
                // Partial entries are stored for display without touching Amount: null, a bare
                // fraction of zeros, text ending in a dot and text whose fraction ends in 0 all
                // return early. Example: "12" sets Amount to 12, "12.5" sets it to 12.5, and
                // "12.50" keeps the text but leaves Amount at its previous value.
                if (value == null || value == ".0" || value == ".00" || value == ".000") {
                    _AmountStr = value;
                    OnPropertyChanged("AmountStr");
                    return;
                }
                // Text with a second dot is rejected: the field keeps its previous value and no
                // notice is raised.
                if (value.ToCharArray().Count(c => c == '.') > 1) {
                    return;
                }
                var parts = value.Split('.');
                if (parts.Length > 1) {
                    if (parts[1].Length == 0) {
                        _AmountStr = value;
                        OnPropertyChanged("AmountStr");
                        return;
                    }
                    if (parts[1].EndsWith("0")) {
                        _AmountStr = value;
                        OnPropertyChanged("AmountStr");
                        return;
                    }
                }
                _AmountStr = value;
                Amount = GParse.ToDecimal(value);
                OnPropertyChanged("AmountStr");
            }
        }
        string _PPNO;
        public string PPNO {
            get {
                return _PPNO;
            }
            set {
                _PPNO = value;
                OnPropertyChanged("PPNO");
            }
        }
        string _LCNO;
        public string LCNO {
            get {
                return _LCNO;
            }
            set {
                _LCNO = value;
                OnPropertyChanged("LCNO");
            }
        }
        decimal _QTY;
        public decimal QTY {
            get {
                return _QTY;
            }
            set {
                _QTY = value;
                OnPropertyChanged("QTY");
            }
        }
        decimal _TotNtaxable;
        public decimal TotNtaxable {
            get {
                return _TotNtaxable;
            }
            set {
                _TotNtaxable = value;
                OnPropertyChanged("TotNtaxable");
            }
        }

        decimal _TotVat;
        public decimal TotVat {
            get {
                return _TotVat;
            }
            set {
                _TotVat = value;
                OnPropertyChanged("TotVat");
            }
        }

        decimal _TotNetAmt;
        public decimal TotNetAmt {
            get {
                return _TotNetAmt;
            }
            set {
                _TotNetAmt = value;
                OnPropertyChanged("TotNetAmt");
            }
        }

        decimal _TotTaxable;
        public decimal TotTaxable {
            get {
                return _TotTaxable;
            }
            set {
                _TotTaxable = value;
                OnPropertyChanged("TotTaxable");
            }
        }
        ImportDetailsItem _SELECTEDOBJ;
        public ImportDetailsItem SELECTEDOBJ {
            get {
                return _SELECTEDOBJ;
            }
            set {
                // Each selection re-sums the quantity and value totals over the whole of
                // SourceListDetails, which must not be null; the totals do not depend on which row
                // was selected.
                QTY = SourceListDetails.Sum(x => x.QUANTITY);
                TotNtaxable = SourceListDetails.Sum(x => x.NTAXABLEVALUE);
                TotVat = SourceListDetails.Sum(x => x.VATVALUE);
                TotNetAmt = SourceListDetails.Sum(x => x.NETVALUE);
                TotTaxable = SourceListDetails.Sum(x => x.TAXABLEVALUE);
                _SELECTEDOBJ = value;
                OnPropertyChanged("SELECTEDOBJ");
                OnPropertyChanged("TotNtaxable");
                OnPropertyChanged("QTY");
                OnPropertyChanged("TotVat");
                OnPropertyChanged("TotNetAmt");
                OnPropertyChanged("TotTaxable");
            }
        }
        ObservableCollection<object> _pVoucherList;
        public ObservableCollection<object> pVoucherList {

            get {
                // The first read starts a background load and returns null; the list arrives later
                // through the setter, which raises PropertyChanged from the task's thread. Each
                // read made before the load completes starts another load.
                if (_pVoucherList == null) {
                    GetPIVoucharlist();
                }
                return _pVoucherList;
            }
            set {
                _pVoucherList = value;
                OnPropertyChanged("pVoucherList");
            }
        }

        public virtual void GetPIVoucharlist() {
            // Falls back to the PI series main prefix when no voucher prefix is set, then fetches
            // the list for this journal type and division on the thread pool.
            var prefix = Voucherprefix;
            VoucherSeries vseriesClass = new VoucherSeries(VoucherTypeEnum.PI);
            if (string.IsNullOrEmpty(prefix)) {
                prefix = vseriesClass.VoucherMainPrefix;
            }
            Task.Run(async () => {
                var list = await ListOfVouchers.getVouchers(
                JournalType.ToString(),
                vseriesClass.VoucherMainPrefix,
                prefix,
                Division); pVoucherList = new ObservableCollection<object>(list);
            });
        }
        #endregion
        #region Additional Cost Methods
        public void ExecuteLoadPi(object obj) {
            try {
                // REFBILL is "PI" + PiNo + "-" + division + "-" + fiscal year ID, so PiNo "12"
                // gives a value starting "PI12-"; LoadVoucher takes the text before the first '-'
                // and drops "PI", which gives back the number only when PiNo holds no '-'.
                TrnMainBaseModelObj.REFBILL = "PI" + PiNo + "-" + GlobalClass.DIVISION + "-" + GlobalClass.CurFiscalYear.PhiscalID;
                PurchasedItems = new ObservableCollection<object>();
                // FillGrid throws "Voucher not found" for a missing or empty item list, which the
                // catch below reports; PiVchrnoEdit is only cleared when loading succeeds, so the
                // PI number stays editable after a failure.
                Items = AdditionalCostDataAccess.Instance.GetImportPurchaseItems(TrnMainBaseModelObj.REFBILL, "", "");
                FillGrid(Items);
                // Import detail rows start with only name, quantity and unit from the items; their
                // other values are left as the object initializes them and must pass
                // ValidateTaxableAmtAndNtaxableAmt before a save.
                this.SourceListDetails = Items.Select(x => new ImportDetailsItem() { ITEMNAME = x.Description, QUANTITY = x.Quantity, UNIT = x.Unit }).ToList().ToObservableCollection();
                PiVchrnoEdit = false;
            }
            catch (Exception cs) {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("LoadPI", cs.Message, cs, true));
            }
        }
        /*  Add Additional Cost Method */
        private void ExecuteAddAccount(Object obj) {
            // Nothing is added without a debit account and a non-zero Amount.
            if (_SelectedDrAccount == null) {
                return;
            }

            if (Amount == 0) {
                return;
            }

            // addColumn reports its own failures, so the inputs below are cleared even when no
            // column was added.
            addColumn(this.SelectedDrAccount, Amount, Remarks);
            // setting defaults.
            Amount = 0;
            AmountStr = "";
            SelectedDrAccount = null;
            SelectedCrAccount = null;
            Remarks = "";
        }

        /* Delete AdditionalCost Method */
        private void ExecuteDeleteAccount(Object obj) {
            try {
                // obj is the column name; it must equal an AcName exactly, and both were built
                // from the same trimmed account name.
                if (obj != null) {
                string cost = obj.ToString();
                AddtionalCostAccount item = AdditionalCosts.Find(x => x.AcName == cost);
                if (item != null) {
                    AdditionalCosts.Remove(item);
                    // Removing a cost column leaves Total and UnitCost as the last two columns,
                    // which CalculateItemCosting relies on when it stops before them.
                    data.Columns.Remove(cost);
                    CalculateItemCosting();
                    CalculateTotal();
                    OnDataTableChaned();
                }
                else {
                    throw new Exception("Column [" + cost + "] not found in Additional cost list");
                }
                }
                else {
                    throw new Exception("Column Name is not valid");
                }
            }
            catch (Exception ex) {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("ExecuteDeleteAccount", ex.Message, ex, true));
            }
        }

        /*adding column to the grid*/
        public void addColumn(TAcList ColumnAccount, decimal value, string remarks = "") {


            // The new account becomes a text column placed just before Total and UnitCost, so
            // every cost column sits from index 9 up to the last two columns.
            try {
                // Columns are named by trimmed account name; a second column for the same account
                // is refused and the error reported by the catch below.
                if (_data.Columns.Contains(ColumnAccount.ACNAME.Trim())) {
                    throw new Exception("Column [" + ColumnAccount.ACNAME.Trim() + "] already exists in the grid");
                }
                // The account is recorded before the grid changes; building it reads
                // SelectedCrAccount.ACID, so with no credit account selected this throws before
                // the Add and nothing changes.
                AdditionalCosts.Add(
                        new AddtionalCostAccount() {
                            Acid = ColumnAccount.ACID,
                            AcName = ColumnAccount.ACNAME.Trim(),
                            Amount = value,
                            Remarks = remarks,
                            AccountItem = ColumnAccount,
                            B_ACID = SelectedCrAccount.ACID,
                            B_AccountItem = SelectedCrAccount,
                            IsUnitCost = IsGroupCost,

                        }
                    );

                // to calculate percentage
                decimal itemCost = 0;
                // itemCost is the sum of the Amount column over the item rows, skipping the
                // summary row, and is the base the new cost is spread over.
                var structurValues = data.AsEnumerable()
                .Where(f => f.Field<string>("Description") != "Total").ToList();
                var gridTempList = data.Columns["Amount"];
                foreach (var items in structurValues) {
                    var items_value = items[gridTempList].ToString();
                    itemCost += GParse.ToDecimal(items_value);
                }
                // to calculate percentage

                //Experimental
                if (_data.Columns["Total"] != null) {
                    // Total and UnitCost are dropped and re-added after the new column so they
                    // remain last; their old values are lost and are refilled by
                    // CalculateItemCosting and CalculateTotal below.
                    _data.Columns.Remove("Total");
                }

                if (_data.Columns["UnitCost"] != null) {
                    _data.Columns.Remove("UnitCost");
                }


                _data.Columns.Add(ColumnAccount.ACNAME.Trim(), typeof(String));
                // a is the index of the column just added, taken before Total and UnitCost are
                // appended.
                int a = _data.Columns.Count - 1;
                _data.Columns.Add("Total");
                _data.Columns.Add("UnitCost");
                //Experimental

                foreach (DataRow items in data.Rows) {
                    if (items["Description"].ToString() != "Total") {
                        // Each item row gets row Amount / itemCost * value, so item amounts 300
                        // and 100 with a cost of 80 get 60.00 and 20.00; the "##.00" format drops
                        // a leading zero, so 0.5 becomes ".50". With itemCost 0 the new cells stay
                        // empty, and the summary row is filled later by CalculateTotal.
                        if (itemCost != 0) {
                            // percentage calcu started
                            var amount = (GParse.ToDecimal((items[gridTempList].ToString())) / itemCost * value).ToString("##.00");
                            items[a] = amount;
                            // percentage calcu end
                        }
                        continue;
                    }
                }
                CalculateItemCosting();
                CalculateTotal();
                OnDataTableChaned();
            }
            catch (Exception ex) {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("addColumn", ex.Message, ex, true));
            }
        }
        /*
         To Calculate Item Cost due to Additional Cost
            Here, only Additional costs with IsUnitCost set to True (or columns without a matching account) are added to Item Cost 
         */
        public void CalculateItemCosting()
        {
            // For each item row, Total sums every cost column from index 9 up to but not including
            // the last two, while the unit-cost sum counts only columns whose account has
            // IsUnitCost or that match no account. UnitCost divides that sum by Quantity, using 1
            // for a Quantity of 0. Example: cells 60 (IsUnitCost) and 20 (not) with Quantity 4
            // give Total 80.00 and UnitCost 15.00.
            foreach (DataRow row in data.Rows) {
                if (row["Description"].ToString() != "Total") {

                    decimal itemCost = 0;
                    decimal Total = 0;
                    for (int i = 9; i < data.Columns.Count - 2; i++) {
                        if (AdditionalCosts.FirstOrDefault(x => x.AcName == data.Columns[i].ColumnName)?.IsUnitCost ?? true) {
                            itemCost += GParse.ToDecimal(row[i]); // adding to item cost , can be done using IsUnitCost Property of Additional cost account.
                        }
                    }
                    for (int i = 9; i < data.Columns.Count - 2; i++)
                    {
                        Total += GParse.ToDecimal(row[i]); 
                    }
                    row["Total"] = Total.ToString("##.00");
                    var qty = GParse.ToDecimal(row["Quantity"]);
                    if (qty == 0) {
                        qty = 1;
                    }
                    row["UnitCost"] = (itemCost / qty).ToString("##.00");
                }
            }
        }
        /*this will sync the updated values from datagrid to the list AdditionalCost*/
        public void AdjustAccounting() {
            foreach (AddtionalCostAccount acct in AdditionalCosts) {
                // Reads each account's cell from the last row, which is the summary row when
                // CalculateTotal has appended it after the item rows; an account with no matching
                // column throws.
                acct.Amount = Convert.ToDecimal(data.Rows[data.Rows.Count - 1][acct.AcName.Trim()]);
            }
        }


        /* To Calculate the Additional Cost for the selected total*/
        private void FillGrid(List<AddtionCostItem> Items) {
            // The table is replaced before the empty check. Columns come from the item type's
            // public properties with their property types, added once per name; Int32 values are
            // stored as they are, other values as text, and any that GParse.ToDecimal reads as
            // above zero are rewritten in "##.00" form, so 5 becomes 5.00.
            _data = new DataTable();
            if (Items == null || Items?.Count == 0) {
                throw new Exception("Voucher not found");
            }
            foreach (var item in Items) {
                var rowObjects = new List<object>();
                foreach (var prop in item.GetType().GetProperties()) {
                    var type = prop.PropertyType;
                    if (!this._data.Columns.Contains(prop.Name)) {
                        this._data.Columns.Add(prop.Name, prop.PropertyType);
                    }

                    var value = prop.GetValue(item);
                    if (type?.Name == "Int32") {
                        rowObjects.Add(value);
                    }
                    else {
                        string strVal = value?.ToString();
                        decimal v1 = GParse.ToDecimal(value);
                        if (v1 > 0) {
                            strVal = v1.ToString("##.00");
                        }
                        rowObjects.Add(strVal);
                    }
                }
                _data.Rows.Add(rowObjects.ToArray());
            }
            // Only the summary row is computed here; CalculateItemCosting runs from addColumn once
            // cost columns exist.
            CalculateTotal();
            OnDataTableChaned();
        }

        /* To Calculate the total for the Net Taxable, Taxable and Vat*/
        public void CalculateTotal() {
            // The summary row is found by its Description and appended if absent with "Total" as
            // its fourth value, so Description must be the fourth column for this lookup to find
            // the row later.
            var totalrow = _data.Select("Description = 'Total'").FirstOrDefault();
            if (totalrow == null) {
                totalrow = _data.Rows.Add(new object[] { null, null, null,
                                    "Total"
                    });
            }
            // Every column from index 9 to the end, Total and UnitCost included, gets the sum of
            // the item-row values in "##.00" form, so cells 60.00 and 20.00 give 80.00; columns
            // before index 9 are not written here.
            for (int j = 9; j < _data.Columns.Count; j++) {
                var total = data.AsEnumerable()
                         .Where(f => f.Field<string>("Description") != "Total")?.Sum(x => GParse.ToDecimal(x.Field<object>(j)));
                totalrow[j] = total?.ToString("##.00");
            }
        }

        #endregion




        #region Save Button
        public override void SaveMethod(object obj) {

            try {

                // Every import detail row must pass the taxable check before anything is built or
                // saved.
                if (!ValidateTaxableAmtAndNtaxableAmt())
                    return;

                // TrntranList is rebuilt from AdditionalCosts on every save, with amounts taken
                // from each account's Amount rather than from the grid cells.
                TrntranList = new ObservableCollection<TrnTran>();
                decimal amount = AdditionalCosts.Sum((x) => (x.Amount));
                foreach (var acc in AdditionalCosts) {
                    // Each account yields a pair: a debit to the cost account and an equal credit
                    // to its credit account, each naming the other in B_ACID and TOACID, so a 500
                    // cost gives Dr 500 and Cr 500. NARATION1 stores IsUnitCost as "True" or
                    // "False", which LoadVoucher parses back.
                    TrntranList.Add(new TrnTran() {
                        A_ACID = acc.Acid,
                        ACNAME = acc.AcName,
                        DRAMNT = acc.Amount,
                        CRAMNT = 0,
                        B_ACID = acc.B_ACID,
                        TOACID = acc.B_ACID,
                        NARATION = acc.Remarks,
                        AccountItem = acc.AccountItem,
                        NARATION1 = acc.IsUnitCost.ToString(),
                    });

                    TrntranList.Add(new TrnTran() {
                        A_ACID = acc.B_ACID,
                        DRAMNT = 0,
                        CRAMNT = acc.Amount,
                        B_ACID = acc.Acid,
                        TOACID = acc.Acid,
                        NARATION = acc.Remarks,
                        AccountItem = acc.B_AccountItem,
                        NARATION1 = acc.IsUnitCost.ToString(),

                    });
                }


                // The header total is the sum of the cost amounts, the debit side alone: costs of
                // 500 and 200 give 700.
                TrnMainBaseModelObj.TOTAMNT = TrnMainBaseModelObj.NETAMNT = amount;
                TrnMainBaseModelObj.TrntranList = TrntranList;
                TrnMainBaseModelObj.PrepareTranList("");
                // The whole grid, summary row included, is stored as JSON so LoadVoucher can
                // restore it as it was.
                var jsonString = JsonConvert.SerializeObject(data);
                TrnMainBaseModelObj.AdditionalCostJson = jsonString;
                TrnMainBaseModelObj.SaveUnitCost = IsGroupCost;

                var saveTrnMainObj = new TrnmainSaveAndLoad(TrnMainBaseModelObj) {
                 DoSaveProd = false, DoSaveTran = true
                };
                saveTrnMainObj.ConnString = ConnectionDbInfo.ConnectionString;
                CommonValuesForSaveTrnmain();
                // TRNMODE and TRNAC are assigned after CommonValuesForSaveTrnmain, so these values
                // are the ones saved.
                TrnMainBaseModelObj.TRNMODE = "Cash";
                TrnMainBaseModelObj.TRNAC = LocalSettings.DefaultAccounts.CashAc;
                // PPNO and LCNO are copied onto every import detail row; LoadVoucher reads them
                // back from those rows.
                SourceListDetails.ToList().ForEach(x => {
                    x.PPNO = PPNO;
                    x.LCNO = LCNO;
                });
                TrnMainBaseModelObj.ImportDetails = SourceListDetails;
                
                var result = saveTrnMainObj.SaveData();
                // Only the status "ok" counts as success; any other status has its result reported
                // and the screen stays in its current mode.
                if (result.status == "ok") {
                    if (MessageBox.Show("The Records are successfully saved. Do you want to Print the voucher?", "Additional Costing", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {
                        PrintMethod(null);
                    }
                    SetAction(ButtonAction.Nothing);
                    GetVoucharlist();
                }
                else {
                    IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("saveMethod", result.result.ToString(), null, true));
                }
            }
            catch (Exception ex) {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("saveMethod", ex.Message, ex, true));
            }

        }

        /// <summary>
        /// Each row must have exactly one of TAXABLEVALUE and NTAXABLEVALUE non-zero: 100 and 0
        /// passes, while 0 and 0 or 100 and 50 fail at the first such row. An empty list passes; an
        /// exception, such as from a null list, shows its message and returns false.
        /// </summary>
        public bool ValidateTaxableAmtAndNtaxableAmt()
        {
            try
            {
                foreach (var items in SourceListDetails)
                {
                    if (items.TAXABLEVALUE == 0 && items.NTAXABLEVALUE == 0 || items.TAXABLEVALUE != 0 && items.NTAXABLEVALUE != 0)
                    {
                        MessageBox.Show("Neither both TAXABLEVALUE and NTAXABLEVALUE can be zero nor be non-zero.", "Import Details", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Import Details [Save]");
                return false;
            }
        }

        #endregion
        public override void DeleteMethod(object obj) {
            using (SqlConnection conn = new SqlConnection(GlobalClass.TConnectionString)) {
                try {
                    // The base delete runs first; the import detail rows for the same VCHRNO are
                    // deleted only if it did not throw, and an error from either step is shown in
                    // a message box.
                    base.DeleteMethod(obj);
                    conn.Execute("Delete from PURMAIN_IMPORTDETAIL where VCHRNO = @VCHRNO", new { VCHRNO = TrnMainBaseModelObj.VCHRNO });
                }
                catch (Exception Ex) {
                    MessageBox.Show(Ex.GetBaseException().Message, "Import Details [Delete]", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }


        #region Undo Button

        public ObservableCollection<ImportDetailsItem> GetImportDetails() {
            using (var conn = new SqlConnection(GlobalClass.TConnectionString)) {
                // Import details are kept under this voucher's VCHRNO, as the save writes them and
                // DeleteMethod removes them.
                return conn.Query<ImportDetailsItem>("Select * from PURMAIN_IMPORTDETAIL where VCHRNO = @VCHRNO", new { VCHRNO = TrnMainBaseModelObj.VCHRNO }).ToObservableCollection();
            }
        }

        public override bool UndoMethod(object obj) {
            // A fresh header model with the current prefix is created before the screen state is
            // cleared; this always returns false.
            TrnMainBaseModelObj = new TrnMainBaseModel(JournalType, Voucherprefix);
            forUndo();
            return false;
        }

        public void forUndo() {
            #region Newly Added
            amountDifference = 0;
            TrntranList = null;
            Subledgers = null;
            SelectedRow = new TrnTran();
            SourceListDetails = new ObservableCollection<ImportDetailsItem>();
            #endregion
            // Totals gets its single "Total" entry, which the total handlers read as Totals[0].
            Totals = new ObservableCollection<JournalTotal>();
            Totals.Add(new JournalTotal() { Description = "Total" });
            TrntranList = new ObservableCollection<TrnTran>();
            Subledgers = new ObservableCollection<TSubLedgerTran>();

            // The voucher number is kept when undoing in Edit mode and cleared otherwise.
            if (_action.Mode() != ButtonAction.Edit) {
                vn = 0;
                VnString = string.Empty;
            }

            this.FocusedElement = 1;

            AdditionalCosts = new List<AddtionalCostAccount>();
            // An empty PiNo does not trigger UndoPI in the setter, so UndoPI is called explicitly
            // at the end.
            PiNo = "";
            PPNO = "";

            LCNO = "";

            // A null selection leaves PiNo as it is.
            selectedPIVouchar = null;
            Amount = 0;

            UndoPI();
        }

        public void UndoPI() {
            // Clears the account pickers, the loaded items and the grid, replacing _data with an
            // empty table without columns and notifying the view; AdditionalCosts is left as it
            // is.
            SelectedCrAccount = null;
            SelectedDrAccount = null;
            Items = new List<AddtionCostItem>();
            _data = new DataTable();
            OnDataTableChaned();
        }
        #endregion
        public override bool LoadVoucher() {
            try {
                // Rebuilds the screen from the loaded header: transactions, import details and
                // their totals, cost accounts, grid and PI number.
                if (base.LoadVoucher()) {
                    TrntranList = TrnMainBaseModelObj.TrntranList;
                    this.SourceListDetails = GetImportDetails();

                    QTY = 0;
                    TotNetAmt = 0;
                    TotTaxable = 0;
                    TotNtaxable = 0;
                    TotVat = 0;
                    // PPNO and LCNO end up with the last detail row's values; SaveMethod wrote the
                    // same values to every row.
                    foreach (var item in SourceListDetails) {
                        PPNO = item.PPNO;
                        LCNO = item.LCNO;
                        QTY += item.QUANTITY;
                        TotNetAmt += item.NETVALUE;
                        TotTaxable += item.TAXABLEVALUE;
                        TotNtaxable += item.NTAXABLEVALUE;
                        TotVat += item.VATVALUE;
                    }


                    AdditionalCosts = new List<AddtionalCostAccount>();
                    // Only debit rows are read back, one per cost account, matching the pairs
                    // SaveMethod writes; the credit account is found by B_ACID in the full account
                    // list. NARATION1 "True" or a missing value gives IsUnitCost true, any other
                    // text false.
                    foreach (var draccount in TrntranList.Where(x => x.DRAMNT > 0)) {
                        AdditionalCosts.Add(
                        new AddtionalCostAccount() {
                            AccountItem = draccount.AccountItem,
                            Acid = draccount.A_ACID,
                            AcName = draccount.ACNAME.Trim(),
                            Amount = draccount.DRAMNT,
                            Remarks = draccount.NARATION,
                            B_ACID = draccount.B_ACID,
                            B_AccountItem = StaticCollection.AllAccountList.Where(x => x.ACID == draccount.B_ACID).FirstOrDefault(),
                            IsUnitCost = draccount.NARATION1?.ToLower().Equals("true") ?? true
                        }
                    );
                    }

                    var json = TrnMainBaseModelObj.AdditionalCostJson;
                    // The grid comes back from the saved JSON, and column names are trimmed so
                    // they match the trimmed AcName values that ExecuteDeleteAccount and
                    // AdjustAccounting look up.
                    _data = (DataTable)JsonConvert.DeserializeObject(json, typeof(DataTable));
                    foreach (DataColumn dc in _data.Columns) {
                        dc.ColumnName = dc.ColumnName.Trim();
                    }
                    // Writing _PiNo directly skips the setter, which could otherwise clear the
                    // grid just restored; a REFBILL starting "PI12-" yields "12", and the change
                    // notice is raised below.
                    _PiNo = TrnMainBaseModelObj.REFBILL.Split('-')[0].Substring(2);
                    // The credit account picker shows the account of the first credit row.
                    SelectedCrAccount = TrntranList.FirstOrDefault(x => x.CRAMNT > 0)?.AccountItem;
                    base.AllAccountList.CheckDiscontinuedAccount(SelectedCrAccount?.ACCODE);
                    base.AllAccountList.CheckDiscontinuedAccount(SelectedDrAccount?.ACID);
                    OnDataTableChaned();
                    OnPropertyChanged("PiNo");
                    return true;
                }
                return false;
            }
            catch (Exception ex) {
                // Load errors show the innermost exception's message and count as a failed load.
                MessageBox.Show(ex.GetBaseException().Message, FormTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
    }
}
