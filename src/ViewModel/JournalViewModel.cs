/*
 * Holds the editing state of one journal-style voucher: a grid of debit and credit lines
 * (TrntranList), the sub-ledger rows of the selected line, a one-row Totals summary and header
 * amount fields. Adding or removing lines, or editing the selected line's DRAMNT or CRAMNT,
 * recomputes Totals[0], amountDifference and totalAmount from sums over all lines. Editing
 * sub-ledger rows pushes their sums onto the selected line, which in turn moves those totals.
 * SaveMethod checks the amounts and the Dr/Cr balance, then hands the lines to TrnMainBaseModelObj
 * and saves through TrnmainSaveAndLoad; LoadVoucher brings a voucher back and re-subscribes its
 * handlers. Every time TrntranList is replaced, TrntranList_CollectionChanged has to be attached
 * again, or the totals stop following the grid.
 */
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibrary.Helpers;
using ImsPosLibrary.Models;
using POS.Library;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Xps.Packaging;
using System.ComponentModel;
using static POS.Library.LocalSettings;
using ImsPosLibraryCore.Enums;
using System.Threading.Tasks;


namespace POS.ViewModel
{
    public class JournalViewModel : ucEntryPartViewModel
    {
        /// <summary>
        /// Built on first read as a copy of StaticCollection.CostcenterList. Later changes to the
        /// static list are not picked up unless the setter assigns a new collection.
        /// </summary>
        private ObservableCollection<TCostCenter> _costCenters;
        public ObservableCollection<TCostCenter> CostCenters
        {
            get
            {
                if (_costCenters == null)
                {
                    _costCenters = new ObservableCollection<TCostCenter>(StaticCollection.CostcenterList);
                }
                return _costCenters;
            }
            set
            {
                _costCenters = value;
                OnPropertyChanged("CostCenters");
            }
        }
        /// <summary>
        /// Each read builds a new collection from ForexList, so two reads never return the same
        /// instance.
        /// </summary>
        private ObservableCollection<TForex> Currencies => new ObservableCollection<TForex>(ForexList);
        private ObservableCollection<TAcList> _AccountList;
        /// <summary>
        /// Filled from StaticCollection.SupplierList on first read. After that, only the setter
        /// changes which list is exposed.
        /// </summary>
        public ObservableCollection<TAcList> AccountList
        {
            get
            {
                if (_AccountList == null)
                {
                    _AccountList = new ObservableCollection<TAcList>(StaticCollection.SupplierList);
                }
                return _AccountList;
            }
            set
            {
                _AccountList = value;
                OnPropertyChanged("AccountList");
            }
        }
        private decimal _totalAmount;

        /// <summary>
        /// Set from the line sums: the credit total, or the debit total when credits sum to zero.
        /// After an edit to the selected line it follows the column that was edited, and after a
        /// load it depends on the voucher type.
        /// </summary>
        public decimal totalAmount
        {
            get { return _totalAmount; }
            set { _totalAmount = value; OnPropertyChanged("totalAmount"); }
        }
        private ObservableCollection<TSubLedgerTran> _tempList;

        private decimal _amountDifference;

        /// <summary>
        /// Absolute gap between Totals[0].TotalCr and Totals[0].TotalDr. It is zero when the
        /// voucher balances and never negative.
        /// </summary>
        public decimal amountDifference
        {
            get { return _amountDifference; }
            set { _amountDifference = value; OnPropertyChanged("amountDifference"); }
        }
        private decimal _grossAmount;

        public decimal grossAmount
        {
            get { return _grossAmount; }
            set { _grossAmount = value; OnPropertyChanged("grossAmount"); }
        }
        private int _totalQuantity;

        public int totalQuantity
        {
            get { return _totalQuantity; }
            set { _totalQuantity = value; OnPropertyChanged("totalQuantity"); }
        }
        private decimal _FlatDiscountValue;

        /// <summary>
        /// On a changed value, the setter recomputes taxable as gross - nonTaxable - discount, VAT
        /// as taxable × VATRate, and net as taxable + nonTaxable + VAT. Example with a VATRate of
        /// 0.13: gross 1000, nonTaxable 200 and discount 100 give taxable 700, VAT 91 and net 991.
        /// It writes the backing fields directly, so the range checks in the taxableAmount and
        /// nonTaxableAmount setters do not run. All five notifications are raised even when the
        /// value is unchanged.
        /// </summary>
        public decimal FlatDiscountValue
        {
            get { return _FlatDiscountValue; }
            set
            {
                if (_FlatDiscountValue != value)
                {
                    _FlatDiscountValue = value;
                    _taxableAmount = grossAmount - nonTaxableAmount - FlatDiscountValue;
                    _vatAmount = taxableAmount * GlobalSetting.VATRate;
                    _netAmount = taxableAmount + nonTaxableAmount + vatAmount;
                }
                OnPropertyChanged("FlatDiscountValue");
                OnPropertyChanged("taxableAmount");
                OnPropertyChanged("nonTaxableAmount");
                OnPropertyChanged("vatAmount");
                OnPropertyChanged("netAmount");
            }
        }

