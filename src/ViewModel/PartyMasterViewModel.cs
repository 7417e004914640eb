/*
 * View model for the party master screen. The constructor loads lookup lists (rate groups, banks,
 * party categories, areas, and contract prices when enabled) that the entry form binds to.
 * LoadTree builds the party tree under a synthetic "PA" root. Selecting a node in the tree fills
 * LAccount, the account being edited, which SaveLAccount and UpdateLAccount later validate,
 * confirm and persist before refreshing StaticCollection. The add-category and add-area dialogs
 * get this same instance as their DataContext, so their input comes back through newInputCategory
 * and newInputArea. ExportFormat writes the bound grid to an Excel file with header lines taken
 * from HF.
 */
using ImsPosLibrary.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Windows;
using Syncfusion.UI.Xaml.Grid.Converter;
using Syncfusion.XlsIO;
using ImsPosLibraryCore.Models;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.DataAccessLayer;
using System.Windows.Controls;
using ImsPosLibrary;
using POS.UserInterfaces.Configuration;
using POS.Models;
using Dapper;
using Microsoft.Win32;

namespace POS.ViewModel
{
    public class PartyMasterViewModel : LedgerAccountViewModel
    {
        /// <summary>
        /// Shared helper built with GlobalClass.TConnectionString and used for rate groups, party
        /// code generation, tree loading and tree-click lookups. The add-category and add-area
        /// handlers declare their own local AccountSaveAndUpdate without a ConnString, which hides
        /// this field inside them.
        /// </summary>
        AccountSaveAndUpdate asu = new AccountSaveAndUpdate() { ConnString = GlobalClass.TConnectionString };
        /// <summary>
        /// Assigned from outside through its public setter; ExportFormat returns at once while it
        /// is null.
        /// </summary>
        public Syncfusion.UI.Xaml.Grid.SfDataGrid datagridData { get; set; }
        public RelayCommand GenerateCommand { get; set; }
        #region "Property"
        private Creditlist _CrList;
        private Creditlist _DrList;
        private ObservableCollection<Creditlist> _CreditTypeList;
        private ObservableCollection<Account> _AccountList;
        private ObservableCollection<Account.Bank> _BankList;
        private ObservableCollection<RateGroup_Master> _RateGroupList;
        private ObservableCollection<PartyCategory> _PartyCategoryList;
        private ObservableCollection<Area> _AreaList;
        private List<SplashNodeParty> _SNPartyList;
        private string _newInputCategory;
        private string _newInputArea;
        private Account _account;
        private ObservableCollection<ContractPriceMaster> _CPriceList;
        /// <summary>
        /// Source of the header lines that ExportFormat places above the exported grid; created in
        /// the constructor before any export can run.
        /// </summary>
        HeaderFooterList HF;
        /// <summary>
        /// Each read of this property returns a new command that runs LoadForm.
        /// </summary>
        public RelayCommand RunCommand
        {
            get
            {
                return new RelayCommand(LoadForm);
            }
        }

        /// <summary>
        /// UndoMethod replaces this and DrList with fresh entries described as "ExceedCreditLimit"
        /// and "ExceedDueLimit".
        /// </summary>
        public Creditlist CrList
        {
            get { return _CrList; }
            set { _CrList = value; OnPropertyChanged("CrList"); }
        }

        public Creditlist DrList
        {
            get { return _DrList; }
            set { _DrList = value; OnPropertyChanged("DrList"); }
        }

        public ObservableCollection<Creditlist> CreditTypeList
        {
            get { return _CreditTypeList; }
            set { _CreditTypeList = value; OnPropertyChanged("CreditTypeList"); }
        }


        public ObservableCollection<Account> AccountList
        {
            get { return _AccountList; }
            set { _AccountList = value; OnPropertyChanged("AccountList"); }
        }


        public ObservableCollection<Account.Bank> BankList
        {
            get { return _BankList; }
            set { _BankList = value; OnPropertyChanged("BankList"); }
        }

        public ObservableCollection<RateGroup_Master> RateGroupList
        {
            get { return _RateGroupList; }
            set { _RateGroupList = value; OnPropertyChanged("RateGroupList"); }
        }


