/*
 * Runs the sales terminal setup screen: a tree of divisions with their terminals, a form bound to
 * salesTerminal, a checklist of product groups and an account list. Selecting a terminal node
 * fetches its full record and ticks the groups it is mapped to. Selecting a division starts a
 * blank record under that division. Save turns the ticked groups into counter-product rows,
 * validates, asks for confirmation and sends an add or edit request. On success, save and delete
 * refresh the shared terminal list and call the base undo command, and UndoMethod resets the form
 * and rebuilds the tree.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Newtonsoft.Json.Linq;
using POS.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace POS.ViewModel
{
    class SalesTerminalViewModel : BaseViewModelWithTree
    {

        /// <summary>
        /// Data access object for the terminal query, save and delete calls, given the connection
        /// string from GlobalClass when the view model is built.
        /// </summary>
        private SalesTerminalDataAccess stda;
        private SalesTerminal _salesTerminal;
        private ObservableCollection<Account> _AccountList;
        private ObservableCollection<TMenuitem> _MGroupList;
        /// <summary>
        /// Controls passed in by the view; the ID box gets focus when the view model is built.
        /// </summary>
        private TextBox txtTerminalId;
        private ComboBox cmbwarehouse;
        /// <summary>
        /// Backs IsInitialEnable: NewMethod and UndoMethod turn it on, EditMethod turns it off.
        /// </summary>
        private Boolean _IsInitialEnable;
        private Product _SelectedProduct;

        private ObservableCollection<ITreeNode> _salesTerminalList;
        /// <summary>
        /// Tree node last selected; it holds only ID, name and division, while salesTerminal holds
        /// the full record loaded for it.
        /// </summary>
        private SalesTerminal _SelectedSTerminal;


        public bool IsInitialEnable
        {
            get { return _IsInitialEnable; }
            set { _IsInitialEnable = value; OnPropertyChanged("IsInitialEnable"); }
        }

        public SalesTerminal SelectedSTerminal
        {
            get { return _SelectedSTerminal; }
            set { _SelectedSTerminal = value; OnPropertyChanged("SelectedSTerminal"); }
        }

        public ObservableCollection<ITreeNode> SalesTerminalList
        {
            get { return _salesTerminalList; }
            set { _salesTerminalList = value; OnPropertyChanged("SalesTerminalList"); }
        }

        /// <summary>
        /// Record bound to the form. Only the instances made by the constructors and UndoMethod get
        /// salesTerminal_PropertyChanged attached.
        /// </summary>
        public SalesTerminal salesTerminal
        {
            get { return _salesTerminal; }
            set { _salesTerminal = value; OnPropertyChanged("salesTerminal"); }
        }

        public ObservableCollection<Account> AccountList
        {
            get { return _AccountList; }
            set { _AccountList = value; OnPropertyChanged("AccountList"); }
        }

        /// <summary>
        /// Product groups shown as a checklist; ISBARITEM is the tick, 1 when the group is mapped
        /// to the current terminal and 0 otherwise.
        /// </summary>
        public ObservableCollection<TMenuitem> MGroupList
        {
            get { return _MGroupList; }
            set { _MGroupList = value; OnPropertyChanged("MGroupList"); }
        }

        public Product SelectedProduct
        {
            get { return _SelectedProduct; }
            set { _SelectedProduct = value; OnPropertyChanged("SelectedProduct"); }
        }


        public RelayCommand SearchData { get; set; }

        /// <summary>
        /// LoadAllList fills the group and account lists the form binds to, then loadTree builds
        /// the division tree.
        /// </summary>
        public SalesTerminalViewModel(ref TextBox _txtTerminalId, ref ComboBox _cmbwarehouse)
        {
            stda = new SalesTerminalDataAccess() { ConnString = GlobalClass.TConnectionString };
            txtTerminalId = _txtTerminalId;
            cmbwarehouse = _cmbwarehouse;
            txtTerminalId.Focus();
            salesTerminal = new SalesTerminal();
            SelectedProduct = new Product();
            salesTerminal.PropertyChanged += salesTerminal_PropertyChanged;
            LoadAllList();
            SalesTerminalList = new ObservableCollection<ITreeNode>();
            loadTree();
        }

        /// <summary>
        /// Same setup without view controls, so txtTerminalId and cmbwarehouse stay null.
        /// </summary>
        public SalesTerminalViewModel()
        {
            stda = new SalesTerminalDataAccess() { ConnString = GlobalClass.TConnectionString };
            salesTerminal = new SalesTerminal();
            SelectedProduct = new Product();
            salesTerminal.PropertyChanged += salesTerminal_PropertyChanged;
            LoadAllList();
            SalesTerminalList = new ObservableCollection<ITreeNode>();
            loadTree();
        }

        /// <summary>
        /// Builds one root node named Divisions. Under it, each division is listed in name order,
        /// and under each division are the terminals whose ParentID equals that division's INITIAL,
        /// also in name order. Nodes are new objects carrying only INITIAL, NAME and Division, so
        /// changes to them do not reach TerminalList or DivisionList.
        /// </summary>
        private void loadTree()
        {
            SalesTerminalList = new ObservableCollection<ITreeNode>();
            TreeSource = TerminalList.OrderBy(x => x.NAME).Select(x => new SalesTerminal() { INITIAL = x.INITIAL, NAME = x.NAME, Division = x.Division });
            Root = new Division() { INITIAL = "", NAME = "Divisions", IsExpanded = true };
            foreach (Division d in DivisionList.OrderBy(x => x.NAME).Select(x => new Division() { INITIAL = x.INITIAL, NAME = x.NAME }))
            {
                foreach (SalesTerminal i in TreeSource.Where(x => x.ParentID == d.INITIAL))
                {
                    // Each terminal gets one more copy that carries the selection handler;
                    // TotalNodes collects these copies.
                    SalesTerminal stm = new SalesTerminal { INITIAL = i.INITIAL, NAME = i.NAME, Division = i.Division };
                    stm.PropertyChanged += STerminal_PropertyChanged;
                    TotalNodes.Add(stm);
                    d.Children.Add(stm);
                }
                d.IsExpanded = true;
                d.PropertyChanged += D_PropertyChanged;
                Root.Children.Add(d);
            }
            SalesTerminalList.Add(Root);
        }

        /// <summary>
        /// Selecting a division clears the form to a blank terminal with that division's INITIAL,
        /// which NewMethod then keeps for the new record. The root has no handler, so selecting it
        /// leaves the form as it is.
        /// </summary>
        private void D_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected" && (sender as Division).IsSelected)
            {
                salesTerminal = new SalesTerminal() { Division = (sender as Division).INITIAL };
            }
        }

        /// <summary>
        /// Selecting a terminal queries its full record by INITIAL, using an empty string when
        /// INITIAL is null. On an ok status the result becomes the form record. A non-ok status or
        /// an exception shows an error box and keeps the previous record.
        /// </summary>
        private void STerminal_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected" && (sender as ITreeNode).IsSelected)
            {
                try
                {
                    SelectedSTerminal = (SalesTerminal)sender;
                    JObject request = new JObject();
                    request.Add("mode", "query");
                    request.Add("data", new JObject(new JProperty("INITIAL", SelectedSTerminal.INITIAL ?? string.Empty)));

                    FunctionResponse<SalesTerminal> resp = stda.getSalesTerminal(request);
                    if (resp.status == "ok")
                    {
                        salesTerminal = resp.result;
                        // Each group is checked or cleared here, so no flag is left from a
                        // terminal loaded earlier.
                        foreach (TMenuitem mGroup in MGroupList)
                        {
                            // A group is ticked when its MCODE matches PRODUCT on any
                            // counter-product row; with rows for products X and Y, groups X and Y
                            // get 1 and every other group gets 0.
                            if (salesTerminal.CounterProductList.Any(x => x.PRODUCT == mGroup.MCODE))
                            {
                                mGroup.ISBARITEM = 1;
                            }
                            else
                            {
                                mGroup.ISBARITEM = 0;
                            }
                        }
                        SetAction(ButtonAction.Loaded);
                    }
                    else
                    {
                        MessageBox.Show(resp.Message, "Sales Terminal Setup [Load]", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.GetBaseException().Message, "Sales Terminal Setup [Load]", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// While the base action is Init, a change to INITIAL runs the base undo command and resets
        /// the form; other properties and other modes are ignored.
        /// </summary>
        private void salesTerminal_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_action.Mode() == ButtonAction.Init)
            {
                if (e.PropertyName == "INITIAL")
                {
                    ExecuteUndo(null);
                }
            }
        }

        /// <summary>
        /// Resets to a blank, hooked record, enables the ID field and rebuilds the tree from the
        /// current lists; always returns false.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            IsInitialEnable = true;
            salesTerminal = new SalesTerminal();
            salesTerminal.PropertyChanged += salesTerminal_PropertyChanged;
            loadTree();
            return false;
        }

        /// <summary>
        /// Starts a record that has a division but no ID or name.
        /// </summary>
        public override void NewMethod(object param)
        {
            string divId = string.Empty;
            if (salesTerminal != null)
            {
                divId = salesTerminal.Division;
            }
            // The division is kept from the selected node or terminal, else it is the division
            // logged into, so a new terminal is placed under a division of the tree.
            salesTerminal = new SalesTerminal() { Division = string.IsNullOrEmpty(divId) ? GlobalClass.DIVISION : divId };
            // A new terminal starts with no group mapped.
            foreach (TMenuitem mGroup in MGroupList)
            {
                mGroup.ISBARITEM = 0;
            }
            IsInitialEnable = true;
        }

        /// <summary>
        /// Editing keeps the loaded ID fixed by disabling its field while the entry panel is
        /// enabled.
        /// </summary>
        public override void EditMethod(object param)
        {
            IsInitialEnable = false;
            EntryPanelEnabled = true;
        }

        /// <summary>
        /// Ticked groups become counter-product rows first, because validation checks their count;
        /// validation, a yes/no prompt and then an add request (action New) or an edit request (any
        /// other action) follow.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            // With INITIAL T1 and groups A and C ticked, the list becomes (T1, A) and (T1, C); an
            // empty INITIAL still produces rows here, but ValidateTerminal rejects it next.
            salesTerminal.CounterProductList = MGroupList.Where(x => x.ISBARITEM == 1).Select(x => new TCounterProduct() { COUNTER = salesTerminal.INITIAL, PRODUCT = x.MCODE }).ToList();
            string validate = ValidateTerminal();
            if (!string.IsNullOrEmpty(validate))
            {
                MessageBox.Show(validate, "Sales Terminal Setup [Save]", MessageBoxButton.OK, MessageBoxImage.Warning);
                return; 
            }
            if (MessageBox.Show("You are about to " + (_action == ButtonAction.New ? "save new" : "update selected") +
                    " Sales Terminal. Do you want to proceed?", "Sales Terminal Setup [Save]", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            try
            {
                RequstData<SalesTerminal> requst = new RequstData<SalesTerminal>
                {
                    mode = _action == ButtonAction.New ? "add" : "edit",
                    requestUser = GlobalClass.CurUser.UNAME,
                    requestSession = Session.SessionId,
                    data = salesTerminal
                };

                FunctionResponse<string> resp = stda.saveSalesTerminal(requst);
                if (resp.status == "ok")
                {
                    MessageBox.Show("Sales Terminal saved successfully.", "Sales Terminal Setup [Save]", MessageBoxButton.OK, MessageBoxImage.Information);

                    // The shared terminal list is refreshed before the undo reset rebuilds the
                    // tree.
                    StaticCollection.RefreshTerminalList();

                    ExecuteUndo(null);
                }
                else
                {
                    // The error text puts the response result first and its message after it in
                    // brackets.
                    MessageBox.Show(resp.result + string.Format(" [{0}]", resp.Message), "Sales Terminal Setup [Save]", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Sales Terminal Setup [Save]", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Returns the first rule that fails, or an empty string when all pass, so one save reports
        /// only one problem. Group mapping is required only when GblTerminalWiseItemMapping is 1,
        /// and the five account fields are required only when GblTerminalWiseSalesAc is 1, checked
        /// in the order shown.
        /// </summary>
        private string ValidateTerminal()
        {
            if (string.IsNullOrEmpty(salesTerminal.INITIAL))
            {
                return "Terminal Id must be given!";
            }
            else if (string.IsNullOrEmpty(salesTerminal.NAME))
            {
                return "Terminal name must be given!";
            }
            else if (GlobalSetting.GblTerminalWiseItemMapping == 1 && salesTerminal.CounterProductList.Count == 0)
            {
                return "Please,Specify the Mapping Product!";
            }
            else if (GlobalSetting.GblTerminalWiseSalesAc == 1)
            {
                if (string.IsNullOrEmpty(salesTerminal.SALESAC))
                {
                    return "Sales a/c must be provided!";
                }
                else if (string.IsNullOrEmpty(salesTerminal.SRETURNAC))
                {
                    return "Sales Return a/c must be provided!";
                }
                else if (string.IsNullOrEmpty(salesTerminal.VATAC))
                {
                    return "VAT a/c must be provided!";
                }
                else if (string.IsNullOrEmpty(salesTerminal.DISCOUNTAC))
                {
                    return "Discount a/c must be provided!";
                }
                else if (string.IsNullOrEmpty(salesTerminal.CashAC))
                {
                    return "Cash a/c must be provided!";
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Sends the current record with mode delete without a prompt, and exceptions from the call
        /// are not caught here. On ok, the shared list is refreshed and the form reset; otherwise
        /// the response message is shown.
        /// </summary>
        public override void DeleteMethod(object obj)
        {

            RequstData<SalesTerminal> requst = new RequstData<SalesTerminal>
            {
                data = salesTerminal,
                mode = "delete",
                requestSession = Session.SessionId,
                requestUser = GlobalClass.CurUser.UNAME
            };

            FunctionResponse<string> resp = stda.deleteSalesTerminal(requst);
            if (resp.status == "ok")
            {
                MessageBox.Show("Sales terminal deleted successfully.", "Sales Terminal [Delete]",  MessageBoxButton.OK,  MessageBoxImage.Warning);
                StaticCollection.RefreshTerminalList();
                ExecuteUndo(null);
            }
            else
            {
                MessageBox.Show(resp.Message, "Sales Terminal [Delete]", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

        }

        /// <summary>
        /// Keeps the groups whose PARENT is MI, ordered by DESCA, and the accounts whose ACID does
        /// not start with PA, copied with only ID and name and ordered by name. An exception shows
        /// a box and leaves any list not yet assigned unchanged.
        /// </summary>
        public void LoadAllList()
        {
            try
            {
                MGroupList = new ObservableCollection<TMenuitem>(ProductGroupList.Where(x => x.PARENT == "MI").OrderBy(x => x.DESCA));
                AccountList = new ObservableCollection<Account>(
                    AllAccountList.Where(x => !x.ACID.StartsWith("PA"))
                    .Select(x => new Account() { ACID = x.ACID, ACNAME = x.ACNAME }).OrderBy(x => x.ACNAME));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Terminal Setup [Load Lists]", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

    }

}
