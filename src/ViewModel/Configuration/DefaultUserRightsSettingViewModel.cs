/*
 * Edits the default rights template stored for each user name: two menu trees of MenuRight nodes
 * plus a list of additional userRight entries. The constructor builds both trees from MenuList and
 * BillMenuList and loads the default additional list. Choosing a user through SelectedUser runs
 * LoadRights, which reads that user's defaultuserrights row, deserializes its three JSON columns
 * and copies the stored flags onto the existing tree nodes by MID. Saving serializes the same
 * three collections and replaces the row inside one transaction, after which ExecuteUndo rebuilds
 * the defaults. The Edit and Save commands switch the panel's enabled flags.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Models;
using ImsPosLibrary;
using ImsPosLibrary.Helpers;
using System.Collections.ObjectModel;
using Dapper;
using System.Data.SqlClient;
using ImsPosLibraryCore.Helper;
using POS.UserInterfaces.Configuration;

namespace POS.ViewModel.Configuration
{
    public class DefaultUserRightsSettingViewModel : BaseViewModel
    {
        private DefaultUserRightsPopUp POPUP;

        private ObservableCollection<userRight> _AdditionalInfoList = new ObservableCollection<userRight>();
        public ObservableCollection<userRight> AdditionalInfoList
        {
            get => _AdditionalInfoList;
            set
            {
                _AdditionalInfoList = value;
                base.OnPropertyChanged(nameof(AdditionalInfoList));
            }
        }

        /// <summary>
        /// UserRights and UserBillMenuRights hold only the top-level nodes of each tree. menurights
        /// and billmenurights hold every node at any depth, in pre-order, and LoadRights and the
        /// save path work on these flat lists.
        /// </summary>
        ObservableCollection<MenuRight> _UserRights = new ObservableCollection<MenuRight>();
        ObservableCollection<MenuRight> _UserBillMenuRights = new ObservableCollection<MenuRight>();
        ObservableCollection<MenuRight> _menurights = new ObservableCollection<MenuRight>();
        ObservableCollection<MenuRight> _billmenurights = new ObservableCollection<MenuRight>();

        public ObservableCollection<MenuRight> menurights
        {
            get => _menurights;
            set
            {
                _menurights = value;
                base.OnPropertyChanged(nameof(menurights));
            }
        }

        public ObservableCollection<MenuRight> billmenurights
        {
            get => _billmenurights;
            set
            {
                _billmenurights = value;
                base.OnPropertyChanged(nameof(billmenurights));
            }
        }

        public ObservableCollection<MenuRight> UserBillMenuRights
        {
            get => _UserBillMenuRights;
            set
            {
                _UserBillMenuRights = value;
                base.OnPropertyChanged(nameof(UserBillMenuRights));
            }
        }

        public ObservableCollection<MenuRight> UserRights
        {
            get => _UserRights;
            set
            {
                _UserRights = value;
                base.OnPropertyChanged(nameof(UserRights));
            }
        }


        bool _SaveEnabled;
        bool _EditEnabled;
        bool _EntryPanelEnabled;

        public bool EntryPanelEnabled { get => _EntryPanelEnabled; set { _EntryPanelEnabled = value; base.OnPropertyChanged(nameof(EntryPanelEnabled)); } }
        public bool EditEnabled { get => _EditEnabled; set { _EditEnabled = value; base.OnPropertyChanged(nameof(EditEnabled)); } }
        public bool SaveEnabled { get => _SaveEnabled; set { _SaveEnabled = value; base.OnPropertyChanged(nameof(SaveEnabled)); } }

        public RelayCommand EditCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }

        string _SelectedUser;
        /// <summary>
        /// Setting a user loads that user's stored rights, or resets to the defaults when none
        /// exist, before the change is announced, so bindings see collections that are already
        /// updated.
        /// </summary>
        public string SelectedUser { get => _SelectedUser; set { _SelectedUser = value; LoadRights(SelectedUser); base.OnPropertyChanged(nameof(SelectedUser)); } }

        /// <summary>
        /// uda reads the additional rights list through ConnectionDbInfo.SaConnectionString, while
        /// the defaultuserrights table is read and written through
        /// GlobalClass.DataConnectionString.
        /// </summary>
        UserDataAccess uda;
        UserSettingViewModel usvm;

        public DefaultUserRightsSettingViewModel(DefaultUserRightsPopUp popup)
        {
            menurights = new ObservableCollection<MenuRight>();
            billmenurights = new ObservableCollection<MenuRight>();

            uda = new UserDataAccess { ConnString = ConnectionDbInfo.SaConnectionString };
            usvm = new UserSettingViewModel();
            POPUP = popup;

            AdditionalInfoList = new ObservableCollection<userRight>(uda.getUserRightList(""));
            EditCommand = new RelayCommand(ExecuteEditCommand);
            SaveCommand = new RelayCommand(ExecuteSaveCommand);

            LoadMenuTree();
            LoadBillMenuTree();
            // Only Edit starts enabled; the entry panel and Save stay off until ExecuteEditCommand
            // runs.
            EditEnabled = true;

        }

        public void ExecuteEditCommand(object obj)
        {
            EntryPanelEnabled = true;
            SaveEnabled = true;
            EditEnabled = false;
        }

        public void ExecuteSaveCommand(object obj)
        {
            try
            {
                // Edit mode ends before the user check, so pressing Save with no user selected
                // still locks the panel again.
                EntryPanelEnabled = false;
                SaveEnabled = false;
                EditEnabled = true;


                if (SelectedUser == null)
                {
                    MessageBox.Show("Please select the user");
                    return;
                }


                // Each collection becomes its own JSON string, matching the three columns that
                // LoadRights later deserializes. The flat menu lists are serialized, so the flags
                // of nodes at every depth are included.
                string AdditioanlInfoString = JsonConvert.SerializeObject(AdditionalInfoList);
                string MenuString = JsonConvert.SerializeObject(menurights);
                string BillMenuString = JsonConvert.SerializeObject(billmenurights);

                // The user key is upper-cased for storage. ExecuteUndo then rebuilds the defaults,
                // so the screen no longer shows the rights that were just saved.
                MessageBox.Show(SaveToDatabase(AdditioanlInfoString, MenuString, BillMenuString, SelectedUser.ToUpper()).result.ToString());
                ExecuteUndo(null);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
        }

        public void LoadMenuTree(MenuRight Parent = null)
        {
            try
            {
                // A top-level call starts from a sentinel parent whose MID is empty, so the roots
                // are the MenuList entries whose PARENT is an empty string.
                if (Parent == null)
                {
                    Parent = new MenuRight { MID = "" };
                }

                var Children = MenuList.Where(x => x.PARENT == Parent.MID);
                foreach (var Child in Children)
                {
                    // A node's MID is its MENUNAME, and its children are the entries whose PARENT
                    // equals that name. For example, an entry with an empty PARENT and MENUNAME
                    // "Sales" becomes a root, and entries with PARENT "Sales" are loaded beneath
                    // it by the recursive call.
                    MenuRight mr = new MenuRight { MID = Child.MENUNAME, AppMenu = Child };

                    // Adding before recursing puts each node ahead of its descendants. The method
                    // only appends, so callers must clear the collections first to avoid
                    // duplicates.
                    menurights.Add(mr);

                    LoadMenuTree(mr);

                    if (Parent.MID == "")
                    {
                        UserRights.Add(mr);
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.GetBaseException().Message, $"{MenuName} [LoadMenuTree]", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same walk as LoadMenuTree, run over BillMenuList. It fills billmenurights with every
        /// node and UserBillMenuRights with the roots, and keeps each source entry in BillAppMenu.
        /// </summary>
        public void LoadBillMenuTree(MenuRight Parent = null)
        {
            try
            {
                if (Parent == null)
                {
                    Parent = new MenuRight { MID = "" };
                }

                var Children = BillMenuList.Where(x => x.PARENT == Parent.MID);
                foreach (var Child in Children)
                {
                    MenuRight mr = new MenuRight { MID = Child.MENUNAME, BillAppMenu = Child };

                    billmenurights.Add(mr);

                    LoadBillMenuTree(mr);

                    if (Parent.MID == "")
                    {
                        UserBillMenuRights.Add(mr);
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.GetBaseException().Message, $"{MenuName} [LoadMenuTree]", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Replaces the user's row. The delete and the insert share one transaction, so an
        /// exception before Commit leaves the previous row in place. The insert names no columns,
        /// so its four values fill the table's columns in their declared order. The response
        /// reports ok only when the insert affected a row.
        /// </summary>
        public FunctionResponse SaveToDatabase(string additioanalInfoString, string MenuString, string BillMenuString, string SelectedUser)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    con.Open();
                    using (var transaction = con.BeginTransaction())
                    {
                        con.Execute("Delete from defaultuserrights where [User] = @User ", new { User = SelectedUser }, transaction);
                        var result = con.Execute("insert into defaultuserrights values (@User, @AdditionalInfo, @Menu, @BillMenu) ", new { User = SelectedUser, AdditionalInfo = additioanalInfoString, Menu = MenuString, BillMenu = BillMenuString }, transaction);
                        transaction.Commit();
                        if (result > 0)
                        {
                            return new FunctionResponse { status = "ok", result = "Default Userrights Save Successfully!!" };
                        }
                        else
                        {
                            return new FunctionResponse { status = "error", result = "Error Saving Default Userrights!!" };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // Failures come back as an error response rather than an exception, so the catch
                // in ExecuteSaveCommand never sees them.
                return new FunctionResponse { status = "error", result = ex.Message.ToString() };
            }
        }

        public void LoadRights(string SelectedUser)
        {
            try
            {
                // GetRights returns null both when the user has no row and when the query fails.
                // Either case falls through to ExecuteUndo, which shows the defaults.
                var defaultrights = GetRights(SelectedUser);
                if (defaultrights != null)
                {
                    // This result has no null check, unlike the two menu lists. A null JSON value
                    // makes the ObservableCollection constructor throw, and the catch below
                    // reports it.
                    var additionalInfoList = JsonConvert.DeserializeObject<List<userRight>>(defaultrights.AdditionalInfoJson);
                    AdditionalInfoList = new ObservableCollection<userRight>(additionalInfoList);

                    var menuRight = JsonConvert.DeserializeObject<List<MenuRight>>(defaultrights.MenuJson);
                    if (menuRight != null)
                    {
                        // Stored flags are merged into the existing nodes rather than replacing
                        // the collections, so bindings to the trees stay attached.
                        UpdateRights(menurights, menuRight);
                    }

                    IList<MenuRight> billmenu = JsonConvert.DeserializeObject<IList<MenuRight>>(defaultrights.BillMenuJson);
                    if (billmenu != null)
                    {
                        UpdateRights(billmenurights, billmenu);
                    }
                }
                else
                {
                    ExecuteUndo(null);
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
        }

        public DefaultUserRightsModel GetRights(string SelectedUser)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    return con.Query<DefaultUserRightsModel>("select * from defaultuserrights where [User] = @User ", new { User = SelectedUser }).FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }

        }

        /// <summary>
        /// Matches each node to a saved entry by MID and copies its six permission flags; a node
        /// with no saved entry gets all six set to 0. For example, if only "Sales" was saved with
        /// OPEN 1, node "Sales" gets OPEN 1 and node "Reports" gets 0 for every flag. With
        /// duplicate MIDs the first saved entry wins. The method then descends into each node's
        /// Children with the same saved list.
        /// </summary>
        public void UpdateRights(IEnumerable<ITreeNode> TreeNodes, IEnumerable<MenuRight> CurUserRights)
        {
            foreach (ITreeNode Node in TreeNodes)
            {
                MenuRight mr = Node as MenuRight;
                var curnode = CurUserRights.FirstOrDefault(x => x.MID == mr.MID);
                if (curnode != null)
                {
                    mr.NEW = curnode.NEW;
                    mr.OPEN = curnode.OPEN;
                    mr.EDIT = curnode.EDIT;
                    mr.DELETE = curnode.DELETE;
                    mr.PRINT = curnode.PRINT;
                    mr.EXPORT = curnode.EXPORT;
                }
                else
                {
                    mr.NEW = 0;
                    mr.OPEN = 0;
                    mr.EDIT = 0;
                    mr.DELETE = 0;
                    mr.PRINT = 0;
                    mr.EXPORT = 0;
                }
                UpdateRights(mr.Children, CurUserRights);
            }
        }

        /// <summary>
        /// Restores the default state. The collections are cleared instead of replaced, so the same
        /// instances stay bound. Clearing must come before the two Load calls because those only
        /// append.
        /// </summary>
        public void ExecuteUndo(object obj)
        {
            AdditionalInfoList = new ObservableCollection<userRight>(uda.getUserRightList(""));
            menurights.Clear(); UserRights.Clear();
            billmenurights.Clear(); UserBillMenuRights.Clear();
            LoadMenuTree();
            LoadBillMenuTree();
        }


    }
}
