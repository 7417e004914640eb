/*
 * Maintains a one-column list of item category names (MENUCAT) in SQL Server through Dapper, with
 * add, rename and delete. The table comes from MenuName: MCAT for the default menu name or none,
 * MCAT1 for any other. NewMethod and EditMethod put the form into editing state by hiding the
 * element bound to IsVisible and marking the category object's action. SaveMethod then dispatches
 * on the view model's _action to Save or Update. Each write, and DeleteMethod, logs activity and
 * changes the row inside one transaction, then reloads the list and resets the form through
 * ExecuteUndo. EditMethod stores the old name so Update can find the row to rename.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using POS.Models;

namespace POS.ViewModel
{
    class ItemCategorySettingViewModel : BaseViewModel
    {
        #region Private Data Members
        private POS.Models.ItemCategory _itemCategoryObj;
        private POS.Models.ItemCategory _selectedItemCategory;
        private ObservableCollection<POS.Models.ItemCategory> _itemCategoryList;
        private string _OMENUCAT;
        private Visibility _IsVisible;
        private bool _validationCheck;
        #endregion

        #region Public Properties
        private string TableName
        {
            get
            {
                // Case-insensitive under the current culture: a null MenuName or "item category
                // setting" gives MCAT, while "Item Category Setting 2" gives MCAT1.
                return !(MenuName ?? "Item Category Setting").Equals("Item Category Setting", StringComparison.CurrentCultureIgnoreCase)
                           ? "MCAT1"
                           : "MCAT";
            }
        }

        public POS.Models.ItemCategory itemCategoryObj
        {
            get { return _itemCategoryObj; }
            set
            {
                _itemCategoryObj = value;
                OnPropertyChanged("itemCategoryObj");
            }
        }

        public POS.Models.ItemCategory selectedItemCategory
        {
            get { return _selectedItemCategory; }
            set
            {
                _selectedItemCategory = value;
                OnPropertyChanged("selectedItemCategory");
                // Clearing the selection leaves the button state unchanged; only a non-null pick
                // switches to Selected.
                if (value != null)
                {
                    SetAction(ButtonAction.Selected);
                }
            }
        }

        public Visibility IsVisible
        {
            get { return _IsVisible; }
            set { _IsVisible = value; OnPropertyChanged("IsVisible"); }                
        }

        public bool validationCheck
        {
            get { return _validationCheck; }
            set { _validationCheck = value; OnPropertyChanged("validationCheck"); }
        }

        public ObservableCollection<POS.Models.ItemCategory> itemCategoryList
        {
            get { return _itemCategoryList; }
            set { _itemCategoryList = value; OnPropertyChanged("itemCategoryList"); }
        }
        #endregion

        #region Constructors

        public ItemCategorySettingViewModel()
        {
            itemCategoryObj = new POS.Models.ItemCategory();
            itemCategoryList = new ObservableCollection<POS.Models.ItemCategory>();
            IsVisible = Visibility.Visible;
        }

        #endregion

        #region Public Methods
        public override void SaveMethod(object obj)
        {
            // Invalid input saves nothing and shows no message here. The static category list is
            // refreshed whenever the object is valid, even when _action is neither New nor Edit.
            if (itemCategoryObj.IsValid)
            {
                if (_action == ButtonAction.New)
                {
                    Save();
                }
                else if (_action == ButtonAction.Edit)
                {
                    Update();
                }
                StaticCollection.RefreshMCatList();
            }           
        }

        /// <summary>
        /// Replaces the whole collection through the setter, which raises change notice, instead of
        /// editing it in place. Only MENUCAT is read. On any error a message is shown and the
        /// previous list stays.
        /// </summary>
        public void LoadCategoryList()
        {
            try
            {
                using (SqlConnection co = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    itemCategoryList = new ObservableCollection<POS.Models.ItemCategory>(co.Query<POS.Models.ItemCategory>("SELECT MENUCAT FROM " + (TableName ?? "MCAT")));
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Number.ToString() + " : " + ex.Message, "Warehouse", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "WareHouse", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public override void NewMethod(object obj)
        {
            FocusedElement = 1;
            // Hidden during New and Edit; UndoMethod makes it visible again.
            IsVisible = Visibility.Hidden;
            itemCategoryObj._Action = ButtonAction.New;
        }

        public override bool UndoMethod(object obj)
        {
            // Resets to an empty category in visible state and always returns false.
            itemCategoryObj = new POS.Models.ItemCategory();
            IsVisible = Visibility.Visible;
            itemCategoryObj._Action = ButtonAction.None;
            return default(bool);
        }

        public override void EditMethod(object obj)
        {
            if (selectedItemCategory == null)
            {
                MessageBox.Show("Please select the item.", "Item Category Setting", MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                return;
            }
            // The old name is kept apart because the user may change itemCategoryObj.MENUCAT, and
            // Update needs the old value to locate the row.
            _OMENUCAT = itemCategoryObj.MENUCAT = selectedItemCategory.MENUCAT.ToString();
            FocusedElement = 1;
            IsVisible = Visibility.Hidden;
            itemCategoryObj._Action = ButtonAction.Edit;
        }

        /// <summary>
        /// Inserts itemCategoryObj.MENUCAT into TableName. The activity log call receives the
        /// transaction before the insert, and commit follows only when both succeed; any exception
        /// shows a message and rolls back.
        /// </summary>
        public void Save()
        {
            using (var co = new SqlConnection(GlobalClass.DataConnectionString))
            {
                co.Open();
                var transaction = co.BeginTransaction();
                try
                {
                    ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME,
                                                            transaction, Session.SessionId, "ITEM CATAGORY SETTING", "NEW", "", itemCategoryObj.MENUCAT);

                    string sql = "INSERT INTO " + TableName + "(MENUCAT) VALUES(@MENUCAT)";
                    co.Execute(sql, itemCategoryObj, transaction);

                    transaction.Commit();
                    // Reload and reset run only after commit; on failure the form stays in New
                    // mode with the entered name.
                    LoadCategoryList();
                    ExecuteUndo(null);
                }
                catch (SqlException ex)
                {
                    MessageBox.Show(ex.Number.ToString() + " : " + ex.Message, "SQL Server Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    transaction.Rollback();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Execution Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    transaction.Rollback();
                }
            }
        }

        /// <summary>
        /// Renames the row whose MENUCAT equals the name saved by EditMethod. If no row matches,
        /// Execute still succeeds and the transaction commits.
        /// </summary>
        public void Update()
        {
            using (var co = new SqlConnection(GlobalClass.DataConnectionString))
            {
                co.Open();
                var transaction = co.BeginTransaction();
                try
                {
                    // The condition text is built by hand, so EscapeSql doubles single quotes:
                    // Kid's becomes 'Kid''s'.
                    ActivityLog.LogTransaction(GlobalClass.CurUser.UNAME, TableName, ActivityLog.LogActionType.UPDATE, " MENUCAT='" + EscapeSql(_OMENUCAT) + "'", transaction);
                    ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME,
                                                        transaction, Session.SessionId, "ITEM CATAGORY SETTING", "EDIT", "", _OMENUCAT);      
                    string sql = "UPDATE " + TableName +  " SET MENUCAT = @MENUCAT WHERE MENUCAT = @OMENUCAT";
                    co.Execute(sql, new { MENUCAT = itemCategoryObj.MENUCAT, OMENUCAT = _OMENUCAT }, transaction);

                    transaction.Commit();
                    LoadCategoryList();
                    ExecuteUndo(null);
                }
                catch (SqlException ex)
                {
                    MessageBox.Show(ex.Number.ToString() + " : " + ex.Message, "SQL Server Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    transaction.Rollback();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Execution Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    transaction.Rollback();
                }
            }
        }

        /// <summary>
        /// Acts on selectedItemCategory, not itemCategoryObj, after a Yes confirmation; any
        /// exception shows its message and rolls back.
        /// </summary>
        public override void DeleteMethod(object obj)
        {
            if (MessageBox.Show("You are about to delete selected Item. Do you want to Proceed?", "Delete Item", MessageBoxButton.YesNo,
                                MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }
            using (var co = new SqlConnection(GlobalClass.DataConnectionString))
            {
                co.Open();
                var transaction = co.BeginTransaction();
                try
                {
                    // Same hand-built condition as in Update, escaped through EscapeSql.
                    ActivityLog.LogTransaction(GlobalClass.CurUser.UNAME, TableName, ActivityLog.LogActionType.DELETE, " MENUCAT='" + EscapeSql(selectedItemCategory.MENUCAT) + "'", transaction);
                    ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME,
                                                            transaction, Session.SessionId, "ITEM CATAGORY SETTING", "DELETE", "", selectedItemCategory.MENUCAT);
                    string sql = "DELETE FROM " + TableName + " WHERE MENUCAT = @MENUCAT";
                    co.Execute(sql, new { MENUCAT = selectedItemCategory.MENUCAT }, transaction);
                    transaction.Commit();
                    LoadCategoryList();
                    ExecuteUndo(null);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    transaction.Rollback();
                }
            }
        }

        private static string EscapeSql(string value)
        {
            // Null stays null; otherwise each single quote is doubled.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