        public ObservableCollection<PartyCategory> PartyCategoryList
        {
            get { return _PartyCategoryList; }
            set
            {
                _PartyCategoryList = value;
                OnPropertyChanged("PartyCategoryList");
            }
        }

        public ObservableCollection<Area> AreaCategoryList
        {
            get { return _AreaList; }
            set
            {
                _AreaList = value;
                OnPropertyChanged("AreaCategoryList");
            }
        }

        public RelayCommand AddCategoryCommand
        {
            get
            {
                return new RelayCommand(ExecuteAddCategoryCommand);
            }
        }
        public RelayCommand AddAreaCommand
        {
            get
            {
                return new RelayCommand(ExecuteAddAreaCommand);
            }
        }

        /// <summary>
        /// Filled by the category dialog, which binds to this view model; ExecuteAddCategoryCommand
        /// reads it only after that dialog closes with a true DialogResult.
        /// </summary>
        public string newInputCategory
        {
            get { return _newInputCategory; }
            set
            {
                _newInputCategory = value;
                OnPropertyChanged("newCategoryUnit");
            }
        }
        /// <summary>
        /// Filled by the area dialog in the same way and read by ExecuteAddAreaCommand after the
        /// dialog closes.
        /// </summary>
        public string newInputArea
        {
            get { return _newInputArea; }
            set
            {
                _newInputArea = value;
                OnPropertyChanged("_newInputArea");
            }
        }
        public Account account
        {
            get
            {
                return _account;
            }
            set
            {
                _account = value;
                OnPropertyChanged("account");
            }
        }
        /// <summary>
        /// Holds the distinct price name and CMID pairs; it stays null unless
        /// GlobalSetting.EnableContractPrice is 1 when the constructor runs.
        /// </summary>
        public ObservableCollection<ContractPriceMaster> CPriceList
        {
            get { return _CPriceList; }
            set
            {
                _CPriceList = value;
                OnPropertyChanged("CPriceList");
            }
        }
        /// <summary>
        /// Filled by GetStrPartyList, and only when CompanyWiseSetting.EnableSTRAdvertMode is on.
        /// </summary>
        public List<SplashNodeParty> SNPartyList
        {
            get { return _SNPartyList; }
            set
            {
                _SNPartyList = value;
                OnPropertyChanged("SNPartyList");
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the PartyMasterViewModel class.
        /// </summary>
        public PartyMasterViewModel(bool loadTree=true):base(loadTree)
        {
              
            HF = new HeaderFooterList();
            // Sets LedgerType for the shared ledger screen logic in the base class.
            LedgerType = "party";
            GenerateCommand = new RelayCommand(ExecuteGenerate);
            ExportCommand = new RelayCommand(ExportFormat);
            // The rate groups come through asu and therefore through
            // GlobalClass.TConnectionString, while the categories and areas below use
            // ConnectionDbInfo.ConnectionString.
            RateGroupList = asu.getRateGroupList();
            GetBankList();
            PartyCategoryList = getPartyCategoryList();
            AreaCategoryList = getAreaCategoryList();
            // Contract prices are loaded only when the setting is exactly 1; any other value
            // leaves CPriceList null.
            if (GlobalSetting.EnableContractPrice == 1)
            {
                CPriceList = getCPriceList();
            }
        }

        /// <summary>
        /// Opens the category dialog modally with this instance as its DataContext. When the dialog
        /// closes with OK and the text is not empty, the name is checked for duplicates and saved,
        /// which returns the new ID. The category is then added to PartyCategoryList and selected
        /// on LAccount. A duplicate name shows a message, and any exception is shown as a message
        /// box.
        /// </summary>
        private void ExecuteAddCategoryCommand(object obj)
        {
            try
            {
                wPartyCategory win = new wPartyCategory();
                win.DataContext = this;
                win.ShowDialog();
                // Cancel, a closed window or empty text all end the method without saving;
                // newInputCategory keeps its value for the next time the dialog opens.
                if (win.DialogResult == true && !string.IsNullOrEmpty(newInputCategory))
                {
                    AccountSaveAndUpdate asu = new AccountSaveAndUpdate();
                    if (!asu.checkDuplicateCategory(newInputCategory))
                    {
                        PartyCategory pc = new PartyCategory();
                        pc.CATEGORY_ID = asu.SaveNewCategory(newInputCategory);
                        pc.CATEGORY_NAME = newInputCategory;
                        PartyCategoryList.Add(pc);
                        // Setting the ID on the account being edited selects the new category, and
                        // the category is already in the bound list at that point.
                        LAccount.CATEGORY_ID = pc.CATEGORY_ID;
                    }
                    else
                    {
                        MessageBox.Show("Duplicate Category Detected...");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same flow as ExecuteAddCategoryCommand, but for areas: duplicate check, save to get
        /// AREA_ID, add to AreaCategoryList, then select it on LAccount.
        /// </summary>
        private void ExecuteAddAreaCommand(object obj)
        {
            try
            {
                wArea win = new wArea();
                win.DataContext = this;
                win.ShowDialog();
                if (win.DialogResult == true && !string.IsNullOrEmpty(newInputArea))
                {
                    AccountSaveAndUpdate asu = new AccountSaveAndUpdate();
                    if (!asu.checkDuplicateArea(newInputArea))
                    {
                        Area pc = new Area();
                        pc.AREA_ID = asu.SaveNewArea(newInputArea);
                        pc.AREA_NAME = newInputArea;
                        AreaCategoryList.Add(pc);
                        LAccount.AREA_ID = pc.AREA_ID;
                    }
                    else
                    {
                        MessageBox.Show("Duplicate Area Detected...");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Loads every row of TblBankList through GlobalClass.DataConnectionString and replaces
        /// BankList with a new collection.
        /// </summary>
        void GetBankList()
        {
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                var qry = "SELECT * From TblBankList";
                var cmd = con.Query<Account.Bank>(qry);
                BankList = new ObservableCollection<Account.Bank>(cmd);
            }
        }
        /// <summary>
        /// Exports the grid's current view into a workbook, starting at startRowIndex so the header
        /// lines fit above it. It then sets the row heights, writes the left, central and right
        /// header lines, asks for an .xlsx path, saves, and offers to open the file.
        /// </summary>
        void ExportFormat(object obj)
        {
            if (datagridData == null)
            {
                return;
            }

            // The data starts three rows below the central lines plus the taller of the left and
            // right parts. For example, with 2 central, 1 left and 3 right lines, it starts at
            // row 2 + 3 + 3 = 8.
            int startRowIndex = HF.HeaderCentralPart.Count +
                                         Math.Max(HF.HeaderLeftPart.Count, HF.HeaderRightPart.Count) + 3;
            ExcelExportingOptions o = new ExcelExportingOptions();
            // Text mode exports each cell's displayed text rather than its underlying value.
            o.ExportMode = ExportMode.Text;
            o.StartRowIndex = startRowIndex;
            o.ExportStackedHeaders = true;
            o.CellsExportingEventHandler = new GridCellExcelExportingEventHandler(CellExportingHandler);
            var excelEngine = datagridData.ExportToExcel(datagridData.View, o);
            var wkb = excelEngine.Excel.Workbooks[0];
            // Range[row, col, lastRow, lastCol] counts from one, so this covers sheet rows
            // startRowIndex through the row count and columns 1 through the grid's column count,
            // giving each a height of 15.
            wkb.Worksheets[0].Range[startRowIndex, 1, wkb.Worksheets[0].Rows.Count(), datagridData.Columns.Count].RowHeight = 15;
            // Range.Rows is indexed from zero, so index startRowIndex - 1 is sheet row
            // startRowIndex, the first exported row, which is made bold.
            wkb.Worksheets[0].Range.Rows[startRowIndex - 1].CellStyle.Font.Bold = true;

            //write header
            int i = HF.HeaderCentralPart.Count;
            foreach (HeaderFooterTextSetting hs in HF.HeaderLeftPart)
            {
                wkb.Worksheets[0].Range.Rows[i].Columns[0].Text = hs.Text;
                wkb.Worksheets[0].Range.Rows[i].Columns[0].WrapText = false;
                wkb.Worksheets[0].Range.Rows[i].Columns[0].CellStyle.Font.Bold = true;
                wkb.Worksheets[0].Range.Rows[i].Columns[0].ColumnWidth = 30;
                i++;
            }
            i = 0;
            foreach (HeaderFooterTextSetting hs in HF.HeaderCentralPart)
            {
                // Row i + 1 in this one-based form is the same sheet row as Rows[i], so each
                // central line is merged across all grid columns and centred.
                wkb.Worksheets[0].Range[i + 1, 1, i + 1, datagridData.Columns.Count].Merge();
                wkb.Worksheets[0].Range.Rows[i].Columns[0].Text = hs.Text;
                wkb.Worksheets[0].Range.Rows[i].Columns[0].WrapText = false;
                wkb.Worksheets[0].Range.Rows[i].Columns[0].CellStyle.Font.Bold = true;
                wkb.Worksheets[0].Range.Rows[i].Columns[0].HorizontalAlignment = ExcelHAlign.HAlignCenter;
                i++;
            }
            i = HF.HeaderCentralPart.Count;
            foreach (HeaderFooterTextSetting hs in HF.HeaderRightPart)
            {
                // LastColumn is a one-based column number, so subtracting one gives the zero-based
                // Columns index of that row's rightmost column for the right-hand text.
                int col = wkb.Worksheets[0].Range.Rows[i].LastColumn - 1;
                wkb.Worksheets[0].Range.Rows[i].Columns[col].Text = hs.Text;
                wkb.Worksheets[0].Range.Rows[i].Columns[col].WrapText = false;
                wkb.Worksheets[0].Range.Rows[i].Columns[col].CellStyle.Font.Bold = true;
                wkb.Worksheets[0].Range.Rows[i].Columns[col].ColumnWidth = 30;
                i++;
            }


            SaveFileDialog sfd = new SaveFileDialog()
            {
                Filter = "(*.xlsx)|*.xlsx"
            };
            // If the user cancels, the workbook built above is dropped without being saved.
            if (sfd.ShowDialog() == true)
            {
                using (Stream stream = sfd.OpenFile())
                {
                    wkb.SaveAs(stream);
                }
                //Message box confirmation to view the created file.
                if (MessageBox.Show("Do you want to view the workbook?", "Workbook has been created", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                {
                    // Process.Start is given the saved file's path so the file opens in its
                    // associated program.
                    Process.Start(sfd.FileName);
                }

            }
        }

        /// <summary>
        /// Sets the Excel number format of record cells holding strings to "Text"; header cells,
        /// non-string values and null values are left as exported.
        /// </summary>
        private void CellExportingHandler(object sender, GridCellExcelExportingEventArgs e)
        {
            if (e.CellType == ExportCellType.RecordCell)
            {
                if (e.CellValue?.GetType() == typeof(string))
                {
                    e.Range.CellStyle.NumberFormat = "Text";
                }
            }
        }

        /// <summary>
        /// Loads the form.
        /// </summary>
        /// <param name="obj">The obj.</param>
        private void LoadForm(object obj)
        {
            try
            {
                // Loads only accounts with PTYPE 'V'. The left joins keep accounts that have no
                // payment info or bank, with those columns null, and an account with several
                // Party_Payment_Info rows appears once per row. A null HASSUBLEDGER comes back as
                // 0.
                using (SqlConnection con = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    var qry = "" +
                              "SELECT " +
                              "r.ISACTIVE, " +
                              "r.ACID, " +
                              "r.ACNAME, " +
                              "r.ACCODE, " +
                              "[ADDRESS], " +
                              "r.CRLIMIT, " +
                              "r.CRPERIOD, " +
                              "r.EMAIL, " +
                              "r.FAX, " +
                              "ISNULL(r.HASSUBLEDGER,0) " +
                              "HASSUBLEDGER, " +
                              "r.LEVELS, " +
                              "r.MCAT, " +
                              "r.PARENT, " +
                              "[TYPE], " +
                              "r.PHONE, " +
                              "r.SALEREF, " +
                              "r.VATNO, " +
                              "r.PTYPE, " +
                              "r.COMMON, " +
                              "r.DDA_NO, " +
                              "r.NCDA_NO, " +
                              "r.LEADTIME, " +
                              "r.DIV, " +
                              "p.ACCOUNTNUMBER," +
                              "p.BRANCH," +
                              "P.BANKID," +
                              "t.BANK " +
                              "FROM RMD_ACLIST r " +
                              "LEFT JOIN Party_Payment_Info p ON r.ACID = P.ACID " +
                              "LEFT JOIN TblBankList t ON p.BankId = t.BankId " +
                              "where r.PTYPE ='V'";
                    AccountList = new ObservableCollection<Account>(con.Query<Account>(qry));
                }
            }
            catch (Exception ex)
            {
                // GetBaseException shows the innermost error's message, such as the SQL error,
                // instead of a wrapper's.
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK,MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// A null or empty VAT number returns false without querying. Otherwise the method counts
        /// RMD_ACLIST rows with the same VATNO, passed as a Dapper parameter, and returns true when
        /// any exist.
        /// </summary>
        private bool CheckVatNoExists(string VATNO)
        {
            if (string.IsNullOrEmpty(VATNO))
            {
                return false;
            }
            using (var con = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                var qry = "SELECT count(*)  from RMD_ACLIST WHERE VATNO = @VATNO";

                return con.ExecuteScalar<int>(qry, new { VATNO }) > 0;
            }
        }

        /// <summary>
        /// Asks asu for the next party code. On status "ok" the code goes into LAccount.ACCODE; any
        /// other status shows the returned result as an error.
        /// </summary>
        private void ExecuteGenerate(object obj)
        {
            FunctionResponse ps = asu.GeneratePartyCode();
            if (ps.status == "ok")
            {
                LAccount.ACCODE = ps.result.ToString();
                return;
            }
            MessageBox.Show(ps.result.ToString(), "Party Account [Generate Party Code]", MessageBoxButton.OK, MessageBoxImage.Hand);



        }

        /// <summary>
        /// Enables the entry panel for editing and disables the new-group action. ACTYPE is locked
        /// when the type is "PA", where an empty ACTYPE on the selected item falls back to
        /// GetRootActype.
        /// </summary>
        public override void EditMethod(object obj)
        {
            EntryPanelEnabled = true;
            NewGroupEnabled = false;
            DisabledACTYPE = false;
          
            if ((string.IsNullOrEmpty(SelectedItem.ACTYPE) ? GetRootActype(SelectedItem) : SelectedItem.ACTYPE) == "PA")
            {
                DisabledACTYPE = true;
            }

        }

        /// <summary>
        /// Rebuilds the tree from scratch: it clears the node collections, loads the party accounts
        /// into TreeSource, and has LoadChild attach children to a synthetic group account with
        /// ACID "PA" and the name "Party". That root is the only top-level item. On an exception
        /// the message is shown and AccountLedgerList may stay empty.
        /// </summary>
        protected override void LoadTree()
        {
            try
            {
                AccountLedgerList = new ObservableCollection<ITreeNode>();
                _TotalNodes.Clear();
                LedgerTypelist.Clear();
                TreeSource = new ObservableCollection<Account>(asu.LoadPartyTree());
                Account master = new Account() { ACID = "PA", IsBasicAc = 1, ACNAME = "Party", TYPE = "G" };
                LoadChild(master, master);
                AccountLedgerList.Add(master);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Reacts only to IsSelected changes. LEVELS below 1 disables the new buttons and shows a
        /// note. A node with LEVELS of 1 or less whose PARENT is not "PA" gets a local group copy
        /// in LAccount with no database read. Every other node is fetched through asu. For example,
        /// LEVELS 1 under "PA" is fetched and its parent is shown as "ROOT".
        /// </summary>
        protected override void ATree_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "IsSelected")
                {
                    try
                    {
                        // Reset to a single space on each selection, so a note from an earlier
                        // selection does not remain.
                        informationText = " ";
                        SelectedItem = (Account)sender;
                        if (SelectedItem.LEVELS < 1)
                        {
                            NewEnabled = false;
                            NewItemEnabled = false;
                            informationText = "Note:Please select the child to create new account.";
                        }
                        else
                        {
                            NewEnabled = true;
                            NewItemEnabled = true;
                        }
                        //if root node
                        if (SelectedItem.LEVELS <= 1 && SelectedItem.PARENT != "PA")
                        {
                            LAccount = new Account()
                            {
                                ACID = SelectedItem.ACID,
                                ACNAME = SelectedItem.ACNAME,
                                TYPE = "G",
                                LEVELS = 1,
                                AccountType = SelectedItem.AccountType,
                                ACCOUNTNUMBER = SelectedItem.ACCOUNTNUMBER,
                                BANKID = SelectedItem.BANKID,
                                BRANCH = SelectedItem.BRANCH
                            };
                            ((Account)LAccount).PropertyChanged += LAccount_PropertyChanged;
                            // Returning here skips both the database fetch and SetAction(View) for
                            // these group nodes.
                            return;
                        }

                        FunctionResponse fr = asu.ATreePropertyChange(sender);
                        if (fr.status == "ok")
                        {
                            LAccount = fr.result as Account;
                            // The parent is looked up by ParentID, then replaced with a
                            // placeholder named "ROOT" when the node sits directly under "PA".
                            LAccount.Parent = asu.getPartyParent(LAccount.ParentID);
                            SetAction(ButtonAction.View);
                            if (SelectedItem.PARENT == "PA")
                            {
                                Account a = new Account();
                                a.ACNAME = "ROOT";
                                LAccount.Parent = a;
                            }
                        }
                        else
                        {
                            MessageBox.Show(fr.result.ToString(), "Party Account [Tree Click]", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // The inner catch handles errors while handling a selection; this outer one
                // reports anything else through IMSErrorHandler.
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("ATree_PropertyChange", ex.Message, ex, true));
            }
        }
        /// <summary>
        /// Checks run in this order: the VAT number must be exactly 9 characters when given, a
        /// party account (TYPE "A") needs PType "C" or "V", the user must confirm, and the VAT
        /// number must not already exist. Only the length is checked, so "12345678" fails, while an
        /// empty VAT passes both VAT checks. The uniqueness query runs only after the user
        /// confirms.
        /// </summary>
        internal override bool SaveLAccount()
        {
            // Validations
            if (!string.IsNullOrEmpty(LAccount.VATNO) && LAccount.VATNO.Length != 9)
            {
                MessageBox.Show("VAT No. must be 9 digits long. Please enter valid VAT No. and try again", "Party Master [Save]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            // Group accounts, where TYPE is not "A", skip the party type check.
            if (LAccount.TYPE == "A" && !(new string[] { "C", "V" }).Any(x => x == LAccount.PType))
            {
                MessageBox.Show("Party type is not set. Please set the party type and try again.", "Party Master [Save]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return false;
            }
            if (CheckVatNoExists(LAccount.VATNO))
            {
                MessageBox.Show("VAT NO is already set. Please set NEW VAT NO and try again.", "Party Master [Save]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            try
            {
                // On success the lookup caches are refreshed and LAccount is added to TotalNodes.
                // A false result returns false with no message.
                var save = new AccountSaveAndUpdate(LAccount).SavePartyAccount(LAccount);
                if (save)
                {
                    StaticCollection.Refresh("account");
                    MessageBox.Show("Party Account saved sucessfully.", "Party Master", MessageBoxButton.OK, MessageBoxImage.Information);
                    TotalNodes.Add(LAccount);
                    StaticCollection.RefreshAccountList();
                    return true;
                }
                return false;

            }
            catch (Exception ex)
            {
 
                MessageBox.Show(ex.GetBaseException().Message, "Save Party Master", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
        }
        /// <summary>
        /// Same validation and confirmation as SaveLAccount, but with no VAT uniqueness lookup, so
        /// an update that keeps the account's own stored VAT number is not rejected by it.
        /// </summary>
        protected override bool UpdateLAccount()
        {
            if (!string.IsNullOrEmpty(LAccount.VATNO) && LAccount.VATNO.Length != 9)
            {
                MessageBox.Show("VAT No. must be 9 digits long. Please enter valid VAT No. and try again", "Party Master [Save]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            if (LAccount.TYPE == "A" && !(new string[] { "C", "V" }).Any(x => x == LAccount.PType))
            {
                MessageBox.Show("Party type is not set. Please set the party type and try again.", "Party Master [Save]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return false;
            }

            try
            {
                var update = new AccountSaveAndUpdate(LAccount).UpdateLedgerAccount();
                if (update)
                {
                    StaticCollection.Refresh("account");
                    MessageBox.Show("Account Updated successfully.", "Edit Party", MessageBoxButton.OK, MessageBoxImage.Information);
                    StaticCollection.RefreshAccountList();
                    return true;
                }
                MessageBox.Show("Account could not be saved. Please check entered data and Try again", "Invalid Data", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;

            }
            catch (Exception ex)
            {
                // Update errors go to IMSErrorHandler rather than to a message box as in
                // SaveLAccount.
                IMSErrorHandler.OnErrorCaught(
                                            new ImsExceptionArgs("Update Account", ex.Message, ex, true));
                return false;
            }
        }

        /// <summary>
        /// Resets the form for new entry: fresh credit and due limit entries, no tree selection, an
        /// STR party list when that mode is on, and a blank party account of TYPE "A". It returns
        /// false in every case.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            CrList = new Creditlist() { DESCRIPTION = "ExceedCreditLimit" };
            DrList = new Creditlist() { DESCRIPTION = "ExceedDueLimit" };
            if (SelectedItem != null)
            {
                // IsSelected is cleared before the reference is dropped so that the tree node
                // itself is deselected.
                SelectedItem.IsSelected = false;
                SelectedItem = null;
            }
            if (ImsPosLibraryCore.Helper.CompanyWiseSetting.EnableSTRAdvertMode)
            {
                SNPartyList = GetStrPartyList();
            }
            LAccount = new Account() { TYPE = "A" };
            return false;
        }
        /// <summary>
        /// The empty collection created first is replaced at once by the query result.
        /// </summary>
        public ObservableCollection<Area> getAreaCategoryList()
        {
            using (SqlConnection con = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                var qry = @"SELECT AREA_ID, AREA_NAME from TBLAREA";
                var cmd = new ObservableCollection<Area>();
                cmd = con.Query<Area>(qry).ToObservableCollection();
                return (cmd);
            }
        }
        public ObservableCollection<PartyCategory> getPartyCategoryList()
        {
            using (SqlConnection con = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                var qry = @"SELECT CATEGORY_ID, CATEGORY_NAME FROM TBLPARTYCATEGORY";
                var cmd = new ObservableCollection<PartyCategory>();
                cmd = con.Query<PartyCategory>(qry).ToObservableCollection();
                return (cmd);
            }
        }
        /// <summary>
        /// Returns null when STR advert mode is off. Otherwise it returns SplashNodeParty rows
        /// whose PartyCode matches no ACCODE of a party account (ACID starting with 'PA' and TYPE
        /// 'A'), ordered by PartyName. It also stores the result in SNPartyList itself.
        /// </summary>
        List<SplashNodeParty> GetStrPartyList()
        {
            if (!CompanyWiseSetting.EnableSTRAdvertMode)
            {
                return null;
            }
            using (SqlConnection con = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                var qry = @"SELECT S.* FROM SplashNodeParty S
LEFT JOIN
(
	SELECT ACCODE FROM RMD_ACLIST WHERE ACID LIKE 'PA%' AND TYPE = 'A'
) A ON S.PartyCode = A.ACCODE
WHERE ACCODE IS NULL ORDER BY PartyName";
                SNPartyList = con.Query<SplashNodeParty>(qry).ToList();
                return SNPartyList;
            }
        }
        /// <summary>
        /// Stores the distinct PRICENAME and CMID pairs in CPriceList and also returns them, so the
        /// constructor's assignment sets the same list a second time.
        /// </summary>
        public ObservableCollection<ContractPriceMaster> getCPriceList()
        {
            using (SqlConnection con = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                var qry = @"SELECT DISTINCT PRICENAME,CMID FROM contractPriceMaster";
                CPriceList = con.Query<ContractPriceMaster>(qry).ToObservableCollection();
                return CPriceList;
            }
        }
    }


}
