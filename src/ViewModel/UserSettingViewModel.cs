/*
 * Drives a user-settings screen made of a user tree and two trees of menu rights. LoadTree builds
 * a root node with three fixed role groups and fills them from TreeSource through LoadChild.
 * LoadMenuTree and LoadBillMenuTree build the desktop-menu and bill-menu right trees once, in the
 * constructor. Selecting a tree node copies that user into the editable User and overlays its
 * stored rights onto both trees through UpdateRights. NewMethod seeds a blank user or group from
 * stored default rights. SaveMethod validates User, packs the rights into it and sends it to
 * uda.saveUser, then resets the form through the undo path.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Newtonsoft.Json;
using POS.Library;
using POS.UserInterfaces.Configuration;
using POS.ViewModel.Configuration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace POS.ViewModel
{
    class UserSettingViewModel: BaseViewModelWithTree
    {
        /// <summary>
        /// Data access used for every read and for the save; the constructor sets its connection
        /// string.
        /// </summary>
        UserDataAccess uda;
        UserProfiles _User;
        /// <summary>
        /// Tree node most recently selected. User is a separate copy of it, so form edits do not
        /// touch the node until a save and reload.
        /// </summary>
        UserProfiles _SelectedUser;
        ObservableCollection<UserProfiles> _UserCollection;       
        bool _UserNameEnabled;
        ObservableCollection<userRight> _AdditionalInfoList;
        ObservableCollection<MenuRight> _UserRights;
        ObservableCollection<MenuRight> _UserBillMenuRights;
        Dictionary<string, string> _UserDivision;
        /// <summary>
        /// Chooses which data-access call fills TreeSource: true uses UserList(), false uses
        /// getUserList().
        /// </summary>
        bool _CheckDiscontinued;
        /// <summary>
        /// Holds the selected user's Discontinue value for binding and is written back to
        /// User.Discontinue on save.
        /// </summary>
        byte _isdeactive;
        public bool CheckDiscontinued
        {
            get { return _CheckDiscontinued; }
            set
            {
                _CheckDiscontinued = value;
                OnPropertyChanged("CheckDiscontinued");
                // Rebuilds the whole user tree with new node objects, so SelectedUser keeps
                // pointing at a node of the previous tree.
                LoadTree();
            }
        }
        public byte isdeactive
        {
            get { return _isdeactive; }
            set
            {
                _isdeactive = value;
                OnPropertyChanged("isdeactive");
            }
        }


        public UserProfiles User 
        {
            get{ return _User; }
            set
            {
                _User = value;
                OnPropertyChanged("User");               
            }
        }

        public UserProfiles SelectedUser
        {
            get { return _SelectedUser;}
            set
            {
                _SelectedUser = value;
                OnPropertyChanged("SelectedUser");
            }       
        }

        public ObservableCollection<UserProfiles> UserCollection
        {
            get { return _UserCollection;}
            set
            {
                _UserCollection = value;
                OnPropertyChanged("UserCollection");
            }
        }

        public ObservableCollection<MenuRight> UserRights
        {
            get { return _UserRights; }
            set
            {
                _UserRights = value;
                OnPropertyChanged("UserRights");
            }
        }

        public ObservableCollection<MenuRight> UserBillMenuRights
        {
            get { return _UserBillMenuRights; }
            set
            {
                _UserBillMenuRights = value;
                OnPropertyChanged("UserBillMenuRights");
            }
        }
 
        
        public ObservableCollection<userRight> AdditionalInfoList
        {
            get { return _AdditionalInfoList; }
            set
            {
                _AdditionalInfoList = value;
                OnPropertyChanged("AdditionalInfoList");
            }
        }

        /// <summary>
        /// Rebuilt on every read from DivisionList, keyed by NAME. ToDictionary throws if two
        /// divisions share a NAME.
        /// </summary>
        public Dictionary<string,string> DivisionDictionary
        { get { return DivisionList.ToDictionary(x => x.NAME, x => x.INITIAL); } }

        /// <summary>
        /// Loaded per selected user from getUserDivision. On save only its values go to
        /// User.divisions, and a null dictionary, as left by UndoMethod, gives null divisions.
        /// </summary>
        public Dictionary<string, string> UserDivisions
        {
            get {return _UserDivision;}
            set
            {
                _UserDivision = value;
                OnPropertyChanged("UserDivisions");
            }
        }

        /// <summary>
        /// True only after NewMethod, so a user name can be typed for a new record but not changed
        /// for an existing one.
        /// </summary>
        public bool UserNameEnabled
        {
            get { return _UserNameEnabled; }
            set
            {
                _UserNameEnabled = value;
                OnPropertyChanged("UserNameEnabled");
            }
        }

        public UserSettingViewModel()
        {           
            // The three collections must exist before UndoMethod runs, because
            // ClearCollectionValues iterates all of them and would throw on null.
            uda = new UserDataAccess() { ConnString = ConnectionDbInfo.SaConnectionString};
            _AdditionalInfoList = new ObservableCollection<userRight>();      
            _UserRights = new ObservableCollection<MenuRight>();
            _UserBillMenuRights = new ObservableCollection<MenuRight>();
            // Starts from a cleared form: a new User, subscribed, and the user tree loaded.
            UndoMethod(null);
            // Replaces the additional-info list with the entries returned for an empty user name,
            // the blank template shown before any user is selected.
            AdditionalInfoList = new ObservableCollection<userRight>(uda.getUserRightList(""));            
            // Both menu loaders append to the right collections, so they run once here; calling
            // them again would duplicate the top-level entries.
            LoadMenuTree();
            UserNameEnabled = false;
            LoadBillMenuTree();
        }

        /// <summary>
        /// Builds the bill-menu right tree recursively. A null Parent becomes a sentinel with MID
        /// "", so the first level is every BillMenu whose PARENT is "". Each item's children are
        /// loaded before it is attached, top-level items go into UserBillMenuRights and deeper ones
        /// into their parent's Children. Unlike LoadMenuTree, the items keep BillMenuList order.
        /// </summary>
        public void LoadBillMenuTree(MenuRight Parent=null)
        {
            try
            {
                if (Parent == null)
                    Parent = new MenuRight() { MID = "" };

                foreach (BillMenu bf in BillMenuList.Where(x => x.PARENT == Parent.MID))
                {
                    MenuRight curMenu = new MenuRight() { MID = bf.MENUNAME, BillAppMenu = bf, AppMenu=bf };
                    LoadBillMenuTree(curMenu);
                    if (Parent.MID == "")
                        UserBillMenuRights.Add(curMenu);
                    else
                        Parent.Children.Add(curMenu);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.GetBaseException().Message, string.Format("{0} [{1}]", MenuName, "LoadMenuTree"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Rebuilds the user tree from scratch: Root, then the ADMINISTRATOR, SUPERVISOR and
        /// OPERATOR groups, each filled by LoadChild before it is added to Root. UserCollection
        /// receives only Root, so the view binds to a one-item collection.
        /// </summary>
        private void LoadTree()
        {
            try
            {
                if (CheckDiscontinued)
                {
                    TreeSource = uda.UserList();
                }
                else
                {
                    TreeSource = uda.getUserList();
                }
                   
                UserCollection = new ObservableCollection<UserProfiles>();

                // Root is subscribed too, but selecting it only sets SelectedUser, because the
                // handler stops at nodes without a Parent.
                Root = new UserProfiles() { UNAME = "USERS", TYPE = "G", IsExpanded = true, IsMatch = true} as ITreeNode;

                ((Root as UserProfiles).PropertyChanged) += ATree_PropertyChanged;

                // Group nodes carry TYPE "G" and a one-letter ROLE. LoadChild matches TreeSource
                // rows on ParentID equal to the group's UNAME, so this group receives rows whose
                // ParentID is "ADMINISTRATOR".
                UserProfiles administrator = new UserProfiles() { UNAME = "ADMINISTRATOR", TYPE = "G", ROLE = "A", IsExpanded = true, Parent = Root };
                LoadChild(administrator);

                administrator.UNAME = "ADMINISTRATOR";
                administrator.PropertyChanged += ATree_PropertyChanged;
                Root.Children.Add(administrator);

                UserProfiles supervisors = new UserProfiles() { UNAME = "SUPERVISOR", TYPE = "G", ROLE = "S", IsExpanded = true, Parent = Root };
                LoadChild(supervisors);

                supervisors.UNAME = "SUPERVISOR";
                supervisors.PropertyChanged += ATree_PropertyChanged;
                Root.Children.Add(supervisors);

                UserProfiles operators = new UserProfiles() { UNAME = "OPERATOR", TYPE = "G", ROLE = "O", IsExpanded = true, Parent = Root };
                LoadChild(operators);

                operators.UNAME = "OPERATOR";
                operators.PropertyChanged += ATree_PropertyChanged;
                Root.Children.Add(operators);

                UserCollection.Add(Root as UserProfiles);

            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Adds to Parent the TreeSource rows whose ParentID equals Parent.UNAME, sorted by
        /// NodeName, and recurses into rows flagged IsGroup. Each call catches its own exceptions,
        /// so a failure inside a nested group is reported through ProcessError and the outer level
        /// carries on with its next sibling.
        /// </summary>
        private void LoadChild(UserProfiles Parent)
        {
            try
            {
                foreach (UserProfiles item in TreeSource.Where(x => x.ParentID == Parent.UNAME).OrderBy(x => x.NodeName))
                {
                    // Rows whose NodeID names one of the three role groups, in any letter case,
                    // are skipped because LoadTree already creates those group nodes.
                    if (!new string[] { "Administrator", "Supervisor", "Operator" }.Any(x => x.Equals(item.NodeID, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        UserProfiles p1 = new UserProfiles()
                        {
                            UNAME = item.UNAME,
                            TYPE = item.TYPE,
                            Parent = Parent,
                            IsMatch = true,
                            PARENT = item.PARENT,
                            ROLE = item.ROLE,
                            userDivision = item.userDivision,
                            userWarehouse = item.userWarehouse,
                            DISLIMIT = item.DISLIMIT,
                            Discontinue = item.Discontinue,
                        };

                        // Every node added is also recorded in _TotalNodes and subscribed to
                        // ATree_PropertyChanged, which is how selection reaches this view model.
                        Parent.Children.Add(p1);
                        p1.PropertyChanged += ATree_PropertyChanged;
                        _TotalNodes.Add(p1);
                        
                        if (item.IsGroup)
                            LoadChild(p1);
                    }
                }
            }
            catch (Exception ex)
            {
                Library.LocalSettings.ProcessError(ex, "User Profiles");
            }
        }

        /// <summary>
        /// Same recursion as LoadBillMenuTree over MenuList, but siblings are ordered by MENUINDEX
        /// and each node keeps its FormMenu in AppMenu.
        /// </summary>
        public void LoadMenuTree(MenuRight Parent = null)
        {
            try
            {
                if (Parent == null)
                    Parent = new MenuRight() { MID = "" };

                foreach (FormMenu fm in MenuList.Where(x => x.PARENT == Parent.MID).OrderBy(x => x.MENUINDEX))
                {
                    MenuRight curMenu = new MenuRight { MID = fm.MENUNAME, AppMenu = fm };
                    LoadMenuTree(curMenu);
                    if (Parent.MID == "")
                        UserRights.Add(curMenu);
                    else
                        Parent.Children.Add(curMenu);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.GetBaseException().Message, string.Format("{0} [{1}]", MenuName, "LoadMenuTree"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs only when a node's IsSelected becomes true; deselection events are ignored. It
        /// copies the node into a fresh User, loads that user's additional info, divisions and both
        /// sets of menu rights, and switches the screen to the Load state.
        /// </summary>
        protected virtual void ATree_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName== "IsSelected" && (sender as ITreeNode).IsSelected)
            {
                try
                {
                    SelectedUser = (UserProfiles)sender;

                    if (SelectedUser.Parent == null) return;
                    if(SelectedUser.Parent.NodeID == "USERS")
                    {
                        User = new UserProfiles() { UNAME = SelectedUser.UNAME};
                    }
                    

                    // The copy is what the form edits, so the tree node keeps its values until the
                    // tree is reloaded after a save.
                    User = new UserProfiles()
                    {
                        UNAME = SelectedUser.UNAME,
                        DESCRIPTION = SelectedUser.DESCRIPTION,
                        ROLE = SelectedUser.ROLE,
                        userWarehouse = SelectedUser.userWarehouse,
                        DISLIMIT = SelectedUser.DISLIMIT,
                        ACCOUNT = SelectedUser.ACCOUNT,
                        TYPE = SelectedUser.TYPE,
                        PARENT = SelectedUser.PARENT,
                        Parent =SelectedUser.Parent,
                        userDivision = SelectedUser.userDivision

                    };
                    isdeactive = SelectedUser.Discontinue;
                    AdditionalInfoList = new ObservableCollection<userRight>(uda.getUserRightList(User.UNAME));

                    UserDivisions = uda.getUserDivision(User.UNAME);

                    IList<MenuRight> curMenuRights = uda.getDesktopMenuRights(User.UNAME);
                    IList<MenuRight> curBillMenuRights = uda.getDesktopBillMenuRights(User.UNAME);
                    // UpdateRights writes every node in both trees, so no right from the
                    // previously selected user survives a new selection.
                    UpdateRights(UserRights, curMenuRights);
                    UpdateRights(UserBillMenuRights, curBillMenuRights);
                    
                    SetAction(ButtonAction.Load);
           
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.GetBaseException().Message, string.Format("{0} [{1}]", MenuName, "SelectedUserChanged"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }        
        }

        /// <summary>
        /// Walks the tree depth-first and looks each node up by MID in the flat CurUserRights list,
        /// using the first match. A match copies its seven flags; no match sets all seven to 0. For
        /// example, if the list holds only MID "Sales" with OPEN 1, then Sales gets OPEN 1 and
        /// every other node gets all zeros. Each node must be a MenuRight or the foreach cast
        /// throws.
        /// </summary>
        public void UpdateRights(IEnumerable<ITreeNode> TreeNodes, IEnumerable<MenuRight> CurUserRights)
        {
            foreach (MenuRight mr in TreeNodes)
            {
                MenuRight curMenu = CurUserRights.FirstOrDefault(x => x.MID == mr.MID);
                if (curMenu != null)
                {
                    mr.NEW = curMenu.NEW;
                    mr.OPEN = curMenu.OPEN;
                    mr.EDIT = curMenu.EDIT;
                    mr.DELETE = curMenu.DELETE;
                    mr.PRINT = curMenu.PRINT;
                    mr.EXPORT = curMenu.EXPORT;
                    mr.POST = curMenu.POST;
                }
                else
                {
                    mr.NEW = 0;
                    mr.OPEN = 0;
                    mr.EDIT = 0;
                    mr.DELETE = 0;
                    mr.PRINT = 0;
                    mr.EXPORT = 0;
                    mr.POST = 0;
                }
                UpdateRights(mr.Children, CurUserRights);
            }
        }

        void User_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
           
        }

        /// <summary>
        /// Needs a selected node other than Root. It fills the rights from stored defaults, then
        /// replaces User with a blank record placed relative to the current User. The obj argument
        /// "NewGroup" makes a group; anything else makes a TYPE "A" user.
        /// </summary>
        public override void NewMethod(object obj)
        {
            try
            {
                if (SelectedUser == null)
                {
                    MessageBox.Show("Please, Specity User Type by Selecting in TreeView !!");
                    return;
                }

                if (SelectedUser.NodeID == "USERS")
                {
                    MessageBox.Show("Sorry,You cannot create group in here!!!");
                    return;
                }

                UserNameEnabled = true;

                // Defaults are fetched by the selected node's NodeID. When none exist, the rights
                // on screen stay as loaded for the last selected node.
                DefaultUserRightsModel defaultRightsModel = uda.GetDefaultUserRightsOfSelectedUser(SelectedUser.NodeID);

                if (defaultRightsModel != null)
                {

                    var userRightList = JsonConvert.DeserializeObject<List<userRight>>(defaultRightsModel.AdditionalInfoJson);
                    AdditionalInfoList = new ObservableCollection<userRight>(userRightList);

                    // The menu JSON lists are applied only when they deserialize to a non-null
                    // list; otherwise the current tree rights stay as they are.
                    var curMenuRights = JsonConvert.DeserializeObject<IList<MenuRight>>(defaultRightsModel.MenuJson);
                    if (curMenuRights != null)
                    {
                        UpdateRights(UserRights, curMenuRights);
                    }

                    var curBillRights = JsonConvert.DeserializeObject<IList<MenuRight>>(defaultRightsModel.BillMenuJson);
                    if (curBillRights != null)
                    {
                        UpdateRights(UserBillMenuRights, curBillRights);
                    }
                }

                // A group as current User becomes the parent of the new record; otherwise the new
                // record becomes its sibling. For example, with the SUPERVISOR group selected,
                // Parent is that User, PARENT is "SUPERVISOR" and ROLE is "S".
                User = new UserProfiles()
                {
                    Parent = User.TYPE == "G" ? User : User.Parent,
                    PARENT = User.TYPE == "G" ? User.UNAME : User.PARENT,
                    ROLE = User.TYPE == "G" ? User.ROLE : User.ROLE
                };

                // A null obj throws here, and the catch shows the message.
                if (obj.ToString() == "NewGroup")
                {
                    User.TYPE = "G";
                    User.userWarehouse = GlobalClass.CurUser.userWarehouse;
                }
                else
                {
                    User.TYPE = "A";
                    User.userWarehouse = GlobalClass.CurUser.userWarehouse;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public override void LoadMethod(object parameter)
        {
            // Copies SelectedUser's property values into a new User through
            // GParse.CopyPropertyValues.
            User = GParse.CopyPropertyValues(SelectedUser, new UserProfiles()) as UserProfiles;
            // UserCollection holds only Root, so this removes an item only when Root is the
            // selected node.
            UserCollection.Remove(SelectedUser);
            SetAction(ButtonAction.Load);
        }

        public override void EditMethod(object obj)
        {
            base.EditMethod(obj);
            // Keeps the user name read-only while an existing record is edited.
            UserNameEnabled = false;       
        }

        public override void DeleteMethod(object obj)
        {
           
        }

        /// <summary>
        /// Resets the form: divisions dropped, a new User with the logged-in user's warehouse, the
        /// tree rebuilt, then every right value cleared. It always returns false and leaves
        /// SelectedUser unchanged.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            UserDivisions = null;
            User = new UserProfiles();
            User.userWarehouse = GlobalClass.CurUser.userWarehouse;
            User.PropertyChanged += User_PropertyChanged;
            LoadTree();
            ClearCollectionValues();
            return false;
        }

        /// <summary>
        /// Checks run in order: a selected non-root node, a user name that is not a reserved group
        /// name, a non-empty name, a default division, then a Yes from the user. Only then is User
        /// filled and sent.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            if(SelectedUser==null)
            {
                MessageBox.Show("Please select the group name from TreeView item!!");
                return;
            }

            if (SelectedUser.NodeID == "USERS")
            {
                MessageBox.Show("Sorry,You cannot create group in here!!!");
                return;
            }

            // The comparison ignores case, so names such as "operator" or "SUPERVISOR" are
            // refused.
            if (new string[] { "Administrator", "Supervisor", "Operator" }.Any(x => x.Equals(User.UNAME, StringComparison.CurrentCultureIgnoreCase)))
            {
                MessageBox.Show("User Id cannot be resereved words.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (SelectedUser == null)
            {
                MessageBox.Show("First select the type of user!!");
                return;
            }

            if (string.IsNullOrEmpty(User.UNAME))
            {
                MessageBox.Show("User Name  must be given !!!");
                return;
            }

            if(User.userDivision == null)
            {
                MessageBox.Show("Default division is not selected. Please select a default division and try again.", "User Setting", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            try
            {
                User.email = "Test";

                // An empty FLATPASSWORD leaves PASSWORD as it is; otherwise the typed text is
                // stored only in its HexEncrypt form.
                if (!string.IsNullOrEmpty(User.FLATPASSWORD))
                {
                    User.PASSWORD = GlobalClass.HexEncrypt(User.FLATPASSWORD);
                }
                // Only the top-level right nodes are listed; their children travel inside each
                // MenuRight.
                User.userRights = AdditionalInfoList.ToList();
                User.MenuRights = UserRights.ToList();
                User.BillMenuRights = UserBillMenuRights.ToList();
                // Only the dictionary values are sent. A null UserDivisions gives null divisions
                // through the null-conditional.
                User.divisions = UserDivisions?.Select(x => x.Value).ToArray();

                User.Discontinue = isdeactive;
                // The mode is "add" only when the current action is New and "edit" in every other
                // state; SelectedUser is passed along with the request.
                FunctionResponse rs = uda.saveUser(new RequstData<UserProfiles>() { mode = _action == ButtonAction.New ? "add" : "edit", data = User, requestUser = GlobalClass.CurUser.UNAME, requestSession = Session.SessionId}, SelectedUser);

                if (rs.status == "ok")
                {
                    MessageBox.Show("User Details Saved successfully.", MenuName, MessageBoxButton.OK, MessageBoxImage.Information);
                    // After a successful save the undo path reloads the tree, so the saved user
                    // appears in it.
                    ExecuteUndo(null);
                }
                else
                {
                    MessageBox.Show(rs.result.ToString(), MenuName, MessageBoxButton.OK, MessageBoxImage.Error);
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, MenuName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Empties the values but keeps the structure: each additional-info entry gets a null value
        /// and both right trees get zeroed flags.
        /// </summary>
        private void ClearCollectionValues()
        {
            foreach (userRight item in AdditionalInfoList)
                item.value = null;

            ClearUserRights(UserRights);
            ClearUserRights(UserBillMenuRights);
        }

        /// <summary>
        /// Same recursive walk as UpdateRights without a lookup: every node loses its UNAME and all
        /// seven flags become 0.
        /// </summary>
        private void ClearUserRights(IEnumerable<ITreeNode> Rights)
        {
            foreach (MenuRight mr in Rights)
            {
                mr.UNAME = null;
                mr.OPEN = 0;
                mr.NEW = 0;
                mr.EDIT = 0;
                mr.DELETE = 0;
                mr.PRINT = 0;
                mr.EXPORT = 0;
                mr.POST = 0;
                ClearUserRights(mr.Children);
            }
        }

        /// <summary>
        /// Opens the default-rights dialog modally, and only when the logged-in user name is
        /// "admin" in any letter case; for anyone else it does nothing and shows nothing.
        /// </summary>
        public static void DefaultUserRightsSetting()
        {
            if (GlobalClass.CurUser.UNAME.Equals("admin", StringComparison.CurrentCultureIgnoreCase))
            {
                var _defaultUserRightsPopUp = new DefaultUserRightsPopUp();
                var _defaultUserRightsSettingViewModel = new DefaultUserRightsSettingViewModel(_defaultUserRightsPopUp);
                _defaultUserRightsPopUp.DataContext = _defaultUserRightsSettingViewModel;
                _defaultUserRightsPopUp.ShowDialog();
            }
        }

    }
}
