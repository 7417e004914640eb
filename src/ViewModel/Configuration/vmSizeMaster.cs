/*
 * Edits one size group and its sizes, kept in memory as sizeGroup plus sizeList and stored in the
 * ProductSizeGroup and ProductSize tables. Sizes are entered in the size buffer, checked by
 * ExecuteAdd and copied into sizeList, while the Edit and Remove commands take a selected entry
 * out again. LoadMethod reads a group and its sizes by id, NewMethod clears the form and shows the
 * next group id, and SaveMethod writes the group and replaces its sizes in one transaction.
 * UndoMethod resets the three properties, and the constructor calls it so none is null.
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

namespace POS.ViewModel.Configuration
{
    internal class vmSizeMaster : BaseViewModel
    {
        /// <summary>
        /// Values cast to short and stored in FocusedElement after a failed check or an add; the
        /// number itself is what the view gets.
        /// </summary>
        private enum SizeMasterFocusElement
        {
            GroupId = 1,
            GroupName = 2,
            SizeCode = 3,
            SizeName = 4
        }

        private TSizeGroup _TSizeGroup;
        public TSizeGroup sizeGroup
        {
            get { return _TSizeGroup; }
            set { _TSizeGroup = value; OnPropertyChanged("sizeGroup"); }
        }

        /// <summary>
        /// Edit buffer for the size being typed. It is replaced by a fresh TSize after each
        /// successful add, and the Edit command loads a selected entry into it.
        /// </summary>
        private TSize _size;
        public TSize size
        {
            get { return _size; }
            set { _size = value; OnPropertyChanged("size"); }
        }


        private ObservableCollection<TSize> _sizeList;
        /// <summary>
        /// Sizes of the current group, held only in memory until SaveMethod. Whole-collection
        /// replacement by UndoMethod and LoadMethod raises the notification the bindings need.
        /// </summary>
        public ObservableCollection<TSize> sizeList
        {
            get { return _sizeList; }
            set { _sizeList = value; OnPropertyChanged("sizeList"); }
        }

        private TSize _SelectedItem;
        public TSize SelectedItem
        {
            get { return _SelectedItem; }
            set { _SelectedItem = value; OnPropertyChanged("SelectedItem"); }
        }



        /// <summary>
        /// Builds a new RelayCommand on each read, passing the command parameter to DeleteSize; it
        /// can run whenever an item is selected.
        /// </summary>
        public RelayCommand DeleteSizeCommand
        {
            get
            {
                return new RelayCommand(DeleteSize, Can_DelExecute);
            }
        }

        /// <summary>
        /// Uses the same DeleteSize handler as the delete command; the parameter string picks the
        /// branch, and Can_EditExecute gates it.
        /// </summary>
        public RelayCommand EditSizeCommand
        {
            get
            {
                return new RelayCommand(DeleteSize, Can_EditExecute);
            }
        }

        /// <summary>
        /// UndoMethod runs first so that size, sizeGroup and sizeList exist before ExecuteAdd or
        /// any binding uses them.
        /// </summary>
        public vmSizeMaster()
        {
            AddCommand = new RelayCommand(ExecuteAdd);
            UndoMethod(null);
            SetAction(ButtonAction.View);
        }

        /// <summary>
        /// Checks the buffer against the in-memory list and appends a copy, without touching the
        /// database. Example: name "XL" with no code gets code "XL", and it is refused if any entry
        /// already has code "XL" or name "XL" (exact, case-sensitive match).
        /// </summary>
        private void ExecuteAdd(object obj)
        {
            if (string.IsNullOrEmpty(size.SizeCode))
            {
                size.SizeCode = size.SizeName;
            }

            // Only reached when both fields were empty, because an empty code was just filled from
            // the name.
            if (string.IsNullOrEmpty(size.SizeCode))
            {
                MessageBox.Show("Size Code is not entered. Please enter color code and try again", "Size Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                FocusedElement = (short)SizeMasterFocusElement.SizeCode;
                return;
            }

            if (string.IsNullOrEmpty(size.SizeName))
            {
                MessageBox.Show("Size Name is not entered. Please enter size name and try again", "Size Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                FocusedElement = (short)SizeMasterFocusElement.SizeName;
                return;
            }

            if (sizeList.Any(x => x.SizeCode == size.SizeCode))
            {
                MessageBox.Show("Size Code is already added. Please change size code and try again", "Size Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                FocusedElement = (short)SizeMasterFocusElement.SizeCode;
                return;
            }

            if (sizeList.Any(x => x.SizeName == size.SizeName))
            {
                MessageBox.Show("Size is already added. Please change size and try again", "Size Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                FocusedElement = (short)SizeMasterFocusElement.SizeName;
                return;
            }

            // A copy is stored so that resetting the buffer next does not change the listed entry.
            sizeList.Add(new TSize()
            {
                SizeCode = size.SizeCode,
                SizeName = size.SizeName
            });
            size = new TSize();
            // Focus returns to the name field, since the code may be left blank and defaulted from
            // the name.
            FocusedElement = (short)SizeMasterFocusElement.SizeName;

        }

        /// <summary>
        /// Resets the form, then shows the next group number in GroupId. In New mode SaveMethod
        /// computes the id again inside its transaction, so the saved value may differ.
        /// </summary>
        public override void NewMethod(object obj)
        {
            try
            {
                UndoMethod(null);
                using (var dbConnection = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    // Numeric conversion makes ids "9" and "12" give 13 instead of a text maximum
                    // of "9". With no rows the result is ISNULL(NULL, 0) + 1 = 1, and a
                    // non-numeric Id makes the query fail into the catch.
                    sizeGroup.GroupId = dbConnection.ExecuteScalar<string>("SELECT ISNULL(MAX(CONVERT(INT,Id)), 0) + 1 FROM ProductSizeGroup");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Size Master", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// New objects replace the old ones so each property raises its own change notification.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            sizeGroup = new TSizeGroup();
            size = new TSize();
            sizeList = new ObservableCollection<TSize>();
            return false;
        }

        /// <summary>
        /// obj carries the group id, and its ToString() is the parameter for both queries. A null
        /// obj throws and is reported by the catch.
        /// </summary>
        public override void LoadMethod(object obj)
        {
            try
            {
                using (var dbConnection = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    TSizeGroup GetsizeGroup = dbConnection.QueryFirstOrDefault<TSizeGroup>("SELECT Id GroupId, GroupName FROM ProductSizeGroup WHERE Id = @GroupId", new { GroupId = obj.ToString() });
                    // An unknown id leaves the current form untouched.
                    if (GetsizeGroup == null)
                    {
                        MessageBox.Show("Invalid Group Id", "Size Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    sizeGroup = GetsizeGroup;
                    // SELECT * depends on Dapper mapping ProductSize columns to TSize properties
                    // by name.
                    sizeList = new ObservableCollection<TSize>(dbConnection.Query<TSize>("SELECT * FROM ProductSize WHERE GroupId = @GroupId", new { GroupId = obj.ToString() }).ToList());
                    SetAction(ButtonAction.EditWithOld_DeleteAndAdd);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Size Master", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Proceeds only on Yes. Every statement runs in one transaction, and leaving early or
        /// throwing disposes it uncommitted, which rolls it back.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            try
            {
                if (MessageBox.Show("You are going to Save Size Master data. Do you want to proceed?", "Size Master", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    using (var dbConnection = new SqlConnection(ConnectionDbInfo.ConnectionString))
                    {
                        dbConnection.Open();
                        using (var Tran = dbConnection.BeginTransaction())
                        {
                            // Another group with the same name blocks the save, and excluding the
                            // current Id lets an edited group keep its own name.
                            if (dbConnection.ExecuteScalar<int>("SELECT COUNT(*) FROM ProductSizeGroup WHERE GroupName = @GroupName AND Id <> @GroupId", sizeGroup, Tran) > 0)
                            {
                                MessageBox.Show("Entered Group Name already exists. Enter new name and try again.", "Size Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                                FocusedElement = (short)SizeMasterFocusElement.GroupName;
                                return;
                            }

                            // In Edit mode the existing sizes are removed so sizeList can be
                            // written back as the full new set.
                            if (_action.Mode() == ButtonAction.Edit)
                            {
                                dbConnection.Execute("DELETE FROM ProductSize WHERE GroupId = @GroupId", sizeGroup, Tran);
                            }

                            if (_action.Mode() == ButtonAction.New)
                            {
                                // The id is recomputed in the transaction with the same numeric
                                // MAX + 1 rule, overwriting whatever NewMethod displayed.
                                sizeGroup.GroupId = dbConnection.ExecuteScalar<string>("SELECT ISNULL(MAX(CONVERT(INT,Id)), 0) + 1 FROM ProductSizeGroup", null, Tran);
                                dbConnection.Execute("INSERT INTO ProductSizeGroup(Id, GroupName) VALUES (@GroupId, @GroupName)", sizeGroup, Tran);
                            }
                            else
                            {
                                dbConnection.Execute("UPDATE ProductSizeGroup SET GroupName = @GroupName WHERE Id = @GroupId", sizeGroup, Tran);
                            }

                            // Dapper executes the insert once per element, all under the group's
                            // id. An empty sizeList inserts no rows.
                            dbConnection.Execute("INSERT INTO ProductSize(GroupId, SizeCode, SizeName) VALUES (@GroupId, @SizeCode, @SizeName)", sizeList.Select(x => new { GroupId = sizeGroup.GroupId, x.SizeCode, x.SizeName }).ToList(), Tran);
                            Tran.Commit();
                        }

                        MessageBox.Show("Size Master saved successfully", "Size Master", MessageBoxButton.OK, MessageBoxImage.Information);
                        SetAction(ButtonAction.View);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Size Master", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Deletes the group with sizeGroup.GroupId once confirmed; the on-screen data is not
        /// cleared, only the action state changes.
        /// </summary>
        public override void DeleteMethod(object obj)
        {
            try
            {
                if (MessageBox.Show("You are going to delete selected Size Master. Do you want to proceed?", "SizeMaster", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    using (var dbConnection = new SqlConnection(ConnectionDbInfo.ConnectionString))
                    {
                        dbConnection.Open();
                        using (var Tran = dbConnection.BeginTransaction())
                        {
                            // Sizes are removed before the group so none are left under a deleted
                            // id, and both deletes succeed or fail together.
                            dbConnection.Execute("DELETE FROM ProductSize WHERE GroupId = @GroupId", sizeGroup, Tran);
                            dbConnection.Execute("DELETE FROM ProductSizeGroup WHERE Id = @GroupId", sizeGroup, Tran);
                            Tran.Commit();
                        }
                    }

                    MessageBox.Show("Size Master deleted successfully", "Size Master", MessageBoxButton.OK, MessageBoxImage.Information);
                    SetAction(ButtonAction.View);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Size Master", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// "Remove" drops SelectedItem; "Edit" moves it into the size buffer and drops it, so it
        /// returns to the list only through ExecuteAdd. Any other parameter is ignored.
        /// </summary>
        private void DeleteSize(object obj)
        {
            try
            {
                using (new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    if (obj.ToString() == "Remove")
                    {
                        sizeList.Remove(SelectedItem);
                    }
                    else if (obj.ToString() == "Edit")
                    {
                        // The buffer now shares the object the list held; ExecuteAdd later stores
                        // a copy of it.
                        size = SelectedItem;
                        sizeList.Remove(SelectedItem);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        public bool Can_DelExecute(object Par)
        {
            if (SelectedItem == null)
            {
                return false;
            }
            return (true);
        }
        /// <summary>
        /// Edit needs a selection and an unchanged buffer, judged by GlobalClass.CompareObject
        /// against a fresh TSize, so loading the selected entry cannot overwrite input already
        /// typed.
        /// </summary>
        private bool Can_EditExecute(object obj)
        {
            if (SelectedItem == null)
            {
                return false;
            }
            if (!GlobalClass.CompareObject(size, new TSize()))
            {
                return false;
            }
            return true;
        }


    }
}
