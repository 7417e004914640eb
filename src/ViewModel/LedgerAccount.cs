/*
 * Runs the ledger-account tree editor. LoadTree reads every row of RMD_ACLIST into TreeSource, and
 * LoadChild then builds two roots made in code, Balance Sheet and Profit Loss, under which it
 * attaches fresh Account copies depth-first, recording each child in _TotalNodes and each group in
 * LedgerTypelist. Selecting a node raises ATree_PropertyChanged, which fills the entry-panel
 * object LAccount and sets which buttons are enabled. The New, Edit, Save, Undo and Delete
 * overrides work on LAccount and then patch the tree in place, while cut and paste moves an
 * account through AccountSaveAndUpdate.MoveAccount and then rebuilds the tree. The dialog subclass
 * skips the tree and loads only the group rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Principal;
using System.Windows;
using POS.Library;
using POS.Models;
using System.Windows.Controls;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Dapper;

namespace POS.ViewModel
{
    /// <summary>
    /// LAccount is the account shown in the entry panel and SelectedItem is the tree node last
    /// selected; they are separate objects, and an edit reaches the tree only when SaveMethod or
    /// ExecutePasteClicked copies values back onto a node.
    /// </summary>
    public class LedgerAccountViewModel : BaseViewModelWithTree
    {
        private string _informationText = " ";
        public string informationText { get { return _informationText; } set { _informationText = value; OnPropertyChanged("informationText"); } }
        private bool _PasteEnable;

        private Account _LAccount;
        private Account _SelectedItem;
        public ImsPosLibraryCore.Models.Account LAccount
        {
            get { return _LAccount; }
            set
            {
                _LAccount = value;
                OnPropertyChanged("LAccount");
            }
        }
        public bool PasteEnable
        {
            get { return _PasteEnable; }
            set
            {
                _PasteEnable = value;
                OnPropertyChanged("PasteEnable");
            }
        }
        /// <summary>
        /// Set by Cut and read by Paste; ExecutePasteClicked clears both fields whatever the
        /// outcome. These are plain fields and raise no change notification.
        /// </summary>
        public Account SelectedCutObj;
        public Account SelectedPasteObj;

        private ObservableCollection<Account> _LedgerTypelist;
        public ObservableCollection<Account> LedgerTypelist
        {
            // When the field is null, each read returns a new empty collection, so anything added
            // to that result is lost; the constructor assigns a real collection.
            get { return _LedgerTypelist ?? new ObservableCollection<Account>(); }
            set
            {
                _LedgerTypelist = value;
                OnPropertyChanged("LedgerTypelist");
            }
        }
        public Account SelectedItem
        {
            get
            {
                return _SelectedItem;
            }
            set
            {
                _SelectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }
        public Dictionary<string, string> DivisionDictionary
        {
            get
            {
                // Built again from DivisionList on every read, mapping NAME to INITIAL;
                // ToDictionary throws if two divisions share a NAME.
                return DivisionList.ToDictionary(x => x.NAME, x => x.INITIAL);
            }
        }
        public RelayCommand refreshCommand { get; set; }
        public RelayCommand CutClicked { get; set; }
        public RelayCommand PasteClicked { get; set; }
        /// <summary>
        /// Each read of this property and the next builds a new RelayCommand; both route to
        /// LoadLedger and differ only in the DetailReport flag.
        /// </summary>
        public RelayCommand LoadLedgerDetailCommand { get { return new RelayCommand(LoadLedgerDetail); } }
        public RelayCommand LoadLedgerSummaryCommand { get { return new RelayCommand(LoadLedgerSummary); } }
        private ObservableCollection<ITreeNode> _AccountLedgerList;
        public ObservableCollection<ITreeNode> AccountLedgerList
        {
            get { return _AccountLedgerList; }
            set
            {
                _AccountLedgerList = value;
                OnPropertyChanged("AccountLedgerList");
            }
        }
        /// <summary>
        /// Only the value "party" changes behaviour: GetRootActype then climbs to the PA root and
        /// always returns "PA".
        /// </summary>
        public string LedgerType { get; set; } = "ledger";
        /// <summary>
        /// Passing loadTree false skips the database read for the tree, as
        /// LedgerAccountForDialogViewModel does. The collections and commands are created first, so
        /// LoadTree can fill LedgerTypelist.
        /// </summary>
        public LedgerAccountViewModel(bool loadTree = true)
        {
            LAccount = new Account { TYPE = "A" };
            LedgerTypelist = new ObservableCollection<Account>();
            CutClicked = new RelayCommand(ExecuteCutClicked);
            PasteClicked = new RelayCommand(ExecutePasteClicked);
            RateGroupList = new ObservableCollection<RateGroup_Master>();
            refreshCommand = new RelayCommand(ExecuteRefresh);
            LAccount.PropertyChanged += LAccount_PropertyChanged;

            if (loadTree)
                LoadTree();
        }

        private void LoadLedgerDetail(object obj)
        {
            // The command parameter must be an Account; any other type throws InvalidCastException
            // here, before LoadLedger's try block.
            LoadLedger((Account)obj, true);
        }

        private void LoadLedgerSummary(object obj)
        {
            LoadLedger((Account)obj);
        }

        /// <summary>
        /// Opens a ledger report for one account. The report name comes from the runtime type: an
        /// object whose exact type is PartyMasterViewModel gets "Party Ledger", and every other
        /// type, including other subclasses, gets "Account Ledger". Any failure, such as a null
        /// account or a name found in neither source, is shown in a message box.
        /// </summary>
        private void LoadLedger(Account account, bool DetailReport = false)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    string ReportName = this.GetType() == typeof(PartyMasterViewModel) ? "Party Ledger" : "Account Ledger";
                    var rptM = cn.Query<ReportMasters>("SELECT * FROM REPORTMASTER WHERE " +
                      "REPORTNAME = @LedgerType", new { LedgerType = ReportName }).FirstOrDefault();
                    // When REPORTMASTER has no row of that name, the program's own catalogue entry
                    // is taken, as the menu's report windows do.
                    if (rptM == null)
                    {
                        if (ReportMasters.ReportMasterDataList == null)
                            ReportMasters.InitializeReportMasterList();
                        // First throws when the built-in catalogue also lacks the name; the catch
                        // below reports that.
                        rptM = ReportMasters.ReportMasterDataList.First(x => x.REPORTNAME == ReportName);
                    }
                    ReportSelectionViewModel r = new ReportSelectionViewModel(rptM, MainWindow.Instance.LayDocPane, null);
                    r.PLEDGER_ACID = account.ACID;
                    if (DetailReport)
                    {
                        // For the detail report every optional parameter is removed and only the
                        // summary switch is put back, with "Detail" checked and value "0"; the
                        // summary report keeps the report's default options.
                        r.OptParams.Clear();
                        r.OptParams.Add(new ReportOptions
                        {
                            ParamName = "OPT_SHOWSUMMARY_REPORT",
                            Options = new ObservableCollection<RptOption> { new RptOption { Option = "Detail", Checked = 1, Value = "0" } }
                        });
                    }
                    r.LoadDataCommand.Execute("Drill");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, FormTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Only marks the node for moving; nothing is written until Paste. Top-level groups (parent
        /// BS, PL or TD) and basic accounts are refused, and in those cases PasteEnable stays as it
        /// was.
        /// </summary>
        private void ExecuteCutClicked(object obj)
        {
            SelectedCutObj = (Account)obj;
            if (SelectedCutObj.PARENT == "BS" || SelectedCutObj.PARENT == "PL" || SelectedCutObj.PARENT == "TD")
            {
                MessageBox.Show("Sorry u cannot perform this action here!!");
                return;
            }
            if(SelectedCutObj.IsBasicAc == 1)
            {
                MessageBox.Show("Sorry u cannot perform this action here!!");
                return;
            }
            if (SelectedCutObj != null)
                PasteEnable = true;
        }
        private void ExecutePasteClicked(object obj)
        {
            SelectedPasteObj = (Account)obj;
            // A group cannot be pasted onto itself or onto a group below it.
            for (Account node = SelectedPasteObj; node != null; node = node.Parent)
            {
                // For example, cutting group G1 and pasting onto its child G2 refuses: the walk
                // starts at G2, and G2.Parent is G1.
                if (node.ACID == SelectedCutObj.ACID)
                {
                    MessageBox.Show("Sorry u cannot perform this action here!!");
                    return;
                }
            }
            Account _SelectedCutObj;
            using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
            {

                // The moved account is read fresh from the database; only where it stands is
                // written back, as the read holds some of its columns only.
                _SelectedCutObj = cn.Query<Account>("SELECT  ACID,ACNAME,ACCODE,[ADDRESS],CRLIMIT,CRPERIOD,EMAIL,FAX,ISNULL(HASSUBLEDGER,0) HASSUBLEDGER,ISACTIVE,LEVELS,MCAT,IsBasicAc" +
                    ",PARENT,[TYPE],PHONE,SALEREF,VATNO,ACTYPE, PTYPE FROM RMD_ACLIST" +
                     " WHERE ACID = @ACID", SelectedCutObj).First();
            }
            // A group target makes the account its child one level deeper; for example, pasting
            // onto a level-2 group gives LEVELS 3 and PARENT equal to that group's ACID. Any other
            // target makes it a sibling.
            if (SelectedPasteObj.TYPE == "G")
            {
                _SelectedCutObj.Parent = SelectedPasteObj;
                _SelectedCutObj.PARENT = SelectedPasteObj.ACID;
                _SelectedCutObj.LEVELS = (byte)(SelectedPasteObj.LEVELS + 1);
            }
            else
            {
                // A sibling takes the level of the account it is pasted beside.
                _SelectedCutObj.Parent = SelectedPasteObj.Parent;
                _SelectedCutObj.LEVELS = SelectedPasteObj.LEVELS;
                _SelectedCutObj.PARENT = SelectedPasteObj.Parent.NodeID;
                _SelectedCutObj.ParentID = SelectedPasteObj.Parent.NodeID;
            }
            LAccount = _SelectedCutObj;
            // The move is made only on Yes; on No, MoveAccount is not called and a newly built
            // FunctionResponse goes to the status checks below.
            FunctionResponse moved = MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes
                ? new AccountSaveAndUpdate(LAccount).MoveAccount() : new FunctionResponse();
            if (moved.status == "error")
                MessageBox.Show(moved.result.ToString(), FormTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
            if (moved.status == "ok")
            {
                // On success the moved values are copied onto the original cut node, the tree is
                // rebuilt from the database, and ExecuteUndo then clears the selection and the
                // entry panel.
                GlobalClass.CopyPropertyValues(LAccount, SelectedCutObj);
                LoadTree();
                ExecuteUndo(null);
            }
            // The cut and paste state is cleared after a move, a refusal by the user or an error,
            // so each further paste needs a new Cut.
            SelectedPasteObj = null;
            SelectedCutObj = null;
            PasteEnable = false;
        }
        private void ExecuteRefresh(object obj)
        {
            LoadTree();
        }
        /// <summary>
        /// Rebuilds the whole tree from one query. The two roots are not database rows: BS and PL
        /// exist only here, with IsBasicAc 1 so Cut rejects their direct children. Balance Sheet
        /// children are loaded first, and Profit Loss children after the TD rewrite. Errors are
        /// shown in a message box.
        /// </summary>
        protected virtual void LoadTree()
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    // ISNULL turns a missing code, parent or name into an empty string. A row
                    // whose parent matches no loaded node is never reached by LoadChild and does
                    // not appear in the tree.
                    TreeSource = cn.Query<Account>("SELECT ACID,ISNULL(ACCODE,'') ACCODE, ISNULL(PARENT,'') PARENT, ISNULL(ACNAME, '') ACNAME, TYPE,ACTYPE, LEVELS, HASSUBLEDGER,ISACTIVE,IsBasicAc FROM RMD_ACLIST").ToList<ITreeNode>();
                }
                AccountLedgerList = new ObservableCollection<ITreeNode>();
                // LoadChild fills these again, so the nodes of an earlier load are dropped. The
                // account type shown is kept, as emptying the list clears the type picked from it.
                string acType = LAccount?.ACTYPE;
                _TotalNodes.Clear();
                LedgerTypelist.Clear();
                Account _BS = new Account { ACID = "BS", IsBasicAc = 1, ACNAME = "Balance Sheet", TYPE = "G", ACTYPE = "AT" };
                _BS.PropertyChanged += ATree_PropertyChanged;
                LoadChild(_BS, _BS);
                AccountLedgerList.Add(_BS);
                Account _PL = new Account { ACID = "PL", IsBasicAc = 1, ACNAME = "Profit Loss", TYPE = "G", ACTYPE = "DI" };
                _PL.PropertyChanged += ATree_PropertyChanged;
                // ToList copies only the list, so the Account objects are the ones in TreeSource.
                // Rows under TD are re-parented to PL in memory only, and they appear under Profit
                // Loss. The database still holds TD.
                TreeSource.ToList().ForEach(A =>
                {
                    if (((Account)A).PARENT == "TD")
                        ((Account)A).PARENT = "PL";
                });
                LoadChild(_PL, _PL);
                AccountLedgerList.Add(_PL);
                if (LAccount != null)
                    LAccount.ACTYPE = acType;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Builds the subtree under Parent depth-first, with siblings ordered by NodeName. Each
        /// child is a new Account copied from its TreeSource row, so tree nodes are not the
        /// TreeSource objects. _AccountType passes down the recursion and is replaced at each
        /// LEVELS 1 node. For example, for BS, then Assets (level 1), then Current Assets, then
        /// Cash, Cash.AccountType is Assets. An exception is logged and ends this level's loop, and
        /// the items already added stay in place.
        /// </summary>
        protected virtual void LoadChild(Account Parent, Account _AccountType = null)
        {
            try
            {
                if (Parent != null)
                {
                    foreach (var node in TreeSource.Where(x => x.ParentID == Parent.ACID).OrderBy(x => x.NodeName))
                    {
                        Account item = new Account();
                        item.ACNAME = ((IACCOUNT)node).ACNAME;
                        item.ACID = ((IACCOUNT)node).ACID;
                        item.TYPE = ((IACCOUNT)node).TYPE;
                        item.ACCODE = ((IACCOUNT)node).ACCODE;
                        item.Parent = Parent;
                        item.IsMatch = true;
                        item.LEVELS = ((IACCOUNT)node).LEVELS;
                        item.PType = ((IACCOUNT)node).PType;
                        item.HASSUBLEDGER = ((IACCOUNT)node).HASSUBLEDGER;
                        item.PARENT = Parent.ACID;
                        item.ISACTIVE = (((IACCOUNT)node).ISACTIVE);
                        item.BlockNegativeBalance = ((IACCOUNT)node).BlockNegativeBalance;
                        item.ACTYPE = (((IACCOUNT)node).ACTYPE);
                        item.IsBasicAc = (((IACCOUNT)node).IsBasicAc);
                        item.BANKID = ((Account)node).BANKID;
                        item.BRANCH = ((Account)node).BRANCH;
                        item.BANK = ((Account)node).BANK;
                        item.ACCOUNTNUMBER = ((Account)node).ACCOUNTNUMBER;
                        item.CONTRACTPRICEID = ((Account)node).CONTRACTPRICEID;
                        item.VATNO = ((Account)node).VATNO;
                        // A node whose level is not 1 inherits the value passed in; for the direct
                        // children of a root, that value is the root itself.
                        if ((((IACCOUNT)node).LEVELS) == 1)
                            _AccountType = item;
                        item.AccountType = _AccountType;
                        Parent.Children.Add(item);
                        item.PropertyChanged += ATree_PropertyChanged;

                        _TotalNodes.Add(item);

                        // Only groups recurse, and a group is added to LedgerTypelist after its
                        // whole subtree is loaded.
                        if (((IACCOUNT)node).IsGroup)
                        {
                            LoadChild(item, _AccountType);
                            LedgerTypelist.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LocalSettings.ProcessError(ex, "Ledger Account");
            }
        }
        
        /// <summary>
        /// Climbs Parent links from a clone of ac until it reaches a node whose PARENT is a root
        /// (BS or PL, or PA in party mode), then returns that node's ACID. For example, Cash, then
        /// Current Assets, then Assets with PARENT BS, returns Assets' ACID; if ac itself has
        /// PARENT BS, its own ACID comes back. Party mode returns "PA" after the climb. A chain
        /// that ends without a root gives a null node, and the resulting exception is reported
        /// before "" is returned.
        /// </summary>
        public string GetRootActype(ImsPosLibraryCore.Models.Account ac)
        {
            try
            {
             
                var selected = ac.Clone() as ImsPosLibraryCore.Models.Account;
                string[] root = {"BS","PL"};
                if (LedgerType == "party")
                {
                    root = new string[] { "PA" };
                }
                while (!root.Contains(selected.PARENT))
                {
                    selected = selected.Parent as ImsPosLibraryCore.Models.Account;
                }
                return LedgerType == "party" ? "PA" : selected.ACID;
           
            }
            catch (Exception ex)
            { ImsPosLibraryCore.Helper.IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("GetRootActype",ex.Message,ex,true));
                return "";
            }
        }
        /// <summary>
        /// Acts only when a node becomes selected, and ignores deselection. Nodes at LEVELS 0 or 1
        /// (roots and top groups) get an LAccount built in memory with no database read, and the
        /// method returns before SetAction, so the button state is not set for them. Deeper nodes
        /// are read again from the database.
        /// </summary>
        protected virtual void ATree_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                if ((sender as ITreeNode).IsSelected)
                {
                    try
                    {
                        SelectedItem = (Account)sender;
                        informationText = " ";
                        if (SelectedItem.LEVELS <= 1)
                        {
                            LAccount = new Account
                            {
                                ACID = SelectedItem.ACID,
                                ACNAME = SelectedItem.ACNAME,
                                TYPE = "G",
                                LEVELS = SelectedItem.LEVELS,
                                AccountType = SelectedItem.AccountType

                            };
                            LAccount.PropertyChanged += LAccount_PropertyChanged;
                            // A node directly under BS, PL or TD gets a placeholder "ROOT" account
                            // as its parent and AccountType, and keeps the ACTYPE of the tree
                            // node.
                            if (SelectedItem.PARENT == "BS" || SelectedItem.PARENT == "PL" || SelectedItem.PARENT == "TD")
                            {
                                Account root = new Account { ACNAME = "ROOT" };
                                LAccount.Parent = root;
                                LAccount.AccountType = root;
                                LAccount.ACTYPE = SelectedItem.ACTYPE;
                            }
                            return;
                        }
                        else
                        {
                            using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                            {
                                // The LEFT JOIN leaves BANKID, BRANCH and ACCOUNTNUMBER null when
                                // the account has no payment row, and First takes one row if there
                                // are several. A missing account throws, and the catch below shows
                                // the error.
                                LAccount = cn.Query<Account>("SELECT  r.ACID,r.ACNAME,r.ACCODE,[ADDRESS],r.CRLIMIT,r.CRPERIOD,r.EMAIL,r.FAX,ISNULL(r.HASSUBLEDGER,0) HASSUBLEDGER,r.ISACTIVE,r.LEVELS,r.MCAT,r.IsBasicAc" +
                                        ",r.PARENT,[TYPE],r.PHONE,r.SALEREF,r.VATNO,r.ACTYPE,r.MAPID,r.DIV,r.DDA_NO, r.NCDA_NO, r.BlockNegativeBalance, pi.BANKID,pi.BRANCH,pi.ACCOUNTNUMBER,r.CONTRACTPRICEID FROM RMD_ACLIST r LEFT JOIN Party_Payment_Info pi ON r.ACID =pi.ACID" +
                                         " WHERE r.ACID = @ACID", SelectedItem).First();
                                LAccount.Parent = SelectedItem.Parent;
                                // The stored ACTYPE is replaced by the root value from
                                // GetRootActype for the tree node.
                                LAccount.ACTYPE = GetRootActype(SelectedItem);
                                LAccount.PropertyChanged += LAccount_PropertyChanged;
                                LAccount.AccountType = SelectedItem.AccountType;
                            }
                        }
                        SetAction(ButtonAction.Selected);
                        // Basic accounts lose both Edit and Delete. Other accounts lose only
                        // Delete, and only when at least one transaction line refers to them.
                        if (LAccount.IsBasicAc == 1)
                        {
                            EditEnabled = false;
                            DeleteEnabled = false;
                            informationText = "Note: Selected Account is a default account. It cannot be edited or deleted.";
                        }
                        else
                        {
                            if (accountWithTransaction(LAccount.ACID) == true)
                            {
                                DeleteEnabled = false;
                                informationText = "Note: Transaction has been done for selected Account. It cannot be deleted.";
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }

                }
            }
        }

        /// <summary>
        /// Returns true when rmd_trntran has one or more rows whose a_acid equals the id. Every
        /// matching vchrno is loaded and counted. A null id matches no rows under standard SQL null
        /// comparison, so the result is false.
        /// </summary>
        public bool accountWithTransaction(string selectedaccount)
        {
            using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                cn.Open();
                List<Object> _list = cn.Query("select vchrno from rmd_trntran where a_acid=@selectedaccount", new { selectedaccount = selectedaccount }).ToList();
                if (_list.Count == 0)
                {
                    return false;
                }
                else
                    return true;

            }
        }
        private bool _DisabledACTYPE;
        public bool DisabledACTYPE
        {
            get
            {
                return _DisabledACTYPE;
            }
            set
            {
                _DisabledACTYPE = value;
                OnPropertyChanged("DisabledACTYPE");
            }
        }

        protected void LAccount_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The account type is locked when the node's ACTYPE, or its root value from GetRootActype
        /// when ACTYPE is blank, is "AT", the value the Balance Sheet root carries in LoadTree.
        /// </summary>
        public override void EditMethod(object obj)
        {
            EntryPanelEnabled = true;
            NewGroupEnabled = false;
            DisabledACTYPE = false;
            if ((string.IsNullOrEmpty(SelectedItem.ACTYPE) ? GetRootActype(SelectedItem) : SelectedItem.ACTYPE) == "AT")
                DisabledACTYPE = true;//Belongs to Balance Sheet root;
        }

        /// <summary>
        /// LEVELS is a byte, so this test holds only at 0, which is the LAccount built for a root
        /// node. There only the "NewGroup" parameter is allowed, so a plain account cannot be
        /// created directly under Balance Sheet or Profit Loss.
        /// </summary>
        public override bool CanExecuteNew(object obj)
        {
            if (base.CanExecuteNew(obj) && SelectedItem != null)
            {
                if (LAccount.LEVELS <= 0)
                {
                    if (obj?.ToString() == "NewGroup")
                        return true;
                    return false;
                }
                else
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Prepares a blank LAccount placed relative to SelectedItem. A selected group makes the
        /// new account its child one level deeper; for example, a level-2 group gives LEVELS 3 and
        /// PARENT equal to its ACID. A selected account makes it a sibling at the same level and
        /// parent. Nothing is saved here, although getSERIAL reads a serial now rather than at save
        /// time.
        /// </summary>
        public override void NewMethod(object obj)
        {
            try
            {
                DisabledACTYPE = false;
                if (SelectedItem == null)
                {
                    MessageBox.Show("Please, Specify Ledger Account Type by Selecting It in the Treeview.", "Alert Message",
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    SetAction(ButtonAction.Nothing);
                   
                    return;
                }

                 
                LAccount = new Account
                {
                    AccountType = SelectedItem.AccountType,
                    Parent = SelectedItem.TYPE == "G" ? SelectedItem : SelectedItem.Parent,
                    PARENT = SelectedItem.TYPE == "G" ? SelectedItem.ACID : SelectedItem.PARENT,
                    LEVELS = SelectedItem.TYPE == "G" ? (byte)(SelectedItem.LEVELS + 1) : SelectedItem.LEVELS,
                    ACTYPE = (string.IsNullOrEmpty(SelectedItem.ACTYPE) ? GetRootActype(SelectedItem) : SelectedItem.ACTYPE)
                };
                if (obj?.ToString() == "NewGroup")
                    LAccount.TYPE = "G";
                else
                    LAccount.TYPE = "A";
                if ((string.IsNullOrEmpty(SelectedItem.ACTYPE) ? GetRootActype(SelectedItem) : SelectedItem.ACTYPE) == "AT")
                    DisabledACTYPE = true;//Belongs to Balance Sheet root
                LAccount.MAPID = "N";
                LAccount.SERIAL = new AccountSaveAndUpdate().getSERIAL();
                // When the future parent group has HASSUBLEDGER 1, MCAT marks the new item "SL"
                // for an account or "SG" for a group; otherwise MCAT is left unset.
                if ((SelectedItem.TYPE == "G" ? SelectedItem : SelectedItem.Parent).HASSUBLEDGER == 1)
                {
                    LAccount.MCAT = LAccount.TYPE == "A" ? "SL" : "SG";
                }
            }
            catch (Exception ex)
            {
                ImsPosLibraryCore.Helper.IMSErrorHandler.OnErrorCaught(new ImsPosLibraryCore.Helper.ImsExceptionArgs("Ledgeraccount_NewMethod",ex.Message,ex,true));
            }
        }
        /// <summary>
        /// Clearing IsSelected raises ATree_PropertyChanged, which ignores deselection. The
        /// selection and entry panel then go back to the constructor's starting state.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            if (SelectedItem != null)
            {
                SelectedItem.IsSelected = false;
                SelectedItem = null;
            }
            LAccount = new Account { TYPE = "A" };
            return false;
        }


        public override void SaveMethod(object obj)
        {
            // Contains is a substring test on DIV, so a DIV holding several division codes passes
            // when it includes the current one; an empty DIV skips the prompt.
            if (!string.IsNullOrEmpty(LAccount.DIV))
            {
                if (LAccount.DIV.Contains(ImsPosLibraryCore.Helper.GlobalClass.DIVISION) == false)
                {
                    if (MessageBox.Show("The account is not set for the current division. Do you want to save anyway?", ImsPosLibraryCore.Helper.GlobalClass.AppName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    {
                        return;
                    }
                }
            }
            if (_action.Mode() == ButtonAction.New)
            {
      
                if (SaveLAccount())
                {
                    // The tree gets a clone placed as NewMethod placed it, under SelectedItem if
                    // it is a group or beside it otherwise. SaveLAccount already added LAccount
                    // itself to TotalNodes, so the tree node and the TotalNodes entry are
                    // different objects.
                    Account _ATree = (Account)this.LAccount.Clone();
                    _ATree.PropertyChanged += this.ATree_PropertyChanged;
                    if (_SelectedItem.TYPE == "G")
                        _SelectedItem.Children.Add(_ATree);
                    else
                        _SelectedItem.Parent.Children.Add(_ATree);
                    ExecuteUndo(null);
                    ImsPosLibraryCore.Helper.StaticCollection.Refresh("account");
                }
              
            }
            else if (_action.Mode() == ButtonAction.Edit)
            {
                if (UpdateLAccount())
                {
                    // The saved values are copied into the existing tree node rather than the tree
                    // being reloaded; the node keeps its place (parent and children) in the tree.
                    LAccount.Parent = SelectedItem.Parent;
                    LAccount.Children = SelectedItem.Children;
                    GlobalClass.CopyPropertyValues(LAccount, SelectedItem);
                    ExecuteUndo(null);
                    ImsPosLibraryCore.Helper.StaticCollection.Refresh("account");
                }

            }
        }

        /// <summary>
        /// On No it returns false with no message, and SaveMethod then leaves the tree and entry
        /// panel unchanged. The result of UpdateLedgerAccount decides between the success and
        /// failure messages; an exception is reported and counts as a failure.
        /// </summary>
        protected virtual bool UpdateLAccount()
        {
            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data",
                MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return false;
            try
            {
                
                // The columns the tree click's load (ATree_PropertyChanged) doesn't read keep their stored values.
                var updateResult = new AccountSaveAndUpdate(LAccount).UpdateLedgerAccount("PTYPE", "LEADTIME", "SERIAL", "AREA_ID", "CATEGORY_ID");

                if (updateResult == true)
                {
                    MessageBox.Show("Ledger Account Updated successfully.", "Edit Party", MessageBoxButton.OK, MessageBoxImage.Information);
                    return true;
                }
                else
                {
                    MessageBox.Show("Ledger Account could not be saved. Please check entered data and Try again", "Invalid Data", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            catch (Exception ex)
            {
                ImsPosLibraryCore.Helper.IMSErrorHandler.OnErrorCaught(new ImsPosLibraryCore.Helper.ImsExceptionArgs("Update Account", ex.Message, ex, true));
                return false;
            }
        }

        /// <summary>
        /// Asks for confirmation and then inserts LAccount; on success the entry-panel object
        /// itself is added to TotalNodes. An exception is reported and returns false.
        /// </summary>
        internal virtual bool SaveLAccount()
        {
            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data",
                MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return false;
            try
            {   
                var result = new AccountSaveAndUpdate(LAccount).SaveLedgerAccount(LAccount);
                if (result)
                {
                    MessageBox.Show("Sucessfully saved Ledger Account!!.");
                    TotalNodes.Add(LAccount);
                }
                return result;
            }
            catch (Exception ex)
            {
                ImsPosLibraryCore.Helper.IMSErrorHandler.OnErrorCaught(new ImsPosLibraryCore.Helper.ImsExceptionArgs("SaveLAccount", ex.Message, ex, true));
                return false;
            }
        }

        /// <summary>
        /// Deletes the account held in LAccount, not the tree node. On success RemoveItemFromTree
        /// removes it from AccountLedgerList, and the panel is reset. On failure the response's
        /// result text goes to the error handler and the tree is left unchanged.
        /// </summary>
        public override void DeleteMethod(object obj)
        {

            if (MessageBox.Show("Are you sure you want to delete this Account !!", "Delete Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;
            var result = new AccountSaveAndUpdate(LAccount).DeleteAccount();
            if (result.status == "ok")
            {
                MessageBox.Show("Ledger Account Deleted Successfully.", "Delete Data", MessageBoxButton.OK, MessageBoxImage.Information);
                RemoveItemFromTree(AccountLedgerList, LAccount);
                ExecuteUndo(null);
                ImsPosLibraryCore.Helper.StaticCollection.Refresh("account");
                return;
              
            }
            else
            {
                ImsPosLibraryCore.Helper.IMSErrorHandler.OnErrorCaught(new ImsPosLibraryCore.Helper.ImsExceptionArgs("Delete Method", result.result.ToString()));
            }
        }


        public List<ContextMenuDynamic> rvContextMenuDynamics { get; private set; }

        private ObservableCollection<RateGroup_Master> _RateGroupList;
        public ObservableCollection<RateGroup_Master> RateGroupList
        {
            get { return _RateGroupList; }
            set
            {
                _RateGroupList = value;
                OnPropertyChanged("RateGroupList");
            }
        }

    }

    /// <summary>
    /// Used by a dialog: base(false) skips the tree, and only group rows are loaded. The assignment
    /// of NAccount rows to an Account collection requires NAccount to derive from Account.
    /// </summary>
    public class LedgerAccountForDialogViewModel : LedgerAccountViewModel
    {
        private ObservableCollection<ImsPosLibraryCore.Models.Account> _LedgerGroupList;
        public ObservableCollection<ImsPosLibraryCore.Models.Account> LedgerGroupList
        {
            get { return _LedgerGroupList; }
            set { _LedgerGroupList = value; OnPropertyChanged("LedgerGroupList"); }
        }
        public LedgerAccountForDialogViewModel() : base(false)
        {
            LoadLedgerGroupList();
        }

        private void LoadLedgerGroupList()
        {
            using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                // Keeps only rows of TYPE 'G' whose ACID does not begin with "PA".
                var list = cn.Query<NAccount>("SELECT * from RMD_ACLIST where TYPE = 'G' and LEFT(ACID,2)!= 'PA'").ToList();
                LedgerGroupList = new ObservableCollection<ImsPosLibraryCore.Models.Account>(list);
            }
        }
    }

}
