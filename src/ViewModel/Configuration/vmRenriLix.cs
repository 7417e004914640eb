/*
 * Edits one color group and its colors, held in memory as colorGroup plus colorList and stored in
 * the ProductColorGroup and ProductColor tables. Colors are typed into the color buffer, checked
 * by ExecuteAdd and copied into colorList. The Edit and Remove list commands take a selected entry
 * back out of the list. LoadMethod fills the group and list by id, NewMethod clears everything and
 * shows the next group id, and SaveMethod writes the group and replaces its colors in one
 * transaction. UndoMethod resets all three properties, and the constructor calls it so they are
 * non-null before any command runs.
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
    internal class vmRenriLix : BaseViewModel
    {
        /// <summary>
        /// Values stored in FocusedElement, cast to short, after a failed check or an add; the
        /// numbers themselves are what the view receives, so changing them changes which field is
        /// targeted.
        /// </summary>
        private enum RenriLixFocusElement
        {
            GroupId = 1,
            GroupName = 2,
            ColorCode = 3,
            ColorName = 4
        }

        private TColorGroup _TColorGroup;


        /// <summary>
        /// Edit buffer for the color being entered. ExecuteAdd reads it and replaces it with a
        /// fresh TColor after a successful add, and the Edit command loads a selected list entry
        /// into it.
        /// </summary>
        private TColor _color;
        public TColor color
        {
            get { return _color; }
            set { _color = value; OnPropertyChanged("color"); }
        }

        public TColorGroup colorGroup
        {
            get { return _TColorGroup; }
            set
            {
                _TColorGroup = value;
                OnPropertyChanged("colorGroup");
            }
        }

        private ObservableCollection<TColor> _colorList;
        /// <summary>
        /// Colors of the current group, held only in memory until SaveMethod. UndoMethod and
        /// LoadMethod replace the whole collection, and the setter's notification makes bindings
        /// pick up the new instance.
        /// </summary>
        public ObservableCollection<TColor> colorList
        {
            get { return _colorList; }
            set { _colorList = value; OnPropertyChanged("colorList"); }
        }
        private TColor _SelectedItem;
        public TColor SelectedItem
        {
            get { return _SelectedItem; }
            set { _SelectedItem = value; OnPropertyChanged("SelectedItem"); }
        }

        /// <summary>
        /// A new RelayCommand is built on every read; the command parameter is passed through to
        /// DeleteColor, and the can-execute check only needs a selected item.
        /// </summary>
        public RelayCommand DeleteColorCommand
        {
            get
            {
                return new RelayCommand(DeleteColor, Can_DelExecute);
            }
        }

        /// <summary>
        /// Shares DeleteColor with the delete command; the parameter string picks the branch, and
        /// Can_EditExecute gates it.
        /// </summary>
        public RelayCommand EditColorCommand
        {
            get
            {
                return new RelayCommand(DeleteColor, Can_EditExecute);
            }
        }

        /// <summary>
        /// UndoMethod runs first so that color, colorGroup and colorList are non-null before
        /// ExecuteAdd or any binding reads them.
        /// </summary>
        public vmRenriLix()
        {
            AddCommand = new RelayCommand(ExecuteAdd);
            UndoMethod(null);
            SetAction(ButtonAction.View);
        }

        /// <summary>
        /// Validates the buffer against the in-memory list and appends a copy; nothing reaches the
        /// database here. Example: name "Red" with an empty code gets code "Red", and it is refused
        /// if any listed entry already has code "Red" or name "Red" (exact, case-sensitive match).
        /// </summary>
        private void ExecuteAdd(object obj)
        {
            if (string.IsNullOrEmpty(color.ColorCode))
            {
                color.ColorCode = color.ColorName;
            }

            // Reached only when both code and name were empty, because the code was just defaulted
            // from the name.
            if (string.IsNullOrEmpty(color.ColorCode))
            {
                MessageBox.Show("Color Code is not entered. Please enter color code and try again", "RenriLix", MessageBoxButton.OK, MessageBoxImage.Warning);
                FocusedElement = (short)RenriLixFocusElement.ColorCode;
                return;
            }

            if (string.IsNullOrEmpty(color.ColorName))
            {
                MessageBox.Show("Color Name is not entered. Please enter color name and try again", "RenriLix", MessageBoxButton.OK, MessageBoxImage.Warning);
                FocusedElement = (short)RenriLixFocusElement.ColorName;
                return;
            }

            if (colorList.Any(x => x.ColorCode == color.ColorCode))
            {
                MessageBox.Show("Color Code is already added. Please change color code and try again", "RenriLix", MessageBoxButton.OK, MessageBoxImage.Warning);
                FocusedElement = (short)RenriLixFocusElement.ColorCode;
                return;
            }

            if (colorList.Any(x => x.ColorName == color.ColorName))
            {
                MessageBox.Show("Color is already added. Please change color and try again", "RenriLix", MessageBoxButton.OK, MessageBoxImage.Warning);
                FocusedElement = (short)RenriLixFocusElement.ColorName;
                return;
            }

            // A new TColor is added rather than the buffer itself, so replacing the buffer on the
            // next line leaves the stored entry untouched.
            colorList.Add(new TColor()
            {
                ColorCode = color.ColorCode,
                ColorName = color.ColorName
            });
            color = new TColor();
            // Focus goes back to the name field, since the code may be left blank and defaulted
            // from the name.
            FocusedElement = (short)RenriLixFocusElement.ColorName;

        }

        /// <summary>
        /// Clears the form, then fills GroupId with the next number for display. In New mode
        /// SaveMethod recomputes it inside its transaction, so the saved id can differ from this
        /// one.
        /// </summary>
        public override void NewMethod(object obj)
        {
            try
            {
                UndoMethod(null);
                using (var dbConnection = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    // CONVERT(INT, Id) makes the maximum numeric, so ids "2" and "10" give 11
                    // rather than a text maximum of "2". An empty table gives ISNULL(NULL, 0) + 1
                    // = 1. A non-numeric Id makes the query fail, and the catch shows the error.
                    colorGroup.GroupId = dbConnection.ExecuteScalar<string>("SELECT ISNULL(MAX(CONVERT(INT,Id)), 0) + 1 FROM ProductColorGroup");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "RenriLix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The objects are replaced rather than cleared, so each property raises its own
        /// notification and every bound control refreshes.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            colorGroup = new TColorGroup();
            color = new TColor();
            colorList = new ObservableCollection<TColor>();
            return false;
        }

        /// <summary>
        /// obj is the group id, and its ToString() value is the query parameter. A null obj throws,
        /// and the catch shows the error.
        /// </summary>
        public override void LoadMethod(object obj)
        {
            try
            {
                using (var dbConnection = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    TColorGroup GetcolorGroup = dbConnection.QueryFirstOrDefault<TColorGroup>("SELECT Id GroupId, GroupName FROM ProductColorGroup WHERE Id = @GroupId", new { GroupId = obj.ToString() });
                    // On an unknown id the current form stays as it was.
                    if (GetcolorGroup == null)
                    {
                        MessageBox.Show("Invalid Group Id", "RenriLix", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    colorGroup = GetcolorGroup;
                    // SELECT * relies on Dapper matching ProductColor column names to TColor
                    // properties.
                    colorList = new ObservableCollection<TColor>(dbConnection.Query<TColor>("SELECT * FROM ProductColor WHERE GroupId = @GroupId", new { GroupId = obj.ToString() }).ToList());
                    SetAction(ButtonAction.EditWithOld_DeleteAndAdd);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "RenriLix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs only after a Yes answer. All reads and writes share one transaction; an early
        /// return or exception disposes it without Commit, which rolls it back.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            try
            {
                if (MessageBox.Show("You are going to Save RenriLix data. Do you want to proceed?", "RenriLix", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    using (var dbConnection = new SqlConnection(ConnectionDbInfo.ConnectionString))
                    {
                        dbConnection.Open();
                        using (var Tran = dbConnection.BeginTransaction())
                        {
                            // Group names must be unique among other groups. Excluding the current
                            // Id lets an edited group keep its own name.
                            if (dbConnection.ExecuteScalar<int>("SELECT COUNT(*) FROM ProductColorGroup WHERE GroupName = @GroupName AND Id <> @GroupId", colorGroup, Tran) > 0)
                            {
                                MessageBox.Show("Entered Group Name already exists. Enter new name and try again.", "RenriLix", MessageBoxButton.OK, MessageBoxImage.Warning);
                                FocusedElement = (short)RenriLixFocusElement.GroupName;
                                return;
                            }

                            // In Edit mode the stored colors are deleted so the insert below
                            // writes colorList as the complete new set.
                            if (_action.Mode() == ButtonAction.Edit)
                            {
                                dbConnection.Execute("DELETE FROM ProductColor WHERE GroupId = @GroupId", colorGroup, Tran);
                            }

                            if (_action.Mode() == ButtonAction.New)
                            {
                                // The id is recomputed inside the transaction with the same
                                // numeric MAX + 1 rule, overwriting the value NewMethod showed.
                                colorGroup.GroupId = dbConnection.ExecuteScalar<string>("SELECT ISNULL(MAX(CONVERT(INT,Id)), 0) + 1 FROM ProductColorGroup", null, Tran);
                                dbConnection.Execute("INSERT INTO ProductColorGroup(Id, GroupName) VALUES (@GroupId, @GroupName)", colorGroup, Tran);
                            }
                            else
                            {
                                dbConnection.Execute("UPDATE ProductColorGroup SET GroupName = @GroupName WHERE Id = @GroupId", colorGroup, Tran);
                            }

                            // Dapper runs the insert once per list element, each with the group's
                            // id. An empty colorList inserts nothing, which leaves the group with
                            // no colors.
                            dbConnection.Execute("INSERT INTO ProductColor(GroupId, ColorCode, ColorName) VALUES (@GroupId, @ColorCode, @ColorName)", colorList.Select(x => new { GroupId = colorGroup.GroupId, x.ColorCode, x.ColorName }).ToList(), Tran);
                            Tran.Commit();
                        }

                        MessageBox.Show("RenriLix saved successfully", "RenriLix", MessageBoxButton.OK, MessageBoxImage.Information);
                        // Reached only after Commit; any failure goes to the catch and skips this.
                        SetAction(ButtonAction.View);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "RenriLix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Deletes the group identified by colorGroup.GroupId after confirmation. The form contents
        /// are kept; only the action state changes.
        /// </summary>
        public override void DeleteMethod(object obj)
        {
            try
            {
                if (MessageBox.Show("You are going to delete selected RenriLix. Do you want to proceed?", "RenriLix", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    using (var dbConnection = new SqlConnection(ConnectionDbInfo.ConnectionString))
                    {
                        dbConnection.Open();
                        using (var Tran = dbConnection.BeginTransaction())
                        {
                            // Colors are deleted first so no ProductColor rows remain for a
                            // removed group id, and both deletes commit together or not at all.
                            dbConnection.Execute("DELETE FROM ProductColor WHERE GroupId = @GroupId", colorGroup, Tran);
                            dbConnection.Execute("DELETE FROM ProductColorGroup WHERE Id = @GroupId", colorGroup, Tran);
                            Tran.Commit();
                        }
                    }

                    MessageBox.Show("RenriLix deleted successfully", "RenriLix", MessageBoxButton.OK, MessageBoxImage.Information);
                    SetAction(ButtonAction.View);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "RenriLix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Handles both list commands. "Remove" drops SelectedItem; "Edit" moves it into the color
        /// buffer and drops it, so ExecuteAdd must be used to put it back. Any other parameter does
        /// nothing.
        /// </summary>
        private void DeleteColor(object obj)
        {
            try
            {
                using (new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    if (obj.ToString() == "Remove")
                    {
                        colorList.Remove(SelectedItem);
                    }
                    else if (obj.ToString() == "Edit")
                    {
                        // The buffer now refers to the same object the list held; ExecuteAdd later
                        // adds a copy, not this instance.
                        color = SelectedItem;
                        colorList.Remove(SelectedItem);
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
        /// Edit is allowed only when an item is selected and the buffer still equals a fresh TColor
        /// according to GlobalClass.CompareObject, so loading the selected entry cannot overwrite
        /// input already typed.
        /// </summary>
        private bool Can_EditExecute(object obj)
        {
            if (SelectedItem == null)
            {
                return false;
            }
            if (!GlobalClass.CompareObject(color, new TColor()))
            {
                return false;
            }
            return true;
        }
    }
}
