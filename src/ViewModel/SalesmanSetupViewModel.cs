/*
 * Runs the salesman setup screen: a list loaded from the data layer and a form bound to SMan.
 * Loading a list entry copies it into SMan and takes it out of the list. New and Edit only set
 * IsVisible to false, and Save sends an update or a new record according to the current action.
 * Update, save and delete call the base undo command on success. UndoMethod clears the form and
 * reloads the list, which also brings back an entry taken out by a load.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace POS.ViewModel
{
    class SalesmanSetupViewModel : BaseViewModel
    {
        private SalesmanSetup _SMan;
        private SalesmanSetup _SelectedSMan;
        private ObservableCollection<SalesmanSetup> _SManList;
        /// <summary>
        /// Backs IsVisible: the constructor and UndoMethod set it true, NewMethod and a successful
        /// EditMethod set it false.
        /// </summary>
        private Boolean _IsVisible;


        public bool IsVisible
        {
            get { return _IsVisible; }
            set { _IsVisible = value; OnPropertyChanged("IsVisible"); }
        }

       
        public SalesmanSetup SMan
        {
            get { return _SMan; }
            set { _SMan = value; OnPropertyChanged("SMan"); }
        }

        public SalesmanSetup SelectedSMan
        {
            get { return _SelectedSMan; }
            set { _SelectedSMan = value; OnPropertyChanged("SelectedSMan"); }
        }

        public ObservableCollection<SalesmanSetup> SManList
        {
            get { return _SManList; }
            set { _SManList = value; OnPropertyChanged("SManList"); }
        }

        /// <summary>
        /// Starts with an empty form, a loaded list, action None and Edit disabled until a salesman
        /// is loaded.
        /// </summary>
        public SalesmanSetupViewModel() : base()
        {
            SMan = new SalesmanSetup();
            SManList = new ObservableCollection<SalesmanSetup>();
            loadSalesmanSetupList();
            SetAction(ButtonAction.None);
            EditEnabled = false;
            IsVisible = true;
        }


        /// <summary>
        /// Works on a new copy of the selected entry. The name is read from the entry before the
        /// entry is removed from SManList and is written onto the copy afterwards. The entry stays
        /// out of the list until UndoMethod reloads it.
        /// </summary>
        public override void LoadMethod(object obj)
        {
            SMan = (SelectedSMan.CopyPropertyValues(new SalesmanSetup())) as SalesmanSetup;
            String NAME = SelectedSMan.NAME;
            SManList.Remove(SelectedSMan);
            SMan.NAME = NAME;
            SetAction(ButtonAction.Loaded);
            Tmode = "LOADED";
            NewEnabled = false;
            NewItemEnabled = true;
            EditEnabled = true;
        }

        public override void NewMethod(object obj)
        {
            IsVisible = false;
        }

        /// <summary>
        /// Dispatches on the current action: Edit updates, New inserts and any other action does
        /// nothing.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            SMan.IsValid();

            if (_action == ButtonAction.Edit)
                UpdateUser();
            else if(_action == ButtonAction.New)
                SaveUser();
            else
                return;
        }

        /// <summary>
        /// An empty NAME or ADDRESS ends the update silently, before the prompt. A false result
        /// from UpdateSalesman shows nothing and keeps the form; exceptions go to IMSErrorHandler.
        /// </summary>
        private void UpdateUser()
        {
            if (String.IsNullOrEmpty(SMan.NAME) || String.IsNullOrEmpty(SMan.ADDRESS))
                return;

            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo,MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            try
            {
                SalesmanSetupDataAccess ss = new SalesmanSetupDataAccess();
                if (ss.UpdateSalesman(SMan))
                {
                    MessageBox.Show("Salesman Details update successfully..", "Save Data", MessageBoxButton.OK, MessageBoxImage.Information);
                    ExecuteUndo(null);
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Update User" ,ex.Message, ex));
            }
        }

        /// <summary>
        /// Same checks as UpdateUser, but a false result from SaveSalesMan becomes an exception so
        /// that it reaches IMSErrorHandler.
        /// </summary>
        private void SaveUser()
        {
            if (String.IsNullOrEmpty(SMan.NAME) || String.IsNullOrEmpty(SMan.ADDRESS))
                return;

            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            try
            {
                SalesmanSetupDataAccess SSetup = new SalesmanSetupDataAccess();
                if (SSetup.SaveSalesMan(SMan))
                {
                    MessageBox.Show("SalesMan Saved successfully..", "Save Data", MessageBoxButton.OK, MessageBoxImage.Information);
                    ExecuteUndo(null);
                }
                else
                {
                    throw new Exception("SalesMan not saved");
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Salesman Save",ex.Message, ex));
            }
        }

        /// <summary>
        /// Deletes the salesman held in SMan after a yes/no prompt. On success the selection is
        /// cleared before the reset; a false result becomes an exception for IMSErrorHandler.
        /// </summary>
        public override void DeleteMethod(object obj)
        {
            if (MessageBox.Show("Are you sure you want to delete this User!!", "Delete Data", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                return;

            try
            {
                SalesmanSetupDataAccess userSetup = new SalesmanSetupDataAccess();
                if (userSetup.DeleteSalesman(SMan))
                {
                    SelectedSMan = null;
                    MessageBox.Show("Account Deleted Successfully...", "Delete Data", MessageBoxButton.OK, MessageBoxImage.Information);
                    ExecuteUndo(null);
                }
                else
                {
                    throw new Exception("Salesman cannot be saved");
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Delete salseman",ex.Message, ex));
            }
        }

        /// <summary>
        /// Edit needs a name in the form, such as the one LoadMethod sets, or it is refused with an
        /// error box.
        /// </summary>
        public override void EditMethod(object obj)
        {
            if (String.IsNullOrEmpty(SMan.NAME))
            {
                MessageBox.Show("Please select the Name from the list  !!!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            IsVisible = false;
        }

        /// <summary>
        /// Re-enables Delete, sets IsVisible to true, clears the form and reloads the list; always
        /// returns false.
        /// </summary>
        public override bool UndoMethod(object obj) //for undo button
        {
            DeleteEnabled = true;
            IsVisible = true;
            SMan = new SalesmanSetup();
            loadSalesmanSetupList();
            return false;
        }

        private void loadSalesmanSetupList()
        {
            // The list is emptied first, so a failed load leaves an empty list rather than the
            // previous entries.
            SManList = new ObservableCollection<SalesmanSetup>();
            try
            {
                SalesmanSetupDataAccess ss = new SalesmanSetupDataAccess();
                SManList = new ObservableCollection<SalesmanSetup>(ss.LoadSalesman());
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("LoadSalesmanSetuplist",ex.Message, ex));
            }
        }
    }
}
