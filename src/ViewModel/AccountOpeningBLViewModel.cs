/*
 * Backs an opening-balance voucher screen. The user picks an account from the TYPE "A" accounts,
 * enters an amount, chooses debit or credit, and adds the line to TrnTranList. Whenever that list
 * changes, TrnTranList_CollectionChanged recomputes the debit and credit totals. Accounts with
 * subledgers open a popup bound to this same object, and its rows sum into Amount. Lines can also
 * be filled from last fiscal year's closing balances. On save, a difference line balances an
 * uneven voucher, the base model is stamped and handed to TrnmainSaveAndLoad. UndoMethod,
 * LoadVoucher and the fetch each replace TrnTranList, so each re-attaches the totals handler.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Controls;
using POS.Library;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Dapper;
using System.Data.SqlClient;
using System.Windows;
using System.Collections.Specialized;
using System.Windows.Input;
using ImsPosLibraryCore;


namespace POS.ViewModel
{
    class AccountOpeningBLViewModel : ucEntryPartViewModel
    {

        decimal _Amount;
        string _AMOUNTSTR;
        bool _FromLastFiscalVisible;
        TAcList _SelectedAccount;
        TrnTran _TrnTranObj;
        TrnTran _SelectedTrnTranListRow;
        TrnmainSaveAndLoad _TrnmainSaveAndLoadObj;
        ObservableCollection<TrnTran> _TrnTranList;
        ObservableCollection<TAcList> _AccountList;
        ObservableCollection<TCostCenter> _costCenters;

        public bool FromLastFiscalVisible
        {
            get { return _FromLastFiscalVisible; }
            set
            {
                _FromLastFiscalVisible = value;
                OnPropertyChanged("FromLastFiscalVisible");
            }
        }
        public string LabelText { get; set; }
        /// <summary>
        /// Text form of the amount bound to the input box; every set also re-derives Amount through
        /// GParse.ToDecimal, so writing AMOUNTSTR is how the box and Amount stay in step.
        /// </summary>
        public string AMOUNTSTR
        {
            get { return _AMOUNTSTR; }
            set
            {
                _AMOUNTSTR = value;
                this.Amount = GParse.ToDecimal(value);
                OnPropertyChanged("AMOUNTSTR");
            }
        }
        public decimal Amount
        {
            get { return _Amount; }
            set
            {
                _Amount = value;
                OnPropertyChanged("Amount");
            }
        }
        /// <summary>
        /// Picking a different account discards the line being built: Amount goes to 0 and a fresh
        /// TrnTran replaces TrnTranObj. Setting the same account returns early, so a line with its
        /// subledger rows survives re-selection.
        /// </summary>
        public TAcList SelectedAccount
        {
            get { return _SelectedAccount; }
            set
            {
                if (_SelectedAccount == value)
                    return;
                Amount = 0;
                _SelectedAccount = value;
                // Runs even when value is null, so clearing the account still leaves an empty
                // TrnTran in the editor; ExecuteAddCommand relies on this after it nulls
                // TrnTranObj.
                TrnTranObj = new TrnTran();
                if (_SelectedAccount != null)
                {
                    TrnTranObj.AccountItem = _SelectedAccount;
                    TrnTranObj.A_ACID = _SelectedAccount.ACID;
                    TrnTranObj.ACCODE = _SelectedAccount.ACCODE;
                    TrnTranObj.ACNAME = _SelectedAccount.ACNAME;
                }
                OnPropertyChanged("SelectedAccount");
            }
        }
        public TrnTran TrnTranObj
        {
            get { return _TrnTranObj; }
            set
            {
                _TrnTranObj = value;
                OnPropertyChanged("TrnTranObj");
            }
        }
        public TrnTran SelectedTrnTranListRow
        {
            get { return _SelectedTrnTranListRow; }
            set
            {
                _SelectedTrnTranListRow = value;
                OnPropertyChanged("SelectedTrnTranListRow");
            }
        }
        public TrnmainSaveAndLoad TrnmainSaveAndLoadObj
        {
            get { return _TrnmainSaveAndLoadObj; }
            set
            {
                _TrnmainSaveAndLoadObj = value;
                OnPropertyChanged("TrnmainSaveAndLoadObj");
            }
        }
        public ObservableCollection<TrnTran> TrnTranList
        {
            get { return _TrnTranList; }
            set
            {
                _TrnTranList = value;
                OnPropertyChanged("TrnTranList");
            }
        }
        public ObservableCollection<TAcList> AccountList
        {
            get { return _AccountList; }
            set
            {
                _AccountList = value;
                OnPropertyChanged("AccountList");
            }
        }
        public ObservableCollection<TCostCenter> CostCenters
        {
            get { return _costCenters; }
            set
            {
                _costCenters = value;
                OnPropertyChanged("CostCenters");
            }
        }
        public RelayCommand GotFocusEventForAmount { get; set; }
        /// <summary>
        /// Codes written to the inherited FocusedElement to steer keyboard focus; ExecuteAddCommand
        /// also writes 4 and 5 directly.
        /// </summary>
        public enum FocusElements
        {
            VoucharNo = 1,
            account = 2,
            debitOption = 3
        }
       /// <summary>
       /// Order matters: AccountList is filtered from the base AllAccountList before commands are
       /// wired, then CheckFiscalOpening queries the database to set whether the carry-forward
       /// option is shown, and cost centers are copied from StaticCollection.
       /// </summary>
       public AccountOpeningBLViewModel(VoucherTypeEnum vt)
            : base(vt)
        {
            this.LabelText = "Account :";
            this.JournalType = vt;
            this.Voucherprefix = GlobalClass.GetVoucherDefaultPrefix(vt);
            AccountList = GetAcListOtherThanPA();
            this.AddCommand = new RelayCommand(ExecuteAddCommand);
            this.DoubleClickDataGridCommand = new RelayCommand(ExecuteDoubleClickDataGridCommand);
            this.AddSubLedgerCommand = new RelayCommand(ExecuteAddSubLedgerCommand);
            this.DoubleClickSubLedgerCommand = new RelayCommand(ExecuteDoubleClickSubLedgerCommand);
            this.GotFocusEventForAmount = new RelayCommand(ExecuteGotFocusEventForAmount);
            CheckFiscalOpening();
            _costCenters = new ObservableCollection<TCostCenter>(StaticCollection.CostcenterList);
        }
        /// <summary>
        /// Only subledger accounts react when the amount box gets focus; others keep typing
        /// directly. The popup is modal and edits SubLedgerList, not the line's own list, which is
        /// replaced only when the dialog returns true.
        /// </summary>
        void ExecuteGotFocusEventForAmount(object obj)
        {
            if (SelectedAccount == null)
                return;
            if (SelectedAccount.HASSUBLEDGER == 1)
            {
                PopUpSubLedgerEntry pop = new PopUpSubLedgerEntry();
                pop.DataContext = this;
                SubLedgerList = new ObservableCollection<TSubLedgerTran>();
                if (TrnTranObj != null && TrnTranObj.SubledgerTranList != null)
                {
                    // Each row is passed through CopyPropertyValues onto a new TSubLedgerTran.
                    // Saved rows hold their value on one side only, so Amount is restored from
                    // DRAMNT if positive, else from CRAMNT: rows with CRAMNT 150 and DRAMNT 50
                    // give Amounts 150 and 50, total 200.
                    SubLedgerList = new ObservableCollection<TSubLedgerTran>(TrnTranObj.SubledgerTranList.Select(x => x.CopyPropertyValues(new TSubLedgerTran()) as TSubLedgerTran));
                    foreach (var sltObj in SubLedgerList)
                    {
                        if (sltObj.DRAMNT > 0)
                        {
                            sltObj.Amount = sltObj.DRAMNT;
                        }
                        else if (sltObj.CRAMNT > 0)
                        {
                            sltObj.Amount = sltObj.CRAMNT;
                        }
                    }
                }
                // The handler is attached to each new collection so adds and removals in the popup
                // keep TotalSubLedgerAmount current; the first total is set by hand because no
                // change event has fired yet.
                SubLedgerList.CollectionChanged += SubLedgerList_CollectionChanged;
                TotalSubLedgerAmount = SubLedgerList.Sum(x => x.Amount);
                STObj = new TSubLedgerTran();
                pop.ShowDialog();
                if (pop.DialogResult == true)
                {
                    TrnTranObj.SubledgerTranList = SubLedgerList;
                    Amount = TotalSubLedgerAmount;
                }
                (Keyboard.FocusedElement as UIElement).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                FocusedElement = (short)AccountOpeningBLViewModel.FocusElements.debitOption;
            }
        }
        #region DataGridDoubleClick
        public RelayCommand DoubleClickDataGridCommand { get; set; }
        /// <summary>
        /// Pulls a saved row back into the editor for change. Rows whose account is not in
        /// AccountList are left in place, since the account combo could not show them.
        /// </summary>
        void ExecuteDoubleClickDataGridCommand(object obj)
        {
            if (SelectedTrnTranListRow != null)
            {
                if (!AccountList.Any(x => x.ACID == SelectedTrnTranListRow.A_ACID))
                    return;
                TrnTranObj = new TrnTran();
                // The copy, not the row itself, is edited, so the row can be removed below without
                // losing the values.
                TrnTranObj = SelectedTrnTranListRow.CopyPropertyValues(new TrnTran()) as TrnTran;
                // The backing field is set directly because the SelectedAccount setter would zero
                // Amount and replace TrnTranObj with an empty line.
                _SelectedAccount = AccountList.Single(x => x.ACID == TrnTranObj.A_ACID);
                OnPropertyChanged("SelectedAccount");

                // The side is chosen from whichever amount is nonzero; a row with both zero keeps
                // the current Amount and radio choice.
                if (TrnTranObj.DRAMNT != 0)
                {
                    Amount = TrnTranObj.DRAMNT;
                    DebitCheck = true;
                    CreditCheck=false;
                }
                else if (TrnTranObj.CRAMNT != 0)
                {
                    Amount = TrnTranObj.CRAMNT;
                    CreditCheck = true;
                    DebitCheck = false;
                }
                // Removing the row lowers the totals until it is added again, so it is not counted
                // twice.
                this.TrnTranList.Remove(SelectedTrnTranListRow);
                TotalDebitAmount = this.TrnTranList.Sum(x => x.DRAMNT);
                TotalCreditAmount = this.TrnTranList.Sum(x => x.CRAMNT);
            }
        }
        #endregion
        #region Add Command
        /// <summary>
        /// Guards in order: an account, a debit or credit choice, a positive amount (else focus
        /// code 4), and an editor line.
        /// </summary>
        void ExecuteAddCommand(object obj)
        {
            if (SelectedAccount == null)
                return;
            if (!DebitCheck && !CreditCheck)
                return;
            if (Amount <= 00)
            {
                this.FocusedElement = (short)4;
                return;
            }
            if (TrnTranObj==null)
                return;
            

            // The line takes Amount on the chosen side and zero on the other, while its subledger
            // rows take the opposite side: a debit of 200 with rows of 150 and 50 gives DRAMNT 200
            // and row CRAMNT 150 and 50.
            if (DebitCheck)
            {
                TrnTranObj.DRAMNT = Amount;
                TrnTranObj.CRAMNT = 0;
                foreach (var item in TrnTranObj.SubledgerTranList)
                {
                    item.CRAMNT = item.Amount;
                    item.DRAMNT = 0;
                }
            }
            else if (CreditCheck)
            {
                TrnTranObj.CRAMNT = Amount;
                TrnTranObj.DRAMNT = 0;
                foreach (var item in TrnTranObj.SubledgerTranList)
                {
                    item.DRAMNT = item.Amount;
                    item.CRAMNT = 0;

                }
            }
            TrnTranObj.B_ACID = TrnTranObj.B_ACID;

            // Adding fires TrnTranList_CollectionChanged, which updates both totals.
            TrnTranList.Add(TrnTranObj);
            // Clearing here then setting SelectedAccount to null makes the setter create a fresh
            // empty line; clearing AMOUNTSTR resets the box and re-derives Amount.
            TrnTranObj = null;
            SelectedAccount = null;
            this.FocusedElement = (short)5;
            AMOUNTSTR = string.Empty;
        }
        #endregion
        private ObservableCollection<TAcList> GetAcListOtherThanPA()
        {
            // Only accounts whose TYPE is "A" can be picked, double-clicked back into the editor,
            // or have ACCODE refreshed on load.
            return new ObservableCollection<TAcList>(base.AllAccountList.Where(x => x.TYPE == "A"));
        }
        #region Fetch from last fiscalyear
        /// <summary>
        /// A new RelayCommand is created on every read of this property.
        /// </summary>
        public RelayCommand CalculateFromLastFiscalYearCommand
        {
            get
            {
                return new RelayCommand(CalculateFromLastFiscalYear);
            }
        }

        /// <summary>
        /// Fills the list from the previous fiscal year. Any exception ends the fetch without a
        /// message and leaves the list as it was.
        /// </summary>
        void CalculateFromLastFiscalYear(object obj)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    // Dapper maps CurFiscalYear's BeginDate to @BeginDate; the first column of the
                    // newest year that ended before it is taken as that year's id. With no earlier
                    // year nothing changes.
                    var lastFiscalId = cn.ExecuteScalar<string>("SELECT * FROM PhiscalYear WHERE ENDDATE < @BeginDate ORDER BY ENDDATE DESC", GlobalClass.CurFiscalYear);
                    if (String.IsNullOrEmpty(lastFiscalId))
                        return;

                    // Per account of that year and division (ACTYPE AT or LB, or id starting with
                    // PA) the net is summed debits minus credits. Net DR 1000 and CR 400 gives
                    // DRAMNT 600; DR 100 and CR 350 gives CRAMNT 250; a net of zero gives no row.
                    // Every row gets B_ACID 'LB01002'.
                    var items = cn.Query<TrnTran>(@"SELECT A.*, B.ACCODE, B.ACNAME FROM 
(
SELECT  A_ACID, SUM(DRAMNT) - SUM(CRAMNT) DRAMNT, 0 CRAMNT, 'LB01002' B_ACID FROM RMD_TRNTRAN T 
JOIN RMD_ACLIST A ON T.A_ACID = A.ACID 
WHERE PhiscalID = @LastFiscalYear AND DIVISION = @DIVISION AND (ACTYPE IN ('AT', 'LB') OR LEFT(A_ACID,2) = 'PA')
GROUP BY A_ACID HAVING SUM(DRAMNT) - SUM(CRAMNT) > 0
UNION ALL
SELECT  A_ACID, 0 DRAMNT, ABS(SUM(DRAMNT) - SUM(CRAMNT)) CRAMNT, 'LB01002' B_ACID FROM RMD_TRNTRAN T 
JOIN RMD_ACLIST A ON T.A_ACID = A.ACID
WHERE PhiscalID = @LastFiscalYear AND DIVISION = @DIVISION AND (ACTYPE IN ('AT', 'LB') OR LEFT(A_ACID,2) = 'PA')
GROUP BY A_ACID HAVING SUM(DRAMNT) - SUM(CRAMNT) < 0
) A JOIN RMD_ACLIST B ON A.A_ACID = B.ACID ",
                        new { DIVISION = GlobalClass.DIVISION, LastFiscalYear = lastFiscalId });
                    // The fetched rows replace the whole list with a new collection. The
                    // CollectionChanged handler is attached to it for later changes, and the totals
                    // for the fetched rows are set by hand just below.
                    TrnTranList = new ObservableCollection<TrnTran>(items.Select(x => new TrnTran { A_ACID = x.A_ACID, DRAMNT = x.DRAMNT, CRAMNT = x.CRAMNT, B_ACID = x.B_ACID, ACCODE = x.ACCODE, ACNAME = x.ACNAME, CostCenter = x.CostCenter}));
                    this.TrnTranList.CollectionChanged += TrnTranList_CollectionChanged;
                    this.TotalDebitAmount = this.TrnTranList.Sum(x => x.DRAMNT);
                    this.TotalCreditAmount = this.TrnTranList.Sum(x => x.CRAMNT);
                    // Marks the voucher as carried forward in the header.
                    this.TrnMainBaseModelObj.VoucherStatus = "Carry Forward";

                }
            }
            catch (Exception)
            {
            }
        }
        decimal _TotalDebitAmount;
        public decimal TotalDebitAmount
        {
            get { return _TotalDebitAmount; }
            set
            {
                _TotalDebitAmount = value;
                OnPropertyChanged("TotalDebitAmount");

            }
        }
        decimal _TotalCreditAmount;
        public decimal TotalCreditAmount
        {
            get { return _TotalCreditAmount; }
            set
            {
                _TotalCreditAmount = value;
                OnPropertyChanged("TotalCreditAmount");
            }
        }
        #endregion
        #region DebitCreditOption
        /// <summary>
        /// Setting either option true clears the other; setting it false leaves the other alone, so
        /// both can be false, which ExecuteAddCommand refuses.
        /// </summary>
        bool _DebitCheck;
        public bool DebitCheck
        {
            get { return _DebitCheck; }

            set
            {
                _DebitCheck = value;
                OnPropertyChanged("DebitCheck");
                if (_DebitCheck == true)
                {
                    this.CreditCheck = false;
                }
            }
        }
        bool _CreditCheck;
        public bool CreditCheck
        {
            get { return _CreditCheck; }

            set
            {
                _CreditCheck = value;
                OnPropertyChanged("CreditCheck");
                if (_CreditCheck == true)
                {
                    this.DebitCheck = false;
                }
            }
        }
        #endregion
        #region INotifcation Methods
        /// <summary>
        /// Only AllAccountList is announced; AccountList was filtered once in the constructor and
        /// is not rebuilt here.
        /// </summary>
        public override void RepositoryChanged()
        {
            OnPropertyChanged("AllAccountList");
        }
        #endregion
        #region New_Save_Undo_LoadMethods
        /// <summary>
        /// Clears the form first, then lets the base prepare a new voucher, then focuses the
        /// account picker.
        /// </summary>
        public override void NewMethod(object obj)
        {
            this.UndoMethod(null);
            this.forNewVoucher();
            this.FocusedElement = (short)FocusElements.account;
        }
        /// <summary>
        /// Resets to an empty OB voucher with debit chosen. In View mode the voucher number is kept
        /// so the viewed voucher stays identified. Always returns false.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.OB, string.Empty);
            this.SelectedAccount = null;
            this.DebitCheck = true;
            this.CreditCheck = false;
            Amount = 0;
            TrnTranList = new ObservableCollection<TrnTran>();
            this.TrnTranList.CollectionChanged += TrnTranList_CollectionChanged;

            // vn and VnString are inherited voucher-number fields.
            if (this._action.Mode() != ButtonAction.View)
            {
                vn = 0;
                VnString = string.Empty;
            }
            this.FocusedElement = (short)FocusElements.VoucharNo;
            return false;
        }
        /// <summary>
        /// Saves after a yes to the confirmation. An uneven voucher gets one extra line on the
        /// configured difference account that takes up the gap.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            if (MessageBox.Show("You are going to save opening Transactions. Do you want to Proceed?", "Opening Balance Entry", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            try
            {
                // Sums within 0.001 count as balanced.
                if (Math.Abs(TrnTranList.Sum(x => x.DRAMNT) - TrnTranList.Sum(x => x.CRAMNT)) > .001m)
                {
                    MessageBox.Show("Debit & Credit do not Balance. The differnce ammount will be adjusted to Opening Difference Account ", "Opening Balance Entry", MessageBoxButton.OK, MessageBoxImage.Information);
                    TrnTranObj = new TrnTran();
                    TrnTranObj.AccountItem = AllAccountList.FirstOrDefault(x => x.ACID == GlobalSetting.OpeningDiffAc);
                    // Saving stops here when the configured difference account is not an
                    // account, so an unbalanced voucher is never saved without its balancing
                    // line. It is looked up among all accounts: a party opening lists parties only.
                    if (TrnTranObj.AccountItem == null)
                    {
                        MessageBox.Show("Opening Difference account is not set properly. Please contact software administrator.", "Opening Balance Entry", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    TrnTranObj.A_ACID = TrnTranObj.AccountItem.ACID;
                    TrnTranObj.ACCODE = TrnTranObj.AccountItem.ACCODE;
                    TrnTranObj.ACNAME = TrnTranObj.AccountItem.ACNAME;
                    TrnTranObj.CostCenter = TrnMainBaseModelObj.COSTCENTER;
                    // The gap goes on the short side: debits 1000 and credits 700 give a
                    // difference line with CRAMNT 300; debits 700 and credits 1000 give DRAMNT
                    // 300.
                    if (TrnTranList.Sum(x => x.DRAMNT) > TrnTranList.Sum(x => x.CRAMNT))
                    {
                        TrnTranObj.CRAMNT = TrnTranList.Sum(x => x.DRAMNT) - TrnTranList.Sum(x => x.CRAMNT);
                        TrnTranObj.DRAMNT = 0;
                    }
                    else
                    {
                        TrnTranObj.DRAMNT = TrnTranList.Sum(x => x.CRAMNT) - TrnTranList.Sum(x => x.DRAMNT);
                        TrnTranObj.CRAMNT = 0;
                    }
                    // This line is added after the debit/credit sums, so it is included in the
                    // saved list and fires the totals handler.
                    TrnTranList.Add(TrnTranObj);
                    TrnTranObj = null;
                }
                // Every opening voucher is dated on the first day of the current fiscal year and
                // uses the configured balancing account as its header account.
                this.TrnMainBaseModelObj.TRNMODE = "Cash";
                this.TrnMainBaseModelObj.TRNDATE = GlobalClass.CurFiscalYear.BeginDate;
                this.TrnMainBaseModelObj.TRNAC = GlobalSetting.AccountForBalancingOpeningBalance;
                // Every line takes the header cost center, replacing any carried in by the fetch.
                TrnTranList.ToList().ForEach(x => x.CostCenter = TrnMainBaseModelObj.COSTCENTER);
                TrnMainBaseModelObj.TrntranList = TrnTranList;
                TrnmainSaveAndLoad dc = new TrnmainSaveAndLoad(TrnMainBaseModelObj);
                // Only account transactions are saved for this voucher, not product rows.
                dc.DoSaveProd = false;
                dc.DoSaveTran = true;
                // Runs before SaveData so the inherited common header values are in place.
                CommonValuesForSaveTrnmain();

                var res = dc.SaveData();

                // On success the form goes back to its undo state and the voucher list is
                // reloaded; otherwise the result returned by the save is shown as is.
                if (res.status == "ok")
                {
                    SetAction(ButtonAction.UNDO);
                    GetVoucharlist();
                    MessageBox.Show("Records are saved sucessfully.", "Opening Balance Entry", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show(res.result.ToString());
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message, "Opening Balance Entry", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// After the base loads the voucher into TrnMainBaseModelObj, its rows are copied into a
        /// new TrnTranList. The handler is attached before the adds, so each add refreshes the
        /// totals.
        /// </summary>
        public override bool LoadVoucher()
        {
            try
            {

                if (base.LoadVoucher())
                {
                    TrnTranList = new ObservableCollection<TrnTran>();
                    this.TrnTranList.CollectionChanged += TrnTranList_CollectionChanged;

                    foreach (var ttl in TrnMainBaseModelObj.TrntranList)
                    {

                        // ACCODE is refreshed only for rows whose account is in AccountList; other
                        // rows keep the code they were loaded with.
                        if (AccountList.Any(x => x.ACID == ttl.A_ACID))
                        {
                            ttl.ACCODE = AccountList.Single(x => x.ACID == ttl.A_ACID).ACCODE;
                        }
                        // The loaded row objects themselves are added, so edits to them change the
                        // header's list too.
                        TrnTranList.Add(ttl);
                    }
                    return true;
                }
                return false;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Opening Balance Entry", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        /// <summary>
        /// Rebuilds the header list as double-entry pairs, one pair for each line with an
        /// AccountItem. Fetched lines have no AccountItem and are skipped.
        /// </summary>
        public void PrepareTranList()
        {
            TrnMainBaseModelObj.TrntranList = new ObservableCollection<TrnTran>();
            foreach (TrnTran trnTranObj in TrnTranList)
            {
                if (trnTranObj.AccountItem != null)
                {
                    // Subledger rows are converted into _tempList first so AddInTran can attach
                    // them to the mirror row.
                    if (trnTranObj.SubledgerTranList.Count > 0)
                    {
                        this.PrepareSubLeadgerList(trnTranObj.SubledgerTranList, trnTranObj.AccountItem.ACID);

                    }

                    AddInTran(trnTranObj.AccountItem, trnTranObj.A_ACID, trnTranObj.CRAMNT, trnTranObj.DRAMNT, trnTranObj.NARATION, TrnMainBaseModelObj.TRNAC, _tempList);
                    // Cleared after each line, so a later line with no subledger rows passes null
                    // instead of the previous line's rows.
                    _tempList = null;
                }
            }
        }
        /// <summary>
        /// Shared scratch list: PrepareSubLeadgerList creates it, AddSubledger fills it,
        /// PrepareTranList reads and clears it.
        /// </summary>
        public ObservableCollection<TSubLedgerTran> _tempList;
        /// <summary>
        /// Adds two mirrored rows to the header list. The first posts a_acid against b_acid with
        /// the amounts as given. The second swaps both accounts and amounts and carries the
        /// subledger rows. Account X against TRNAC with debit 500 gives X DR 500 and TRNAC CR 500.
        /// </summary>
        public void AddInTran(TAcList acListObj, string a_acid, decimal crAmnt, decimal drAmnt, string naration, string b_acid, ObservableCollection<TSubLedgerTran> subledgerList)
        {
            TrnTran trnTranObj = new TrnTran();
            trnTranObj.VCHRNO = this.TrnMainBaseModelObj.VCHRNO;
            trnTranObj.CHALANNO = this.TrnMainBaseModelObj.CHALANNO;
            trnTranObj.DIVISION = this.TrnMainBaseModelObj.DIVISION;
            trnTranObj.PhiscalID = this.TrnMainBaseModelObj.PhiscalID;
            trnTranObj.VoucherType = this.TrnMainBaseModelObj.VoucherType;
            trnTranObj.NARATION = naration;
            trnTranObj.AccountItem = acListObj;
            trnTranObj.A_ACID = a_acid;
            trnTranObj.B_ACID = b_acid;
            trnTranObj.DRAMNT = drAmnt;
            trnTranObj.CRAMNT = crAmnt;
            this.TrnMainBaseModelObj.TrntranList.Add(trnTranObj);

            TrnTran trnTranObj2 = new TrnTran();
            trnTranObj2.VCHRNO = this.TrnMainBaseModelObj.VCHRNO;
            trnTranObj2.CHALANNO = this.TrnMainBaseModelObj.CHALANNO;
            trnTranObj2.DIVISION = this.TrnMainBaseModelObj.DIVISION;
            trnTranObj2.PhiscalID = this.TrnMainBaseModelObj.PhiscalID;
            trnTranObj2.VoucherType = this.TrnMainBaseModelObj.VoucherType;
            trnTranObj2.NARATION = naration;
            trnTranObj2.SubledgerTranList = subledgerList;
            trnTranObj2.AccountItem = acListObj;
            trnTranObj2.A_ACID = b_acid;
            trnTranObj2.B_ACID = a_acid;
            trnTranObj2.DRAMNT = crAmnt;
            trnTranObj2.CRAMNT = drAmnt;
            this.TrnMainBaseModelObj.TrntranList.Add(trnTranObj2);

        }
        /// <summary>
        /// Starts a new _tempList, then converts each row that has a SubledgerItem. B_ACID is set
        /// to the parent account's id. It iterates a ToList snapshot of the input.
        /// </summary>
        public void PrepareSubLeadgerList(ObservableCollection<TSubLedgerTran> sltList, string selectedAccount)
        {

            _tempList = new ObservableCollection<TSubLedgerTran>();
            foreach (TSubLedgerTran sltObj in sltList.ToList())
            {
                if (sltObj.SubledgerItem != null)
                {
                    AddSubledger(sltObj.SubledgerItem, sltObj.A_ACID, sltObj.DRAMNT, sltObj.CRAMNT, sltObj.NARATION, selectedAccount);
                }
            }
        }
        /// <summary>
        /// Appends to _tempList, so PrepareSubLeadgerList must have created it first. Header
        /// voucher number, division, year and type are copied onto the row.
        /// </summary>
        public void AddSubledger(TSubLedger slObj, string a_acid, decimal drAmnt, decimal crAmnt, string naration, string b_acid)
        {
            TSubLedgerTran stObj = new TSubLedgerTran();
            stObj.VCHRNO = this.TrnMainBaseModelObj.VCHRNO;
            stObj.CHALANNO = this.TrnMainBaseModelObj.CHALANNO;
            stObj.DIVISION = this.TrnMainBaseModelObj.DIVISION;
            stObj.PhiscalID = this.TrnMainBaseModelObj.PhiscalID;
            stObj.VoucherType = this.TrnMainBaseModelObj.VoucherType;
            stObj.SubledgerItem = slObj;
            stObj.NARATION = naration;
            stObj.A_ACID = a_acid;
            stObj.B_ACID = b_acid;
            stObj.DRAMNT = drAmnt;
            stObj.CRAMNT = crAmnt;
            this._tempList.Add(stObj);
        }
        /// <summary>
        /// In View mode, a change of VoucherNumber on the header runs ExecuteUndo; in other modes
        /// the change is ignored.
        /// </summary>
        void TrnMainBaseModelObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_action.Mode() == ButtonAction.View)
            {
                if (e.PropertyName == "VoucherNumber")
                {
                    ExecuteUndo(null);
                }
            }
        }
        #endregion

        /// <summary>
        /// Totals are recomputed from the whole list on any add, remove or replace. Editing an
        /// amount inside an existing row raises no collection change and does not update them.
        /// </summary>
        public void TrnTranList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {


            TotalDebitAmount = TrnTranList.Sum(x => x.DRAMNT);
            TotalCreditAmount = TrnTranList.Sum(x => x.CRAMNT);
        }
        #region confirm before fetching from last fiscal month
        /// <summary>
        /// Shows the carry-forward option only when an earlier fiscal year exists and this year and
        /// division have no OB product rows with REFOPBILL = 1. With no earlier year the flag keeps
        /// its default false. Query errors are shown in a message box.
        /// </summary>
        void CheckFiscalOpening()
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    var res = cn.ExecuteScalar<int>("SELECT COUNT(*) FROM PhiscalYear WHERE ENDDATE < @BeginDate", GlobalClass.CurFiscalYear);
                    if (res > 0)
                    {
                        FromLastFiscalVisible = cn.ExecuteScalar<int>("SELECT COUNT(*) FROM RMD_TRNPROD WHERE DIVISION = @DIVISION AND PhiscalID = @PhiscalID AND VoucherType = 'OB' AND REFOPBILL = 1", new { DIVISION = GlobalClass.DIVISION, GlobalClass.CurFiscalYear.PhiscalID }) == 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region Subledger Code

        /// <summary>
        /// Sum of Amount over the popup rows; on OK it becomes the line's Amount.
        /// </summary>
        decimal _TotalSubLedgerAmount;
        public decimal TotalSubLedgerAmount
        {
            get { return _TotalSubLedgerAmount; }
            set
            {
                _TotalSubLedgerAmount = value;
                OnPropertyChanged("TotalSubLedgerAmount");
            }
        }
        TSubLedgerTran _SelectedSubLedgerRow;
        public TSubLedgerTran SelectedSubLedgerRow
        {
            get
            {
                return _SelectedSubLedgerRow;
            }
            set
            {
                _SelectedSubLedgerRow = value;
                OnPropertyChanged("SelectedSubLedgerRow");
            }
        }
        /// <summary>
        /// The subledger row being entered in the popup; a fresh one replaces it after each add.
        /// </summary>
        TSubLedgerTran _STObj;
        public TSubLedgerTran STObj
        {
            get { return _STObj; }
            set
            {
                _STObj = value;
                OnPropertyChanged("STObj");
            }
        }

        TSubLedger _SelectedSubLedger;
        public TSubLedger SelectedSubLedger
        {
            get { return _SelectedSubLedger; }
            set
            {
                _SelectedSubLedger = value;
                OnPropertyChanged("SelectedSubLedger");
            }
        }

        ObservableCollection<TSubLedger> _SubLedgerComboBoxList;
        /// <summary>
        /// Filled lazily from StaticCollection.SubledgerList on first read.
        /// </summary>
        public ObservableCollection<TSubLedger> SubLedgerComboBoxList
        {
            get
            {
                if (_SubLedgerComboBoxList == null)
                {
                    _SubLedgerComboBoxList = new ObservableCollection<TSubLedger>(StaticCollection.SubledgerList);
                }
                return _SubLedgerComboBoxList;
            }
            set
            {

                _SubLedgerComboBoxList = value;
                OnPropertyChanged("SubLedgerComboBoxList");
            }
        }

        ObservableCollection<TSubLedgerTran> _SubLedgerList;
        public ObservableCollection<TSubLedgerTran> SubLedgerList
        {
            get
            {
                return _SubLedgerList;
            }
            set
            {
                _SubLedgerList = value;
                OnPropertyChanged("SubLedgerList");
            }
        }

        #region commands

        public RelayCommand AddSubLedgerCommand { get; set; }
        public RelayCommand DoubleClickSubLedgerCommand { get; set; }
        #endregion

        #region ExecuteCommands
        /// <summary>
        /// Needs both a row and a chosen subledger. The row takes the subledger's ACID as A_ACID
        /// and its ACCODE as B_ACID. The add fires SubLedgerList_CollectionChanged, which updates
        /// the popup total; the inputs are then reset.
        /// </summary>
        void ExecuteAddSubLedgerCommand(object obj)
        {
            if (STObj == null)
                return;
            if (SelectedSubLedger == null)
            {
                return;
            }
            STObj.SubledgerItem = SelectedSubLedger;
            STObj.A_ACID = SelectedSubLedger.ACID;
            STObj.B_ACID = SelectedSubLedger.ACCODE;
            STObj.ACNAME = SelectedSubLedger.ACNAME;
            this.SubLedgerList.Add(STObj);
            STObj = new TSubLedgerTran();
            SelectedSubLedger = null;
        }

        /// <summary>
        /// Puts the clicked row back into the input for editing and removes it from the list, so
        /// adding it again does not duplicate it; the removal lowers the total. Single requires
        /// exactly one subledger with that ACID, else it throws.
        /// </summary>
        void ExecuteDoubleClickSubLedgerCommand(object obj)
        {
            STObj = new TSubLedgerTran();
            STObj = SelectedSubLedgerRow.CopyPropertyValues(new TSubLedgerTran()) as TSubLedgerTran;

            SelectedSubLedger = SubLedgerComboBoxList.Single(x => x.ACID == STObj.A_ACID);

            this.SubLedgerList.Remove(SelectedSubLedgerRow);


        }

        /// <summary>
        /// Recomputes the popup total from every row's Amount on each change of SubLedgerList.
        /// </summary>
        void SubLedgerList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            TotalSubLedgerAmount = SubLedgerList.Sum(x => x.Amount);
        }

        #endregion

        #endregion
    }

}
