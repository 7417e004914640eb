/*
 * Drives a recipe editing screen: each menu item in ReceipeItemList carries its recipe header
 * (ENO, FACTOR from RECEIPEMAIN), and selecting one loads its ingredient rows from RECEIPEPROD
 * into ReceipeAddList. The raw item picker (RawItemList, SelectedItem, SubItemList) fills one
 * shared draft row, ReceipeSettingObj, which ExecuteAdd checks and appends to the list;
 * ExecuteGridLoad moves a row back into the draft for re-editing. SaveMethod checks the list and
 * then calls SaveRecord or UpdateRecord according to _action. Both write the header, the rows and
 * the menu item's CRATE in one transaction and then reset the screen.
 * GlobalSetting.GblEnableServiceCharge changes which items are queried, which cost columns are
 * visible and whether quantities are scaled by yield.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.ViewModel.Utilities;

namespace POS.ViewModel
{
    internal class ReceipeSettingViewModel : BaseViewModel
    {
        /// <summary>
        /// Draft ingredient row filled by the entry form. ExecuteAdd appends this instance to
        /// ReceipeAddList and then replaces it with a new one, so the list never shares a row with
        /// the form.
        /// </summary>
        ReceipeProd _ReceipeSettingObj;
        Item _selectedItem;
        YieldDetail _SelectedSubItem;
        ReceipeSetting _selectedMainItem;
        /// <summary>
        /// Ingredient rows of the selected recipe. TotalCost sums this list, and SaveRecord and
        /// UpdateRecord write every row in it.
        /// </summary>
        ObservableCollection<ReceipeProd> _ReceipeAddList;
        ObservableCollection<ReceipeSetting> _ReceipeItemList;
        ObservableCollection<Item> _ProductList;
        ObservableCollection<YieldDetail> _SubItemList;
        bool _ShowInventoryItem;
        /// <summary>
        /// Grid row picked by the user and read by ExecuteGridLoad. Its setter raises no change
        /// notification.
        /// </summary>
        ReceipeProd _SelectedReceipeRow;        

        public ReceipeProd ReceipeSettingObj
        {
            get
            {
                return _ReceipeSettingObj;
            }
            set
            {
                _ReceipeSettingObj = value;
                OnPropertyChanged("ReceipeSettingObj");
            }
        }

        public ReceipeProd SelectedReceipeRow
        {
            get { return _SelectedReceipeRow; }
            set
            {
                _SelectedReceipeRow = value;
            }
        }

        /// <summary>
        /// ServiceChargeVisible and CostRatioVisible are opposites only while the setting is 0 or
        /// 1. For any other value both are false.
        /// </summary>
        public bool ServiceChargeVisible
        {
            get { return GlobalSetting.GblEnableServiceCharge == 1; }
        }

        public bool CostRatioVisible
        {
            get { return GlobalSetting.GblEnableServiceCharge == 0; }
        }

        /// <summary>
        /// Computed on each read and not notified by the collection, so every method that changes
        /// ReceipeAddList raises "TotalCost" and "UnitCost" itself.
        /// </summary>
        public decimal TotalCost
        {
            get
            {
                return ReceipeAddList.Sum(x => x.AMOUNT);
            }
        }

        /// <summary>
        /// Divides the recipe total by the header's FACTOR. For example, a total of 120 with FACTOR
        /// 4 gives 30. When SelectedReceipeItem is null the quotient is null and 1 is returned.
        /// </summary>
        public decimal UnitCost
        {
            get
            {
                var totalCost = TotalCost / SelectedReceipeItem?.FACTOR;
                return totalCost ?? decimal.One;
            }
        }

        private bool _ShowChoiceItem;
        /// <summary>
        /// Changing this flag reloads RawItemList through LoadProductList. When it is true, that
        /// reload also clears SelectedItem and SelectedSubItem and turns EnableChoiceCount on. When
        /// it is false, the reload sets the draft's ChoiceCount to 0.
        /// </summary>
        public bool ShowChoiceItem
        {
            get 
            {
                return _ShowChoiceItem;
            }
            set
            {
                _ShowChoiceItem = value;
                OnPropertyChanged("ShowChoiceItem");
                LoadProductList();
            }
        }

        private bool _EnableChoiceCount;
        public bool EnableChoiceCount
        {
            get
            {
                return _EnableChoiceCount;
            }
            set
            {
                _EnableChoiceCount = value;
                OnPropertyChanged("EnableChoiceCount");
            }
        }
        /// <summary>
        /// Reloads the product list as well. The flag only changes the query in the non-choice
        /// branch when GblEnableServiceCharge is not 0, where it adds PTYPE 0 to the filter.
        /// </summary>
        public bool ShowInventoryItem
        {
            get
            {
                return _ShowInventoryItem;
            }
            set
            {
                _ShowInventoryItem = value;
                OnPropertyChanged("ShowInventoryItem");
                LoadProductList();
            }
        }

        /// <summary>
        /// Copies the chosen raw item's code, description, menu code, unit and PRATE into the
        /// draft, together with the current recipe's ENO, and then loads that item's sub items.
        /// SelectedReceipeItem must be non-null for a non-null value. Setting null leaves the draft
        /// as it is and notifies only, which is why UndoMethod can clear SelectedReceipeItem before
        /// this property.
        /// </summary>
        public Item SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                if (value == null)
                {
                    OnPropertyChanged("SelectedItem");
                    return;
                }

                if (_ReceipeSettingObj == null)
                    _ReceipeSettingObj = new ReceipeProd();

                _ReceipeSettingObj.RMCODE = _selectedItem.MCODE;
                _ReceipeSettingObj.DESCA = _selectedItem.DESCA;
                _ReceipeSettingObj.MENUCODE = _selectedItem.MENUCODE;
                _ReceipeSettingObj.ENO = SelectedReceipeItem.ENO;
                _ReceipeSettingObj.BASEUNIT = SelectedItem.UNIT;
                _ReceipeSettingObj.RATE = _selectedItem.PRATE;

                // Fills SubItemList for this raw item, so ExecuteAdd can rely on SubItemList
                // existing once SelectedItem is set.
                GetSubItemList(_selectedItem.MCODE);

                OnPropertyChanged("SelectedItem");
            }
        }

        public YieldDetail SelectedSubItem
        {
            get
            {
                return _SelectedSubItem;
            }
            set
            {
                _SelectedSubItem = value;
                OnPropertyChanged("SelectedSubItem");
            }
        }

        /// <summary>
        /// A non-null recipe reloads its rows and sets the New/Edit buttons through
        /// LoadRecipeListIfAvailable. Setting null skips the load and keeps the current rows until
        /// another method replaces them.
        /// </summary>
        public ReceipeSetting SelectedReceipeItem
        {
            get
            {
                return _selectedMainItem;
            }
            set
            {
                _selectedMainItem = value;
                if (_selectedMainItem != null)
                {
                    LoadRecipeListIfAvailable(_selectedMainItem.ENO);
                }
                
                OnPropertyChanged("SelectedReceipeItem");
            }
        }

        /// <summary>
        /// Writes the ENO back to the selected header, reloads the grid, and then counts
        /// RECEIPEPROD rows for that ENO to choose the mode. For example, 3 stored rows enable Edit
        /// and disable both New buttons, and 0 rows do the reverse. The count is taken by reading
        /// the rows and counting them in memory.
        /// </summary>
        public void LoadRecipeListIfAvailable(int value)
        {
            SelectedReceipeItem.ENO = value;
            LoadDataGrid(null);
            using (var db = new SqlConnection(GlobalClass.DataConnectionString))
            {
                int recordCount = db.Query<ReceipeProd>("SELECT * FROM RECEIPEPROD WHERE ENO = @ENO", new {ENO = SelectedReceipeItem.ENO}).Count();
                if (recordCount > 0)
                {
                    NewEnabled = false; NewItemEnabled = false; EditEnabled = true;
                }
                else
                {
                    NewEnabled = true; NewItemEnabled = true; EditEnabled = false;
                }                
            }            
        }

        public ObservableCollection<ReceipeProd> ReceipeAddList
        {
            get
            {
                return _ReceipeAddList;
            }
            set
            {
                _ReceipeAddList = value;
                OnPropertyChanged("ReceipeAddList");
            }
        }

        public ObservableCollection<ReceipeSetting> ReceipeItemList
        {
            get
            {
                return _ReceipeItemList;
            }
            set
            {
                _ReceipeItemList = value;
                OnPropertyChanged("ReceipeItemList");
            }
        }

        public ObservableCollection<Item> RawItemList
        {
            get
            {
                return _ProductList;
            }
            set
            {
                _ProductList = value;
                OnPropertyChanged("RawItemList");
            }
        }

        public ObservableCollection<YieldDetail> SubItemList
        {
            get
            {
                return _SubItemList;
            }
            set
            {
                _SubItemList = value;
                OnPropertyChanged("SubItemList");
            }
        }

        /// <summary>
        /// loadDataGrid reloads the rows from the database, and LoadGridData pulls the selected
        /// grid row back into the form.
        /// </summary>
        public RelayCommand loadDataGrid { get; set; }
        public RelayCommand LoadGridData { get; set; }
        /// <summary>
        /// Expression-bodied, so each read creates a new RelayCommand.
        /// </summary>
        public RelayCommand DownloadCommand => new RelayCommand(ExecuteDownload);
        /// <summary>
        /// The order of steps matters. The draft must exist before LoadProductList, whose
        /// non-choice branch writes ReceipeSettingObj.ChoiceCount. Assigning an empty
        /// ReceipeSetting already triggers LoadRecipeListIfAvailable with that object's ENO, which
        /// also replaces ReceipeAddList.
        /// </summary>
        public ReceipeSettingViewModel()
        {
            ReceipeSettingObj = new ReceipeProd();
            ReceipeAddList = new ObservableCollection<ReceipeProd>();
            SelectedReceipeItem = new ReceipeSetting();

            SetAction(ButtonAction.Init, null);
            AddCommand = new RelayCommand(ExecuteAdd);
            loadDataGrid = new RelayCommand(LoadDataGrid);            
            LoadGridData = new RelayCommand(ExecuteGridLoad);            
            LoadReceipeItemList();
            LoadProductList();
        }

        /// <summary>
        /// After the base handler runs, both lookup lists are queried again so they reflect the new
        /// data source.
        /// </summary>
        public override void RepositoryChanged()
        {
            base.RepositoryChanged();
            LoadReceipeItemList();
            LoadProductList();
        }

        /// <summary>
        /// Asks for confirmation before it checks the selection. It matches rows by the raw item
        /// code in SelectedItem, not by the selected grid row, and removes only the first match.
        /// Another row with the same code but a different SubItem stays in the list.
        /// </summary>
        public override void DeleteMethod(object obj)
        {
            if (MessageBox.Show("Are you sure you want to delete this item!!", "Delete Item", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes) return;
            if (SelectedItem == null)
            {
                MessageBox.Show("please select the item in the list to remove...", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // When no row has the selected raw item's code, nothing is removed.
            ReceipeAddList.Remove(ReceipeAddList.FirstOrDefault(x => x.RMCODE == SelectedItem.MCODE));
        }

        /// <summary>
        /// Builds a fresh draft from SelectedItem's properties and removes the grid row for the
        /// same raw code. First requires such a row to exist and throws otherwise. MENUCODE is
        /// saved before the removal and written back after it.
        /// </summary>
        public override void LoadMethod(object parameter)
        {
            ReceipeSettingObj = GParse.CopyPropertyValues(SelectedItem, new ReceipeProd()) as ReceipeProd;
            string buffer = ReceipeSettingObj.MENUCODE;
            ReceipeAddList.Remove(ReceipeAddList.First(x => x.RMCODE == SelectedItem.MCODE));
            ReceipeSettingObj.MENUCODE = buffer;
            OnPropertyChanged("TotalCost");
            OnPropertyChanged("UnitCost");
        }

        /// <summary>
        /// Checks are done in a fixed order: a raw item in the draft, a selected raw item, a sub
        /// item whenever the raw item has any, no duplicate, a non-zero quantity, and not the
        /// recipe's own menu item. The first failing check shows a message and returns.
        /// </summary>
        void ExecuteAdd(object obj)
        {
            try
            {
                if (string.IsNullOrEmpty(ReceipeSettingObj.RMCODE))
                {
                    MessageBox.Show("Please select the Product first to add...", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning); return;
                }

                if (SelectedItem == null)
                {
                    MessageBox.Show("Please select Raw Item to be added.", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning); return;
                }
                // SubItemList is non-null here because a non-null SelectedItem has already loaded
                // it. An empty list makes the sub item optional.
                if (SubItemList.Count > 0)
                {
                    if (SelectedSubItem == null)
                    {
                        MessageBox.Show("Please select Sub Item to be added.", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning); return;
                    }
                }
                // A raw item without a sub item may appear once. With a sub item, the pair of
                // RMCODE and SubItem must be unique, so one raw item can be added once per sub
                // item.
                if (SelectedSubItem == null)
                {
                    if (ReceipeAddList.Any(item => item.RMCODE == ReceipeSettingObj.RMCODE))
                    {
                        MessageBox.Show("Item is already in the list below", "Duplicate Data", MessageBoxButton.OK, MessageBoxImage.Stop); return;
                    }
                }
                if (SelectedSubItem != null)
                {
                    if (ReceipeAddList.Any(item => item.RMCODE == ReceipeSettingObj.RMCODE 
                    && item.SubItem == SelectedSubItem.SubItem))
                    {
                        MessageBox.Show("Sub Item is already in the list below", "Duplicate Data", MessageBoxButton.OK, MessageBoxImage.Stop); return;
                    }               
                }
                if (ReceipeSettingObj.QTY == 0)
                {
                    MessageBox.Show("Please enter the Quantity for the item", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning); return;
                }

                if (SelectedReceipeItem.MCODE == SelectedItem.MCODE)
                {
                    MessageBox.Show("Cannot add selected Item to this Receipe", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning); return;
                }

                ReceipeSettingObj.IsChoiceItem = (byte)(ShowChoiceItem ? 1 : 0);

                // Keeps the typed amount in Entry_Qty and stores the amount scaled by yield in
                // QTY. For example, 50 typed with Yield 80 gives 50 * 100 / 80 = 62.5. A Yield of
                // 0 throws, and the catch below shows the message.
                if(GlobalSetting.GblEnableServiceCharge == 1 && SelectedSubItem != null)
                {
                    ReceipeSettingObj.Yield = SelectedSubItem.Yield;
                    ReceipeSettingObj.SubItem = SelectedSubItem.SubItem;
                    ReceipeSettingObj.Entry_Qty = ReceipeSettingObj.QTY;
                    ReceipeSettingObj.QTY = ReceipeSettingObj.QTY * 100m / SelectedSubItem.Yield;
                }

                ReceipeAddList.Add(ReceipeSettingObj);
                // Resets the form for the next entry. Setting ShowChoiceItem to false also reloads
                // RawItemList.
                ReceipeSettingObj = new ReceipeProd();
                SelectedItem = null;
                SelectedSubItem = null;
                ShowChoiceItem = false;
                EnableChoiceCount = false;
                OnPropertyChanged("TotalCost");
                OnPropertyChanged("UnitCost");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Stop);
            }

            // Reached after a successful add or a caught exception, but not after a validation
            // return. After an exception the draft is therefore discarded while Save is enabled.
            SaveEnabled = true;
            ReceipeSettingObj = new ReceipeProd();
        }                

        /// <summary>
        /// Answering No returns the buttons to the Selected state. Answering Yes does nothing
        /// further in this method.
        /// </summary>
        public override void EditMethod(object obj)
        {
            if (MessageBox.Show("Are u going to edit the record ?", "Alert", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                SetAction(ButtonAction.Selected, null);
                return;
            }
        }

        /// <summary>
        /// Refuses an empty recipe. For example, cost ratios of 60 and 30 (total 90) block the save
        /// only when no row has an Entry_Qty and GblEnableServiceCharge is 0. Any yield-scaled row,
        /// or the other setting, lets a total other than 100 through. _action then picks insert or
        /// update; any other action saves nothing.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            if (ReceipeAddList.Count == 0)
            {
                MessageBox.Show("Please add Receipe Items first.", "Receipe Setting", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if(ReceipeAddList.Sum(x => x.CostRatio) != 100)
            {
                if (ReceipeAddList.Sum(x => x.Entry_Qty) == 0 && GlobalSetting.GblEnableServiceCharge == 0)
                {
                    MessageBox.Show("Total Cost Ratio of Receipe Items added is not 100% .", "Receipe Setting", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }

            if (_action == ButtonAction.New)
            {
                SaveRecord();

                return;
            }
            if (_action == ButtonAction.Edit)
            {
                UpdateRecord();
            }
        }

        /// <summary>
        /// Clears the recipe, the draft and the selections. SelectedReceipeItem is nulled before
        /// SelectedItem, whose setter returns early on null and does not touch the header.
        /// Resetting ShowChoiceItem reloads the product list.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            ReceipeAddList = new ObservableCollection<ReceipeProd>();
            ReceipeSettingObj = new ReceipeProd();
            SelectedReceipeItem = null;
            SelectedItem = null;
            ShowChoiceItem = false;
            EnableChoiceCount = false;
            return false;
        }

        /// <summary>
        /// Replaces the whole recipe in one transaction. It logs the deletes, updates FACTOR,
        /// deletes every RECEIPEPROD row for the ENO, inserts each row in ReceipeAddList again, and
        /// then writes the new total cost to the menu item. On commit the screen is reset through
        /// ExecuteUndo.
        /// </summary>
        void UpdateRecord()
        {
            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            try
            {
                using (SqlConnection CN = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    using (var cmd = CN.CreateCommand())
                    {
                        CN.Open();
                        cmd.Connection = CN;
                        var transaction = CN.BeginTransaction();
                        try
                        {
                            // The log entries are written through the same transaction, before the
                            // rows are deleted.
                            ActivityLog.LogTransaction(GlobalClass.CurUser.UNAME, "RECEIPEMAIN", ActivityLog.LogActionType.Delete, " ENO='" + SelectedReceipeItem.ENO.ToString() + "'", transaction);
                            ActivityLog.LogTransaction(GlobalClass.CurUser.UNAME, "RECEIPEPROD", ActivityLog.LogActionType.Delete, " ENO='" + SelectedReceipeItem.ENO.ToString() + "'", transaction);
                            ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME, transaction, Session.SessionId, "RECEIPE SETTING", "EDIT", "", SelectedReceipeItem.ENO.ToString(), "");

                            cmd.Transaction = transaction;
                            cmd.CommandText = "UPDATE RECEIPEMAIN SET FACTOR=@FACTOR WHERE ENO='" + SelectedReceipeItem.ENO.ToString() + "'";
                            // A FACTOR of 0 is stored as 1, and any other value is written
                            // unchanged.
                            cmd.Parameters.AddWithValue("@FACTOR", SelectedReceipeItem.FACTOR == 0 ? 1 : SelectedReceipeItem.FACTOR);
                            cmd.ExecuteNonQuery();
                            cmd.CommandText = "DELETE FROM RECEIPEPROD WHERE ENO='" + SelectedReceipeItem.ENO.ToString() + "' ";
                            cmd.ExecuteNonQuery();

                            foreach (var item in ReceipeAddList)
                            {
                                // The command object is reused, so parameters from the previous
                                // statement or row are cleared before this row's set is added
                                // under the same names.
                                cmd.Parameters.Clear();
                                cmd.CommandText = "INSERT INTO RECEIPEPROD(ENO,RMCODE,QTY,SNO,IsTakeAwayItem,ChoiceCount,IsChoiceItem,CostRatio,Entry_Qty,Yield,SubItem) " +
                                    "VALUES(@ENO,@RMCODE,@QTY,@SNO,@IsTakeAwayItem,@ChoiceCount,@IsChoiceItem,@CostRatio,@Entry_Qty,@Yield,@SubItem)";
                                cmd.Parameters.AddWithValue("@ENO", SelectedReceipeItem.ENO);
                                cmd.Parameters.AddWithValue("@RMCODE", item.RMCODE);
                                cmd.Parameters.AddWithValue("@QTY", item.QTY);
                                cmd.Parameters.AddWithValue("@SNO", item.SNO);
                                cmd.Parameters.AddWithValue("@IsTakeAwayItem", item.IsTakeAwayItem);
                                cmd.Parameters.AddWithValue("@ChoiceCount", item.ChoiceCount);
                                cmd.Parameters.AddWithValue("@IsChoiceItem", item.IsChoiceItem);
                                // The screen holds CostRatio as a percentage, but it is stored as
                                // a fraction. For example, 25 is written as 0.25. LoadDataGrid
                                // multiplies by 100 when the rows are loaded again.
                                cmd.Parameters.AddWithValue("@CostRatio", item.CostRatio / 100);
                                cmd.Parameters.AddWithValue("@Entry_Qty", item.Entry_Qty);
                                cmd.Parameters.AddWithValue("@Yield", item.Yield);
                                // A null SubItem becomes an empty string before it is bound, and
                                // the change is kept on the list item itself.
                                if (item.SubItem == null)
                                    item.SubItem = string.Empty;

                                cmd.Parameters.AddWithValue("@SubItem", item.SubItem);

                                cmd.ExecuteNonQuery();
                            }
                            // The total goes into MENUITEM.CRATE. LoadDataGrid uses CRATE as RATE
                            // when it is non-zero, so this recipe's cost becomes the rate whenever
                            // this menu item appears as an ingredient elsewhere.
                            var totalCost = ReceipeAddList.Sum(x => x.AMOUNT);
                            cmd.Parameters.Clear();
                            cmd.CommandText = "UPDATE MENUITEM SET CRATE = @CRATE where mcode = @MCODE";
                            cmd.Parameters.AddWithValue("@CRATE", totalCost);
                            cmd.Parameters.AddWithValue("@MCODE", (object)SelectedReceipeItem.MCODE ?? DBNull.Value);
                            cmd.ExecuteNonQuery();
                            transaction.Commit();
                            MessageBox.Show("Menuitem details is updated successfully..", "Save Data", MessageBoxButton.OK, MessageBoxImage.Information);
                            ExecuteUndo(null);
                        }
                        catch (SqlException sex)
                        {
                            // Only SQL errors roll back here. Other exceptions show a message
                            // without calling Rollback.
                            if (CN != null)
                                transaction.Rollback();
                            MessageBox.Show(sex.Number.ToString() + " : " + sex.Message, "SQL Server Error", MessageBoxButton.OK, MessageBoxImage.Stop);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "Execution Error", MessageBoxButton.OK, MessageBoxImage.Stop);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Execution Error", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        /// <summary>
        /// Inserts the recipe under a newly allocated ENO. It first deletes any header stored for
        /// the current ENO when rows exist for it, and any header for the same menu item, so each
        /// MCODE keeps one header. Then it inserts the header, every row and the CRATE update,
        /// commits and resets the screen.
        /// </summary>
        void SaveRecord()
        {
            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            try
            {
                using (SqlConnection CN = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    using (var cmd = CN.CreateCommand())
                    {
                        CN.Open();
                        cmd.Connection = CN;
                        var transaction = CN.BeginTransaction();
                        try
                        {
                            ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME, transaction, Session.SessionId, "RECEIPE SETTING", "NEW", "", SelectedReceipeItem.ENO.ToString(), "");

                            cmd.Transaction = transaction;
                            cmd.CommandText = $"if exists(select * from RECEIPEPROD where ENO={SelectedReceipeItem.ENO}) delete from RECEIPEMAIN where ENO={SelectedReceipeItem.ENO}";     
                            cmd.ExecuteNonQuery();
                            cmd.CommandText = "if exists(select * from RECEIPEMAIN where MCODE=@MCODE) delete from RECEIPEMAIN where MCODE=@MCODE";
                            cmd.Parameters.AddWithValue("@MCODE", (object)SelectedReceipeItem.MCODE ?? DBNull.Value);
                            cmd.ExecuteNonQuery();
                            // The parameters are cleared because the scalar query takes none and
                            // the header insert adds @MCODE again.
                            cmd.Parameters.Clear();
                            // Takes the next ENO as the highest stored value plus one. For
                            // example, 41 gives 42, and an empty table gives ISNULL(NULL,0) + 1 =
                            // 1. The new value is written into SelectedReceipeItem, so the header
                            // and every row below use it.
                            cmd.CommandText = $"SELECT ISNULL(MAX(ENO),0) + 1 ENO FROM RECEIPEMAIN";
                            SelectedReceipeItem.ENO = cmd.ExecuteScalar().ToInteger();
                            cmd.CommandText = "INSERT INTO RECEIPEMAIN(ENO,FACTOR,MCODE) VALUES(@ENO,@FACTOR,@MCODE)";
                            cmd.Parameters.AddWithValue("@ENO", SelectedReceipeItem.ENO);
                            // As in UpdateRecord, a FACTOR of 0 is written as 1.
                            cmd.Parameters.AddWithValue("@FACTOR", SelectedReceipeItem.FACTOR == 0 ? 1 : SelectedReceipeItem.FACTOR);
                            cmd.Parameters.AddWithValue("@MCODE", SelectedReceipeItem.MCODE);
                            cmd.ExecuteNonQuery();
                            foreach (var item in ReceipeAddList)
                            {
                                cmd.Parameters.Clear();
                                cmd.CommandText = "INSERT INTO RECEIPEPROD(ENO,RMCODE,QTY,SNO,IsTakeAwayItem,ChoiceCount,IsChoiceItem,CostRatio,Entry_Qty,Yield,SubItem) " +
                                    "VALUES(@ENO,@RMCODE,@QTY,@SNO,@IsTakeAwayItem,@ChoiceCount,@IsChoiceItem,@CostRatio,@Entry_Qty,@Yield,@SubItem)";
                                cmd.Parameters.AddWithValue("@ENO", SelectedReceipeItem.ENO);
                                cmd.Parameters.AddWithValue("@RMCODE", item.RMCODE);
                                cmd.Parameters.AddWithValue("@QTY", item.QTY);
                                cmd.Parameters.AddWithValue("@SNO", item.SNO);
                                cmd.Parameters.AddWithValue("@IsTakeAwayItem", item.IsTakeAwayItem);
                                cmd.Parameters.AddWithValue("@ChoiceCount", item.ChoiceCount);
                                cmd.Parameters.AddWithValue("@IsChoiceItem", item.IsChoiceItem);
                                cmd.Parameters.AddWithValue("@CostRatio", item.CostRatio / 100);
                                cmd.Parameters.AddWithValue("@Entry_Qty", item.Entry_Qty);
                                cmd.Parameters.AddWithValue("@Yield", item.Yield);
                                if(item.SubItem == null)
                                    item.SubItem = string.Empty;

                                cmd.Parameters.AddWithValue("@SubItem", item.SubItem);
                                cmd.ExecuteNonQuery();
                            }

                            var totalCost = ReceipeAddList.Sum(x => x.AMOUNT);
                            cmd.Parameters.Clear();
                            cmd.CommandText = "UPDATE MENUITEM SET CRATE = @CRATE where mcode = @MCODE";
                            cmd.Parameters.AddWithValue("@CRATE", totalCost);
                            cmd.Parameters.AddWithValue("@MCODE", (object)SelectedReceipeItem.MCODE ?? DBNull.Value);
                            cmd.ExecuteNonQuery();
                           
                            transaction.Commit();
                            MessageBox.Show("Menuitem Details is Saved successfully..", "Save Data", MessageBoxButton.OK, MessageBoxImage.Information);
                            ExecuteUndo(null);
                        }
                        catch (SqlException sex)
                        {
                            if (CN != null)
                                transaction.Rollback();
                            MessageBox.Show(sex.Number.ToString() + " : " + sex.Message, "SQL Server Error", MessageBoxButton.OK, MessageBoxImage.Stop);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "Execution Error", MessageBoxButton.OK, MessageBoxImage.Stop);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Execution Error", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        /// <summary>
        /// Requires a selected menu item with a non-zero FACTOR. If RECEIPEMAIN already holds a
        /// header with this ENO, the user is asked whether to edit it, and Yes reloads its rows. If
        /// no header is found, nothing more happens here.
        /// </summary>
        public override void NewMethod(object obj)
        {
            try
            {
                if (SelectedReceipeItem == null)
                {
                    MessageBox.Show("Please select the menuitem first to continue...", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning); return;
                }

                if (SelectedReceipeItem.FACTOR == 0)
                {
                    MessageBox.Show("Factor cannot be 0. Please enter the factor", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning);
                    obj = new string('f', 2); return;
                }

                using (SqlConnection CN = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    using (var cmd = CN.CreateCommand())
                    {
                        CN.Open();
                        cmd.CommandText = "SELECT ENO FROM RECEIPEMAIN WHERE ENO ='" + SelectedReceipeItem.ENO.ToString() + "' ";
                        var reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            if (reader["ENO"].ToInteger() == SelectedReceipeItem.ENO)
                            {
                                if (MessageBox.Show("Item is already in the list. Do you want to edit the list?", "Alert", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                                    return;
                                LoadDataGrid(null);
                                return;
                            }
                        }
                        reader.Close();
                    }                    
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Receipe Setting", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Moves the picked grid row into the form so it can be edited and added again. The full
        /// list of both item types is loaded so the row's raw item can be found whatever filter was
        /// active.
        /// </summary>
        public virtual void ExecuteGridLoad(object obj)
        {
            ReceipeSettingObj = SelectedReceipeRow.Clone() as ReceipeProd;
            SelectedSubItem = new YieldDetail();
            if (ReceipeSettingObj == null) return;
            RawItemList = LoadAllProductList();
            SelectedItem = RawItemList.AsList().Find(x => x.MCODE == SelectedReceipeRow.RMCODE);
            // Setting this flag reloads RawItemList through LoadProductList. When it is true, that
            // reload also nulls SelectedItem, so SelectedItem is looked up again in the reloaded
            // list.
            ShowChoiceItem = ReceipeSettingObj.IsChoiceItem == 1;
            SelectedItem = RawItemList.AsList().Find(x => x.MCODE == SelectedReceipeRow.RMCODE);
            // Shows the amount as typed rather than the scaled one. For example, a row with QTY
            // 62.5 and Entry_Qty 50 shows 50, and adding it again with Yield 80 gives 62.5 back.
            ReceipeSettingObj.QTY = SelectedReceipeRow.Entry_Qty > 0 ? SelectedReceipeRow.Entry_Qty : SelectedReceipeRow.QTY;
            SelectedSubItem = SubItemList.FirstOrDefault(x => x.SubItem == ReceipeSettingObj.SubItem);
            // The grid row already holds the percentage the screen works in, so a stored
            // 0.25 shows as 25. SaveRecord and UpdateRecord divide it again on save.
            ReceipeSettingObj.CostRatio = SelectedReceipeRow.CostRatio;
            // The row is taken out of the list so that adding it again does not fail the duplicate
            // check in ExecuteAdd.
            ReceipeAddList.Remove(SelectedReceipeRow);
            OnPropertyChanged("TotalCost");
            OnPropertyChanged("UnitCost");
        }

        /// <summary>
        /// The LEFT JOIN lists menu items that have no recipe yet. For those, ENO comes back as 0
        /// through ISNULL and FACTOR as null. GblEnableServiceCharge chooses between the two PTYPE
        /// filters.
        /// </summary>
        void LoadReceipeItemList()
        {
            try
            {
                using (SqlConnection CN = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    if(GlobalSetting.GblEnableServiceCharge == 0)
                    {
                        string sql = @"SELECT MI.MCODE, MI.MENUCODE, MI.DESCA, ISNULL(RM.ENO, 0) ENO, RM.FACTOR, MI.PTYPE FROM MENUITEM MI 
                                        LEFT JOIN RECEIPEMAIN AS RM ON MI.MCODE=RM.MCODE WHERE MI.PTYPE IN (0)  AND MI.TYPE='A' AND MI.ISACTIVE = 1 AND MI.DISCONTINUE NOT IN(1,2)";
                        ReceipeItemList = new ObservableCollection<ReceipeSetting>(CN.Query<ReceipeSetting>(sql));
                    }
                    else
                    {
                        string sql = @"SELECT MI.MCODE, MI.MENUCODE, MI.DESCA, ISNULL(RM.ENO, 0) ENO, RM.FACTOR, MI.PTYPE FROM MENUITEM MI 
                                        LEFT JOIN RECEIPEMAIN AS RM ON MI.MCODE=RM.MCODE WHERE MI.PTYPE IN (10, 5, 9)  AND MI.TYPE='A' AND MI.ISACTIVE = 1 AND MI.DISCONTINUE NOT IN(1,2)";
                        ReceipeItemList = new ObservableCollection<ReceipeSetting>(CN.Query<ReceipeSetting>(sql));
                    }                    
                }
            }
            catch (SqlException sex)
            {
                MessageBox.Show(sex.Number.ToString() + " : " + sex.Message, "SQL Server Error", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Execution Error", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        /// <summary>
        /// Chooses one of three queries. Choice mode lists TYPE 'G' items except PTYPE 10 and
        /// clears both selections. Otherwise, setting 0 lists TYPE 'A' items with PTYPE below 10,
        /// joined to their recipe header, while any other setting uses a fixed PTYPE list. Errors
        /// are shown as messages and the previous list is kept.
        /// </summary>
        void LoadProductList()
        {
            try
            {
                using (SqlConnection CN = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    string sql = "";
                    if (ShowChoiceItem)
                    {
                        EnableChoiceCount = true;
                        sql = @" SELECT BASEUNIT UNIT, MCODE, MENUCODE, DESCA,PRATE_A PRATE,RATE_A RATE, PTYPE FROM MENUITEM WHERE PTYPE <> 10 AND TYPE='G' AND ISACTIVE = 1 AND DISCONTINUE NOT IN(1,2)";
                        RawItemList = new ObservableCollection<Item>(CN.Query<Item>(sql));
                        SelectedItem = null;
                        SelectedSubItem = null;
                    }
                    else
                    {                      
                        EnableChoiceCount = false;
                        // ReceipeSettingObj must be non-null here. Each caller shown assigns a
                        // draft before this runs.
                        ReceipeSettingObj.ChoiceCount = 0;
                        if(GlobalSetting.GblEnableServiceCharge == 0)
                        {
                            sql = @"SELECT MI.BASEUNIT UNIT, MI.MCODE, MI.MENUCODE, MI.DESCA, MI.PRATE_A PRATE, MI.RATE_A RATE, RM.ENO, RM.FACTOR, MI.PTYPE FROM MENUITEM MI 
                                        LEFT JOIN RECEIPEMAIN AS RM ON MI.MCODE=RM.MCODE WHERE MI.PTYPE < 10 AND  MI.TYPE='A' AND MI.ISACTIVE = 1 AND MI.DISCONTINUE NOT IN(1,2)";
                        }
                        else
                        {
                            // Adds 0 to the IN list. For example, with ShowInventoryItem true the
                            // filter becomes "PTYPE IN (0,1, 5, 9)", and with it false it becomes
                            // "PTYPE IN (1, 5, 9)".
                            string pType = ShowInventoryItem ? "0," : "";
                            sql = $"SELECT BASEUNIT UNIT, MCODE, MENUCODE, DESCA,PRATE_A PRATE,RATE_A RATE, PTYPE FROM MENUITEM WHERE PTYPE IN ({pType}1, 5, 9) AND TYPE='A' AND ISACTIVE = 1 AND DISCONTINUE NOT IN(1,2)";
                        }
                        RawItemList = new ObservableCollection<Item>(CN.Query<Item>(sql));  
                    }
                }
            }
            catch (SqlException sex)
            {
                MessageBox.Show(sex.Number.ToString() + " : " + sex.Message, "SQL Server Error", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Execution Error", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        /// <summary>
        /// Assigns RawItemList as well as returning it, so the caller gets the same instance the
        /// view binds to. Both TYPE 'A' and TYPE 'G' items are included.
        /// </summary>
        ObservableCollection<Item> LoadAllProductList()
        {
            using (SqlConnection CN = new SqlConnection(GlobalClass.DataConnectionString))
            {
                
                string sql = @"SELECT BASEUNIT UNIT, MCODE, MENUCODE, DESCA,PRATE_A PRATE,RATE_A RATE, PTYPE FROM MENUITEM WHERE TYPE IN ('A','G') AND ISACTIVE = 1 AND DISCONTINUE NOT IN(1,2)";
                RawItemList = new ObservableCollection<Item>(CN.Query<Item>(sql));
                return RawItemList;
            }
        }

        int GetChoiceCount(string RMCODE)
        {
            using (SqlConnection CN = new SqlConnection(GlobalClass.DataConnectionString))
            {
                return CN.ExecuteScalar<int>("select ChoiceCount from RECEIPEPROD where RMCODE = @RMCODE", new { RMCODE = RMCODE });
            }
        }

        /// <summary>
        /// Replaces ReceipeAddList with the stored rows for the selected ENO, which discards any
        /// rows not yet saved. The RIGHT JOIN keeps every recipe row even when its menu item is
        /// missing, and RATE falls back to PRATE_A when CRATE is null or 0. The buttons switch to
        /// Selected only when at least one row comes back.
        /// </summary>
        void LoadDataGrid(object obj)
        {
            if (SelectedReceipeItem == null) return;

            using (SqlConnection CN = new SqlConnection(GlobalClass.DataConnectionString))
            {
                string sql = string.Format(@"SELECT  MI.BASEUNIT,MI.MENUCODE, MI.DESCA,RP.QTY,CASE WHEN ISNULL(MI.CRATE,0)=0 THEN MI.PRATE_A ELSE MI.CRATE END RATE,RP.ENO,RP.ChoiceCount,RP.SNO,RP.RMCODE,RP.IsTakeAwayItem,RP.CostRatio * 100 CostRatio, " +
                        "RP.Entry_Qty, RP.Yield, RP.SubItem, RP.IsChoiceItem FROM MENUITEM MI " +
                                                    "RIGHT JOIN RECEIPEPROD RP ON MI.MCODE = RP.RMCODE " +
                                                    "WHERE RP.ENO = '{0}'", SelectedReceipeItem.ENO);
                ReceipeAddList = new ObservableCollection<ReceipeProd>(CN.Query<ReceipeProd>(sql));
            }
            if (ReceipeAddList.Count > 0)
            {
                SetAction(ButtonAction.Selected);
            }
            OnPropertyChanged("TotalCost");
            OnPropertyChanged("UnitCost");
        }

        /// <summary>
        /// Prints the recipe report for the selected menu item's code, so SelectedReceipeItem must
        /// be set.
        /// </summary>
        public override void PrintMethod(object obj)
        {
            PrintRdlcHelper.PrintRdlTIBill(SelectedReceipeItem.MCODE, "", "", "", "", VoucherTypeEnum.Receipe, false, "Invoice");
        }

        /// <summary>
        /// After the import, both lists are queried again so new recipe headers and items appear.
        /// </summary>
        protected override void ExecuteImport(object obj)
        {
            var Import = new ReceipeImportViewModel() { };
            Import.ImportReceipe();
            LoadReceipeItemList();
            LoadProductList();
        }

        private void ExecuteDownload(object obj)
        {
            var Import = new ReceipeImportViewModel() { };
            Import.ExecuteDownload();
        }

        /// <summary>
        /// Loads the active yield rows for one raw item. An empty result makes the sub item
        /// optional in ExecuteAdd, and a chosen sub item's Yield drives the quantity scaling there.
        /// </summary>
        void GetSubItemList(string MCODE)
        {
            using (SqlConnection CN = new SqlConnection(GlobalClass.DataConnectionString))
            {
                SubItemList = CN.Query<YieldDetail>("select * from menuitem_yield where mcode = @MCODE and ISACTIVE = 1", new { MCODE = MCODE }).ToObservableCollection();
            }
        }
    }
}