        private decimal _FlatDiscountPercent;

        /// <summary>
        /// Only stored and announced. Setting it does not change FlatDiscountValue or any of the
        /// derived amounts.
        /// </summary>
        public decimal FlatDiscountPercent
        {
            get { return _FlatDiscountPercent; }
            set { _FlatDiscountPercent = value; OnPropertyChanged("FlatDiscountPercent"); }
        }

        private decimal _taxableAmount;
        private decimal _vatAmount;
        private decimal _netAmount;
        private string _SupplierName;
        private string _SupplierAddress;
        private string _SupplierVat;
        private decimal _nonTaxableAmount;
        private readonly object AccountType;

        /// <summary>
        /// Splits the discounted gross into a taxable part and a non-taxable remainder. A value
        /// above grossAmount - FlatDiscountValue is dropped by an early return, which also skips
        /// every notification. Example with gross 1000, discount 100 and VATRate 0.13: taxable 600
        /// gives nonTaxable 300, VAT 78 and net 978, while taxable 950 is ignored. Unlike the
        /// nonTaxableAmount setter, VAT and net are not rounded here.
        /// </summary>
        public decimal taxableAmount
        {
            get { return _taxableAmount; }
            set
            {

                if (_taxableAmount != value)
                {
                    if (value > (grossAmount - FlatDiscountValue)) { return; }
                    _taxableAmount = value;
                    // The remainder comes from the value just stored, so taxable plus nonTaxable
                    // always equals grossAmount - FlatDiscountValue after a change is accepted.
                    _nonTaxableAmount = grossAmount - FlatDiscountValue - taxableAmount;
                    _vatAmount = taxableAmount * GlobalSetting.VATRate;
                    _netAmount = taxableAmount + nonTaxableAmount + vatAmount;
                }
                OnPropertyChanged("taxableAmount");
                OnPropertyChanged("nonTaxableAmount");
                OnPropertyChanged("vatAmount");
                OnPropertyChanged("netAmount");
            }
        }
        /// <summary>
        /// Mirrors the taxableAmount setter: the value entered is the non-taxable part and taxable
        /// becomes the remainder. The same upper bound applies, and a rejected value raises no
        /// notifications.
        /// </summary>
        public decimal nonTaxableAmount
        {
            get { return _nonTaxableAmount; }
            set
            {
                if (_nonTaxableAmount != value)
                {
                    if (value > (grossAmount - FlatDiscountValue)) { return; }

                    _nonTaxableAmount = value;
                    _taxableAmount = grossAmount - FlatDiscountValue - nonTaxableAmount;
                    // Math.Round with two decimals uses banker's rounding by default, so 0.125
                    // becomes 0.12 and 0.135 becomes 0.14.
                    _vatAmount = Math.Round(taxableAmount * GlobalSetting.VATRate, 2);
                    _netAmount = Math.Round(taxableAmount + nonTaxableAmount + vatAmount, 2);
                }
                OnPropertyChanged("taxableAmount");
                OnPropertyChanged("nonTaxableAmount");
                OnPropertyChanged("vatAmount");
                OnPropertyChanged("netAmount");
            }
        }

        /// <summary>
        /// Works backwards from VAT: taxable = VAT / VATRate, and nonTaxable becomes what is left
        /// of the discounted gross. Example with VATRate 0.13, gross 1000 and discount 100: VAT 65
        /// gives taxable 500, nonTaxable 400 and net 965. A VATRate of zero makes the division
        /// throw a DivideByZeroException.
        /// </summary>
        public decimal vatAmount
        {
            get { return _vatAmount; }
            set
            {
                if (_vatAmount != value)
                {
                    decimal VatTaxable = value / GlobalSetting.VATRate;

                    // The limit is checked on the derived taxable amount, not on the VAT entered.
                    // A VAT whose implied taxable amount exceeds the discounted gross is dropped
                    // without any notification.
                    if (VatTaxable > (grossAmount - FlatDiscountValue)) { return; }
                    _vatAmount = value;
                    _taxableAmount = VatTaxable;
                    _nonTaxableAmount = grossAmount - FlatDiscountValue - taxableAmount;

                    _netAmount = taxableAmount + nonTaxableAmount + vatAmount;
                }
                OnPropertyChanged("taxableAmount");
                OnPropertyChanged("nonTaxableAmount");
                OnPropertyChanged("vatAmount");
                OnPropertyChanged("netAmount");
            }
        }

        /// <summary>
        /// Plain store. Setting net directly does not feed back into the taxable, non-taxable or
        /// VAT amounts.
        /// </summary>
        public decimal netAmount
        {
            get { return _netAmount; }
            set
            {
                _netAmount = value; OnPropertyChanged("netAmount");
            }
        }

        public string SupplierName
        {
            get { return _SupplierName; }
            set { _SupplierName = value; OnPropertyChanged("SupplierName"); }
        }

        public string SupplierAddress
        {
            get { return _SupplierAddress; }
            set { _SupplierAddress = value; OnPropertyChanged("SupplierAddress"); }
        }

        public string SupplierVat
        {
            get { return _SupplierVat; }
            set { _SupplierVat = value; OnPropertyChanged("SupplierVat"); }
        }

        /// <summary>
        /// Stores the journal type and, when a prefix is given, overrides Voucherprefix. With an
        /// empty or null prefix, Voucherprefix keeps the value it already holds.
        /// </summary>
        public JournalViewModel(VoucherTypeEnum journaltype, string voucherprefix = "")
            : base(journaltype)
        {
            JournalType = journaltype;
            if (!string.IsNullOrEmpty(voucherprefix))
            {
                Voucherprefix = voucherprefix;
            }

            {
                Tmode = "NOTHING";
                // The voucher object is created before its PropertyChanged event is subscribed;
                // TrntranList is created before its handler is added, and Totals starts with its
                // "Total" row.
                _TrnMainBaseModelObj = new TrnMainBaseModel(JournalType, Voucherprefix, null);
                GlobalClass.StaticPropertyChanged += GlobalClass_StaticPropertyChanged;
                TrnMainBaseModelObj.PropertyChanged += TrnMainBaseModelObj_PropertyChanged;
                TrntranList = new ObservableCollection<TrnTran>();
                TrntranList.CollectionChanged += TrntranList_CollectionChanged;
                // These commands are bound once here. The commands exposed by getter-only
                // properties further down are created anew on every read.
                AddingNewRowCommand = new RelayCommand(ExecuteAddingNewRow);
                CrAmntGotFocusCommand = new RelayCommand(CrAmntGotFocus);
                InitializingNewRowCommand = new RelayCommand(ExecuteInitializingNewRow);
                RemoveSubledgerList = new RelayCommand(ExecuteRemoveSubledgerList);
                SumTotalCommand = new RelayCommand(ExecuteSumTotalCommand);
                RemoveTranCommand = new RelayCommand(ExecuteRemoveListCommand);
                vmLedgerAccount = new LedgerAccountForDialogViewModel();
                vmPartyMaster = new PartyMasterDialogViewModel();
                // Both dialog view models report to the same handler, so a change in either one
                // reaches the same code path.
                vmLedgerAccount.PropertyChanged += VmLedgerAccount_PropertyChanged;
                vmPartyMaster.PropertyChanged += VmLedgerAccount_PropertyChanged;
            }
        }
        private void CrAmntGotFocus(object obj)
        {
        }
        #region FinalCalculation
        /// <summary>
        /// Both branches do the same recalculation, and a Replace event carries both NewItems and
        /// OldItems, so it runs twice. A Reset, as raised by Clear, carries neither, so totals are
        /// left unchanged. Example: lines Dr 500, Cr 300 and Cr 200 give TotalCr 500, TotalDr 500,
        /// a difference of 0 and totalAmount 500. A single Dr 400 line has a credit sum of 0, so
        /// totalAmount falls back to 400.
        /// </summary>
        protected void TrntranList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                // Totals[0] must exist. The field initializer and forUndo each create exactly one
                // "Total" row for this index.
                Totals[0].TotalCr = TrntranList.Sum(x => x.CRAMNT);
                Totals[0].TotalDr = TrntranList.Sum(x => x.DRAMNT);
                amountDifference = Math.Abs(Totals[0].TotalCr - Totals[0].TotalDr);
                totalAmount = TrntranList.Sum(x => x.CRAMNT);
                if (totalAmount == 0)
                {
                    totalAmount = TrntranList.Sum(x => x.DRAMNT);
                }
            }
            if (e.OldItems != null)
            {
                Totals[0].TotalCr = TrntranList.Sum(x => x.CRAMNT);
                Totals[0].TotalDr = TrntranList.Sum(x => x.DRAMNT);
                amountDifference = Math.Abs(Totals[0].TotalCr - Totals[0].TotalDr);
                totalAmount = TrntranList.Sum(x => x.CRAMNT);
                if (totalAmount == 0)
                {
                    totalAmount = TrntranList.Sum(x => x.DRAMNT);
                }
            }
        }
        #endregion
        /// <summary>
        /// Looks up print formats registered for the voucher's default prefix and type. When none
        /// are found, the voucher prints through the built-in JVPrint layout, with the company
        /// header and the debit total spelled out in words, and returns. Otherwise the base
        /// printing is used.
        /// </summary>
        public override void PrintMethod(object obj)
        {
            var List = RdlPrintFormatDataAccess.Instance.GetPrintFormat(GlobalClass.GetVoucherDefaultPrefix(TrnMainBaseModelObj.VoucherType), TrnMainBaseModelObj.VoucherType.ToString());
            if (List.Count == 0)
            {

                #region temporary Solution
                new POS.Library.JVPrint()
                {
                    CompanyName = GlobalClass.company.NAME,
                    CompanyAddress = GlobalClass.company.ADDRESS,
                    CompanyPan = GlobalClass.company.VAT,
                    InvoiceTitle = "Journal Voucher",
                    VoucherNoCaption = "J.V. No. #",
                    TranMain = TrnMainBaseModelObj,
                    TranDetails = TrntranList,
                    InWords = GlobalClass.GetNumToWords(TrntranList.Sum(x => x.DRAMNT))
                }.Print();
                #endregion
                return;
            }
            base.PrintMethod(obj);

        }

        /// <summary>
        /// True means no line reports an error. It returns false at the first line whose Error is
        /// anything other than the empty string. A null or empty list yields true.
        /// </summary>
        public bool CheckDataGridError
        {
            get
            {
                if (TrntranList != null)
                {
                    foreach (var item in TrntranList)
                    {
                        if (item.Error != "")
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        public override bool CanExecuteUndo(object obj)
        {
            return base.CanExecuteUndo(obj);
        }

        /// <summary>
        /// Starts a fresh voucher object of the same type and prefix, then clears the grid state
        /// through forUndo.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            TrnMainBaseModelObj = new TrnMainBaseModel(JournalType, Voucherprefix);
            forUndo();
            return false;
        }
        /// <summary>
        /// Rebuilds every grid-side collection from scratch. Totals gets its single "Total" row
        /// back because the handlers index Totals[0]. The new TrntranList needs its
        /// CollectionChanged handler re-attached so that totals keep updating.
        /// </summary>
        public void forUndo()
        {
            amountDifference = 0;
            Subledgers = null;
            // Assigning a new row runs the SelectedRow setter, which subscribes to it and points
            // Subledgers at its list. The assignment of a new Subledgers collection below then
            // replaces that, and no CollectionChanged handler is attached to the replacement here.
            SelectedRow = new TrnTran();

            Totals = new ObservableCollection<JournalTotal>();
            Totals.Add(new JournalTotal
            {
                Description = "Total",
            });
            TrntranList = new ObservableCollection<TrnTran>();
            TrntranList.CollectionChanged += TrntranList_CollectionChanged;
            Subledgers = new ObservableCollection<TSubLedgerTran>();

            // In Edit mode the voucher number is kept, so the edited voucher keeps its number. In
            // every other mode it is cleared.
            if (_action.Mode() != ImsPosLibrary.Helpers.ButtonAction.Edit)
            {
                vn = 0;
                VnString = string.Empty;
            }
            FocusedElement = (short)FocusableElementsInJV.FORM;
            // By this point TrntranList is the new empty collection, so the IsForeignCurrency
            // setter has no lines to multiply back and only clears the flag.
            IsForeignCurrency = false;
        }

        public override void SaveMethod(object obj)
        {
            // This setter runs before validation and divides every line by EXRATE when EXRATE is
            // non-zero, so the balance check and the saved TOTAMNT and NETAMNT use the converted
            // amounts. A save after validation returned early finds the lines converted already.
            IsForeignCurrency = true;
            decimal tdrvalue;
            tdrvalue = 0;
            decimal tcrvalue;
            tcrvalue = 0;
            try
            {
                // Only lines with an account chosen are counted and checked. Lines without an
                // account add nothing to either total, but they are still part of the collection
                // handed to the voucher below.
                foreach (TrnTran item in TrntranList)
                {
                    if (item.AccountItem != null)
                    {
                        tcrvalue = tcrvalue + item.CRAMNT;
                        tdrvalue = tdrvalue + item.DRAMNT;
                        // A line with an account must carry a positive amount on at least one
                        // side. A line with both sides at zero or below stops the save before
                        // anything is written.
                        if (item.CRAMNT <= 0 && item.DRAMNT <= 0)
                        {
                            MessageBox.Show("Amount has not been Specified for one or more Item.Please specify the valid amount. ");
                            return;
                        }
                        if (item.SubledgerTranList != null && item.SubledgerTranList.Count > 0)
                        {
                            foreach (TSubLedgerTran sl in item.SubledgerTranList)
                            {
                                if (sl.SubledgerItem != null && sl.DRAMNT <= 0 && sl.CRAMNT <= 0)
                                {
                                    MessageBox.Show("Amount has not been Specified for one or more Item in subLedgerList.Please specify the valid amount. ");
                                    return;
                                }
                            }
                        }
                    }
                }
                // Exact decimal equality is required. For example, Dr 1000 against Cr 999.99 is
                // rejected.
                if (tcrvalue != tdrvalue)
                {
                    MessageBox.Show("Debit & Credit do not balance or Account name is missing. Ensure that Total Debit and Credit amount are equal and Account name is given. ");
                    return;
                }
                // Both the total and the net amount are set to the debit sum, which equals the
                // credit sum once the check above has passed.
                TrnMainBaseModelObj.TOTAMNT = TrnMainBaseModelObj.NETAMNT = tdrvalue;
                // The voucher receives the result of CloneJson rather than the grid's own
                // collection object.
                TrnMainBaseModelObj.TrntranList = TrntranList.CloneJson();
                TrnMainBaseModelObj.PrepareTranList();
                TrnmainSaveAndLoad trnmainSaveAndLoad = new TrnmainSaveAndLoad(TrnMainBaseModelObj);
                trnmainSaveAndLoad.ConnString = ConnectionDbInfo.ConnectionString;
                trnmainSaveAndLoad.DoSaveProd = false;
                trnmainSaveAndLoad.DoSaveTran = true;
                CommonValuesForSaveTrnmain();
                // These are assigned after CommonValuesForSaveTrnmain, so these two values hold at
                // the time SaveData runs.
                TrnMainBaseModelObj.TRNMODE = "Cash";
                TrnMainBaseModelObj.TRNAC = DefaultAccounts.CashAc;
                var result = trnmainSaveAndLoad.SaveData("");

                // Only the status "ok" counts as success. On success, the user may print, the
                // action is reset and the voucher list is refreshed. Any other status shows the
                // returned result.
                if (result.status == "ok")
                {

                    MessageBoxResult msg = MessageBox.Show("The Records are successfully saved. Do you want to Print the voucher?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (msg == MessageBoxResult.Yes)
                    {
                        PrintMethod(null);
                    }
                    SetAction(ImsPosLibrary.Helpers.ButtonAction.None, null);
                    GetVoucharlist();
                }
                else
                {
                    MessageBox.Show(result.result.ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        public override bool LoadVoucher()
        {
            try
            {
                // Loading resets the flag through its setter, which multiplies the current lines
                // back by EXRATE if they were converted, before they are replaced with the loaded
                // lines.
                IsForeignCurrency = false;

                TrnmainSaveAndLoad trnmainSaveAndLoad = new TrnmainSaveAndLoad(TrnMainBaseModelObj);
                trnmainSaveAndLoad.ConnString = ConnectionDbInfo.ConnectionString;
                trnmainSaveAndLoad.HasMultiCurrencyEnabled = EnableForex;
                TrnMainBaseModel loadedVoucher = trnmainSaveAndLoad.LoadVoucher(TrnMainBaseModelObj.VoucherType, "", "", "");
                // A null result means no voucher matched, and a warning is shown instead.
                if (loadedVoucher != null)
                {
                    // The date flag is first set to true and announced, then turned back off below
                    // if the loaded voucher has no TRN_DATE.
                    _CheckTrn_Date = true;
                    OnPropertyChanged("CheckTrn_Date");
                    TrnMainBaseModelObj = loadedVoucher;
                    // These values are formatted with two decimals, so an STAX of 5 shows as
                    // "5.00".
                    TrnMainBaseModelObj.ServiceChargeValue = (TrnMainBaseModelObj.STAX).ToString("#0.00");
                    TrnMainBaseModelObj.RoundOffValue = (TrnMainBaseModelObj.ROUNDOFF).ToString("#0.00");

                    TrnMainBaseModelObj.SetDefaultVoucherName(TrnMainBaseModelObj.VoucherType);
                    // After the default voucher name is set, a missing prefix falls back to the
                    // voucher's abbreviated name.
                    if (string.IsNullOrEmpty(TrnMainBaseModelObj.VoucherPrefix))
                    {
                        TrnMainBaseModelObj.VoucherPrefix = TrnMainBaseModelObj.VoucherAbbName;
                    }
                    if (TrnMainBaseModelObj.TRN_DATE.HasValue == false)
                    {
                        _CheckTrn_Date = false;
                        OnPropertyChanged("CheckTrn_Date");
                    }
                    SetAction(ImsPosLibrary.Helpers.ButtonAction.OnTran_Mode, null);
                    // The loaded voucher is a different object, so its PropertyChanged handler and
                    // its line list's CollectionChanged handler have to be subscribed here. The
                    // grid then edits the loaded voucher's own line collection.
                    TrnMainBaseModelObj.PropertyChanged += TrnMainBaseModelObj_PropertyChanged;
                    TrntranList = TrnMainBaseModelObj.TrntranList;
                    TrntranList.CollectionChanged += TrntranList_CollectionChanged;
                    Totals[0].TotalCr = TrntranList.Sum(x => x.CRAMNT);
                    Totals[0].TotalDr = TrntranList.Sum(x => x.DRAMNT);
                    amountDifference = Math.Abs(Totals[0].TotalCr - Totals[0].TotalDr);
                    // totalAmount follows the voucher type: the credit sum for Dr journals and
                    // debit notes, and the debit sum for credit notes and Cr journals. Any other
                    // type keeps its previous totalAmount.
                    if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.JournalVoucherDr || TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.DebitNote)
                    {

                        totalAmount = TrntranList.Sum(x => x.CRAMNT);
                    }
                    else if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.CreditNote || TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.JournalVoucherCr)
                    {
                        totalAmount = TrntranList.Sum(x => x.DRAMNT);
                    }

                    Tmode = "LOADED";
                    return true;
                }
                else
                {
                    MessageBox.Show("Invalid Voucher Number.Please enter valid voucher number", "Opening Balance Entry", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, FormTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        private void GlobalClass_StaticPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        public RelayCommand InitializingNewRowCommand { get; set; }
        public RelayCommand AddingNewRowCommand { get; set; }
        public RelayCommand CrAmntGotFocusCommand { get; set; }
        public RelayCommand SetDrAmntCommand
        {
            get { return new RelayCommand((obj) => SetDrCrAmnt(obj)); }
        }
        public RelayCommand DrAmntChangedCommand
        {
            get { return new RelayCommand((obj) => DrAmntChanged(obj)); }
        }
        public RelayCommand CrAmntChangedCommand
        {
            get { return new RelayCommand((obj) => CrAmntChanged(obj)); }
        }
        public RelayCommand RemoveSubledgerList { get; set; }
        public RelayCommand SumTotalCommand { get; set; }
        public RelayCommand RemoveTranCommand { get; set; }
        /// <summary>
        /// Removing a line raises a CollectionChanged event with OldItems, which recomputes the
        /// totals. If SelectedRow is not in the list, Remove returns false and nothing changes.
        /// </summary>
        public void ExecuteRemoveListCommand(object obj)
        {
            TrntranList.Remove(SelectedRow);
        }
        /// <summary>
        /// An empty string makes Substring throw ArgumentOutOfRangeException, and a null string
        /// throws NullReferenceException.
        /// </summary>
        private string GetFirstLetter(string item)
        {
            return item.Substring(0, 1);
        }
        /// <summary>
        /// Runs the same recalculation as the collection handler on demand, for edits that raise no
        /// collection event.
        /// </summary>
        private void ExecuteSumTotalCommand(object obj)
        {
            Totals[0].TotalCr = TrntranList.Sum(x => x.CRAMNT);
            Totals[0].TotalDr = TrntranList.Sum(x => x.DRAMNT);
            amountDifference = Math.Abs(Totals[0].TotalCr - Totals[0].TotalDr);
            totalAmount = TrntranList.Sum(x => x.CRAMNT);
            if (totalAmount == 0)
            {
                totalAmount = TrntranList.Sum(x => x.DRAMNT);
            }
        }
        /// <summary>
        /// Clear raises a Reset event, so Subledgers_CollectionChanged takes its else branch,
        /// zeroing the sub-ledger sums and the selected line's debit and credit.
        /// </summary>
        private void ExecuteRemoveSubledgerList(object obj)
        {
            // No line chosen yet (a journal loaded and edited): nothing to clear.
            Subledgers?.Clear();
        }
        private void ExecuteInitializingNewRow(object obj)
        {
            InitializingNewItemEventArgs prd = (InitializingNewItemEventArgs)obj;
            if (prd.NewItem != null)
            {
                TrnTran strcutre = (TrnTran)prd.NewItem;
            }
        }
        private void ExecuteAddingNewRow(object obj)
        {
            AddingNewItemEventArgs e = (AddingNewItemEventArgs)(obj as EventCommandParameter).e;
        }
        /// <summary>
        /// Fills the empty side of a line with the current imbalance. Example: with TotalDr 700 and
        /// TotalCr 1000, a line with no credit gets DRAMNT 300. Its debit is then non-zero, so the
        /// second check does nothing. When debits lead, the first branch is skipped because the
        /// difference is not positive, and the second branch sets CRAMNT instead.
        /// </summary>
        private void SetDrCrAmnt(object obj)
        {

            TrnTran trntrancode = ((obj as EventCommandParameter).CommandParameter as TrnTran);
            if (trntrancode.CRAMNT == 0)
            {
                if ((Totals[0].TotalCr - Totals[0].TotalDr) > 0)
                {
                    trntrancode.DRAMNT = Totals[0].TotalCr - Totals[0].TotalDr;
                }
            }
            if (trntrancode.DRAMNT == 0)
            {
                if ((Totals[0].TotalDr - Totals[0].TotalCr) > 0)
                {
                    trntrancode.CRAMNT = Totals[0].TotalDr - Totals[0].TotalCr;
                }
            }
        }
        /// <summary>
        /// A digit typed into the debit cell zeroes the line's credit, so a line carries only one
        /// side. Only the top-row digits and the number-pad digits count, so keys such as the
        /// decimal point or Backspace leave the credit as it is.
        /// </summary>
        private void DrAmntChanged(object obj)
        {
            EventCommandParameter eventParams = obj as EventCommandParameter;
            TrnTran trntrancode = ((obj as EventCommandParameter).CommandParameter as TrnTran);
            KeyEventArgs e = (eventParams.e as KeyEventArgs);
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
                if (trntrancode.CRAMNT != 0)
                {
                    trntrancode.CRAMNT = 0;
                }
            }
        }
        /// <summary>
        /// The credit-side counterpart: a digit typed into the credit cell zeroes the line's debit.
        /// </summary>
        private void CrAmntChanged(object obj)
        {
            EventCommandParameter eventParams = obj as EventCommandParameter;
            TrnTran trntrancode = ((obj as EventCommandParameter).CommandParameter as TrnTran);
            KeyEventArgs e = (eventParams.e as KeyEventArgs);
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) && trntrancode.DRAMNT != 0)
            {
                trntrancode.DRAMNT = 0;
            }
        }

        #region SubledgerList

        private decimal _SubLedgerDrTotal;
        /// <summary>
        /// Sum of DRAMNT over the selected line's sub-ledger rows, recomputed in
        /// Subledgers_CollectionChanged.
        /// </summary>
        public decimal SubLedgerDrTotal
        {
            get { return _SubLedgerDrTotal; }
            set
            {
                _SubLedgerDrTotal = value;
                OnPropertyChanged("SubLedgerDrTotal");
            }
        }
        private decimal _SubLedgerCrTotal;
        /// <summary>
        /// Sum of CRAMNT over the selected line's sub-ledger rows, recomputed in the same handler.
        /// </summary>
        public decimal SubLedgerCrTotal
        {
            get { return _SubLedgerCrTotal; }
            set
            {
                _SubLedgerCrTotal = value;
                OnPropertyChanged("SubLedgerCrTotal");
            }
        }
        #endregion
        /// <summary>
        /// Both branches recompute the sums and copy them onto SelectedRow, so a line with
        /// sub-ledger rows takes its debit and credit from them. Example: sub-ledger rows Dr 200
        /// and Dr 300 set the line to DRAMNT 500 and CRAMNT 0. Those assignments then drive
        /// SelectedRow_PropertyChanged and the grid totals.
        /// </summary>
        private void Subledgers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                SubLedgerDrTotal = Subledgers.Sum(x => x.DRAMNT);
                SubLedgerCrTotal = Subledgers.Sum(x => x.CRAMNT);
                SelectedRow.DRAMNT = SubLedgerDrTotal;
                SelectedRow.CRAMNT = SubLedgerCrTotal;
            }
            else
            {
                SubLedgerDrTotal = Subledgers.Sum(x => x.DRAMNT);
                SubLedgerCrTotal = Subledgers.Sum(x => x.CRAMNT);
                SelectedRow.DRAMNT = SubLedgerDrTotal;
                SelectedRow.CRAMNT = SubLedgerCrTotal;
            }

        }



        /// <summary>
        /// Holds exactly one summary row. Every total calculation writes to Totals[0], so the
        /// collection must never be empty.
        /// </summary>
        private ObservableCollection<JournalTotal> _Totals = new ObservableCollection<JournalTotal> { new JournalTotal { Description = "Total" } };

        public ObservableCollection<JournalTotal> Totals
        {
            get { return _Totals; }
            set { _Totals = value; OnPropertyChanged("Totals"); }
        }

        private TrnTran NewRow;
        private bool _ShowSubledger = true;

        /// <summary>
        /// The setter raises no change notification, so bindings do not see later changes to this
        /// value.
        /// </summary>
        public bool ShowSubledger
        {
            get { return _ShowSubledger; }
            set { _ShowSubledger = value; }
        }

        private ObservableCollection<TrnTran> _TrntranList;

        /// <summary>
        /// Hides the base class member of the same name, so code typed against the base class reads
        /// the base member, not this collection. The setter attaches no handlers; each caller that
        /// assigns a list subscribes TrntranList_CollectionChanged itself.
        /// </summary>
        public new ObservableCollection<TrnTran> TrntranList
        {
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

        private TrnTran _SelectedRow;

        /// <summary>
        /// Each non-null selection subscribes to the row's changes and points Subledgers at that
        /// row's own list, attaching the sub-ledger handler. Selecting null leaves Subledgers and
        /// the subscriptions as they were.
        /// </summary>
        public TrnTran SelectedRow
        {
            get { return _SelectedRow; }
            set
            {
                _SelectedRow = value;
                
                OnPropertyChanged("SelectedRow");
                if (value != null)
                {
                    SelectedRow.PropertyChanged += SelectedRow_PropertyChanged;
                    Subledgers = _SelectedRow.SubledgerTranList;
                    if (Subledgers != null)
                    {
                        Subledgers.CollectionChanged += Subledgers_CollectionChanged;
                    }
                }
            }
        }

        /// <summary>
        /// An amount change recomputes both totals from every line. totalAmount then follows the
        /// column that was edited. Example: lines Dr 500 and Cr 200, with the credit changed to
        /// 500, give TotalCr 500, a difference of 0 and totalAmount 500.
        /// </summary>
        protected virtual void SelectedRow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName =="DRAMNT" || e.PropertyName== "CRAMNT")
            {
                Totals[0].TotalCr = TrntranList.Sum(x => x.CRAMNT);
                Totals[0].TotalDr = TrntranList.Sum(x => x.DRAMNT);
                amountDifference = Math.Abs(Totals[0].TotalCr - Totals[0].TotalDr);
                if (e.PropertyName =="DRAMNT")
                {
                    totalAmount = TrntranList.Sum(x => x.DRAMNT);
                }
                else if (e.PropertyName == "CRAMNT")
                {
                    totalAmount = TrntranList.Sum(x => x.CRAMNT);
                }
            }else if (e.PropertyName=="AccountItem")
            {
                // The balance lookup runs on a thread-pool thread. The account item is captured
                // before the await, so the balance is written to the account the row held when the
                // change fired, even if the row's account has changed again since.
                Task.Run(async() =>
                {
                    var row = sender as TrnTran;
                    var Item = row.AccountItem;
                   var balance = await daTran.getAccountBalance(row.AccountItem.ACID, GlobalClass.CurFiscalYear.PhiscalID, GlobalClass.DIVISION);
                    Item.BALANCE = balance;
                });
            }
        }

        private bool _SubledgerVisible;

        /// <summary>
        /// Announces its changes, unlike ShowSubledger.
        /// </summary>
        public bool SubledgerVisible
        {
            get { return _SubledgerVisible; }
            set { _SubledgerVisible = value; OnPropertyChanged("SubledgerVisible"); }
        }


        private ObservableCollection<TSubLedgerTran> _Subledgers;

        /// <summary>
        /// Points at the selected line's own SubledgerTranList, so edits made through it change
        /// that line's rows directly.
        /// </summary>
        public ObservableCollection<TSubLedgerTran> Subledgers
        {
            get { return _Subledgers; }
            set { _Subledgers = value; OnPropertyChanged("Subledgers"); }
        }

    
        private TSubLedgerTran _SelectedSubLedgertran;

        public TSubLedgerTran SelectedSubLedgertran
        {
            get { return _SelectedSubLedgertran; }
            set
            {
                _SelectedSubLedgertran = value;
                OnPropertyChanged("SelectedSubLedgertran");
            }
        }
        #region
        private decimal _trnTranDrTotal;
        private decimal _trnTranCrTotal;

        /// <summary>
        /// These totals are declared here but are not assigned by any code in this class.
        /// </summary>
        public decimal trnTranDrTotal
        {
            get { return _trnTranDrTotal; }
            set
            {
                _trnTranDrTotal = value;
                OnPropertyChanged("trnTranDrTotal");
            }
        }
        public decimal trnTranCrTotal
        {
            get { return _trnTranCrTotal; }
            set
            {
                _trnTranCrTotal = value;
                OnPropertyChanged("trnTranCrTotal");
            }
        }
        #endregion
        private bool _DisabledACTYPE;
        private bool _IsForeignCurrency;

        /// <summary>
        /// The loop reads TrntranList, so the list must be non-null whenever the flag really
        /// changes while EXRATE is non-zero. Decimal division can leave a remainder: with EXRATE 3,
        /// a line of 100 becomes 33.333…, and multiplying back gives a value just under 100 rather
        /// than 100.
        /// </summary>
        public bool IsForeignCurrency
        {
            get { return _IsForeignCurrency; }
            set
            {
                // An EXRATE of zero skips the conversion entirely, which avoids a division by
                // zero; the flag still changes and is still announced. Setting the value the flag
                // already holds converts nothing.
                if (TrnMainBaseModelObj.EXRATE != 0 && value != _IsForeignCurrency)
                {
                    foreach (var item in TrntranList)
                    {
                        if (value)
                        {
                            // When the flag turns on, every line's debit and credit is divided by
                            // EXRATE; when it turns off, they are multiplied back. Example: EXRATE
                            // 120 and DRAMNT 2400 give 20 when on, and 2400 again when off.
                            item.DRAMNT = item.DRAMNT / TrnMainBaseModelObj.EXRATE;
                            item.CRAMNT = item.CRAMNT / TrnMainBaseModelObj.EXRATE;
                        }
                        else
                        {
                            item.DRAMNT = item.DRAMNT * TrnMainBaseModelObj.EXRATE;
                            item.CRAMNT = item.CRAMNT * TrnMainBaseModelObj.EXRATE;
                        }
                    }
                }
                _IsForeignCurrency = value;
                OnPropertyChanged("IsForeignCurrency");
            }
        }
    }
}
