/*
 * Two WPF view models for setup screens. subLedgerViewModel keeps one editable subledger record
 * and a list read through SubLedgerDataAccess. It drives the base class's New, Load, Save, Delete
 * and Undo actions: Load moves the selected row into the editor, New asks the database for the
 * next SERIAL, and Save inserts or updates depending on the current action. Every successful write
 * calls ExecuteUndo. TaxAndChargesSettingViewModel holds tax and charge configuration rows in two
 * collections split by a flag, writes both back in one call on Apply, and rereads them after a
 * successful Apply or on Cancel.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Library;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace POS.ViewModel
{
    internal class subLedgerViewModel : BaseViewModel
    {
        /// <summary>
        /// The record the form edits. NewMethod, LoadMethod and UndoMethod replace it, and Save and
        /// Delete act on whatever instance it holds at that moment.
        /// </summary>
        private ImsPosLibraryCore.Models.subLedger _subledgerObj;
        /// <summary>
        /// The row picked in the list. LoadMethod reads it and returns at once when nothing is
        /// selected.
        /// </summary>
        private ImsPosLibraryCore.Models.subLedger _SelectedSLedger;
        private ObservableCollection<ImsPosLibraryCore.Models.subLedger> _subledgerList;


        public ImsPosLibraryCore.Models.subLedger subledgerObj
        {
            get { return _subledgerObj; }
            set
            {
                _subledgerObj = value;
                OnPropertyChanged("subledgerObj");
            }

        }

        public ImsPosLibraryCore.Models.subLedger SelectedSLedger
        {
            get { return _SelectedSLedger; }
            set
            {
                _SelectedSLedger = value;
                OnPropertyChanged("SelectedSLedger");
            }

        }
        public ObservableCollection<ImsPosLibraryCore.Models.subLedger> subledgerList
        {
            get { return _subledgerList; }
            set
            {
                _subledgerList = value;
                OnPropertyChanged("subledgerList");
            }
        }


        /// <summary>
        /// The list is loaded before the change handler is attached. The handler is attached only
        /// here and in UndoMethod, so instances created by NewMethod or LoadMethod carry no
        /// handler.
        /// </summary>
        public subLedgerViewModel()
        {
            subledgerObj = new ImsPosLibraryCore.Models.subLedger();
            loadList();
            subledgerObj.PropertyChanged += User_PropertyChanged;
        }
        public override void LoadMethod(object parameter)
        {
            if (SelectedSLedger == null)
                return;
            // The editor gets a new subLedger filled through CopyPropertyValues. The 'as' cast
            // leaves subledgerObj null if the returned object is not a subLedger.
            subledgerObj = SelectedSLedger.CopyPropertyValues(new ImsPosLibraryCore.Models.subLedger()) as ImsPosLibraryCore.Models.subLedger;
            // The loaded row leaves the list while it is edited. It reappears only when loadList
            // runs again, as UndoMethod does.
            subledgerList.Remove(SelectedSLedger);
            SetAction(ButtonAction.Load, null);

        }
        void loadList()
        {
            try
            {
                // Each call builds a fresh collection and replaces the bound list, which raises
                // the change notification. If reading fails, the error goes to IMSErrorHandler and
                // the previous list is kept, which is null if the constructor's first load fails.
                SubLedgerDataAccess ebs = new SubLedgerDataAccess();
                List<ImsPosLibraryCore.Models.subLedger> allsubledger = ebs.LoadSubledger();
                subledgerList = new ObservableCollection<ImsPosLibraryCore.Models.subLedger>(allsubledger);

            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("loadList", ex.Message, ex, true));
            }
        }
        public override void NewMethod(object param)
        {
            try
            {
                subledgerObj = new ImsPosLibraryCore.Models.subLedger();

                using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(ImsPosLibraryCore.Helper.GlobalClass.DataConnectionString))
                {
                    // Takes the highest SERIAL plus one, for example 7 gives 8. On an empty table
                    // ISNULL turns the missing maximum into 0, so the first serial is 1. The
                    // number is fixed when New is pressed, not when the record is saved.
                    subledgerObj.SERIAL = (int)conn.ExecuteScalar("SELECT ISNULL(MAX(SERIAL),0) + 1 SERIAL FROM RMD_SUBLEDGER");
                }

            }
            catch (Exception ex)
            {
                LocalSettings.ProcessError(ex, "subledger Setup");
            }
        }

        public override void SaveMethod(object obj)
        {
            subledgerObj.IsValid();
            // An insert runs when the action mode is New, and an update when the action equals
            // Edit. In any other state Save does nothing.
            if (_action.Mode() == ButtonAction.New)
            {
                SaveSubLedger();
            }
            else if (_action == ButtonAction.Edit)
            {
                UpdateSubLedger();
            }
        }

        private void UpdateSubLedger()
        {
            // A null or empty name stops the update before the confirmation prompt. Nothing is
            // written in that case.
            if (string.IsNullOrEmpty(subledgerObj.ACNAME))
            {
                MessageBox.Show("Please Enter the name  !!!", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                // A false result is turned into an exception, so a refused update and a database
                // error both reach the same error handler.
                bool result = new SubLedgerDataAccess().UpdateSubledger(subledgerObj);
                if (result)
                {
                    MessageBox.Show("Subledger Details update successfully..", "Save Data", MessageBoxButton.OK, MessageBoxImage.Information);
                    // After a successful update the form is reset through the base class's undo
                    // path.
                    ExecuteUndo(null);
                }
                else
                {
                    throw new Exception("Subledger could not be updated");
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("UpdateSubledger", ex.Message, ex, true));
            }
        }

        private void SaveSubLedger()
        {
            // The same name check and confirmation as in UpdateSubLedger come before the insert.
            if (string.IsNullOrEmpty(subledgerObj.ACNAME))
            {
                MessageBox.Show("Please Enter the name  !!!", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                // SERIAL was already set by NewMethod. A false result is rethrown so it is
                // reported like any other failure.
                bool result = new SubLedgerDataAccess().SaveSubLedger(subledgerObj);
                if (result)
                {
                    MessageBox.Show("Sub Ledger Saved successfully..", "Save Data", MessageBoxButton.OK, MessageBoxImage.Information);
                    ExecuteUndo(null);
                }
                else
                {
                    throw new Exception("Subledger could not be saved");
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("SaveSubledger", ex.Message, ex, true));
            }
        }

        public override void DeleteMethod(object obj)
        {
            // Declining the prompt leaves the record and the list untouched.
            if (MessageBox.Show("Are you sure you want to delete this User!!", "Delete Data", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                // Deletes the record currently in the editor, not SelectedSLedger. After
                // LoadMethod these hold the same values.
                bool result = new SubLedgerDataAccess().DeleteSubledger(subledgerObj);
                if (result)
                {
                    MessageBox.Show("Subledger Deleted Successfully.", "Delete Data", MessageBoxButton.OK, MessageBoxImage.Information);
                    ExecuteUndo(null);
                }
                else
                {
                    throw new Exception("Subledger could not be saved");
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Delete Subledger", ex.Message, ex, true));
            }
        }


        /// <summary>
        /// Builds a blank editor, attaches the change handler again, then rereads the list. That
        /// reread also restores a row that LoadMethod removed.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            subledgerObj = new ImsPosLibraryCore.Models.subLedger();
            subledgerObj.PropertyChanged += User_PropertyChanged;
            loadList();
            return false;
        }

        private void User_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any field change while the mode is Init triggers ExecuteUndo.
            if (_action.Mode() == ButtonAction.Init)
            {
                ExecuteUndo(null);
            }
        }
    }
    internal class TaxAndChargesSettingViewModel : BaseViewModel
    {
        /// <summary>
        /// A single data access object, bound to TConnectionString, serves the account list, both
        /// configuration reads and the save.
        /// </summary>
        ImsPosLibraryCore.DataAccessLayer.TaxAndChargeSettingDataAccess tcda = new ImsPosLibraryCore.DataAccessLayer.TaxAndChargeSettingDataAccess() { ConnString = GlobalClass.TConnectionString };

        ObservableCollection<ImsPosLibraryCore.Models.TAcList> _AccountList;
        public ObservableCollection<ImsPosLibraryCore.Models.TAcList> AccountList
        {
            get
            {
                // The account list is read from the database on the first get and cached after
                // that. Load_RMD_TAXCHARGES_CONFIG never refreshes it, so only assigning the
                // property replaces it.
                if (_AccountList == null)
                {
                    _AccountList = new ObservableCollection<ImsPosLibraryCore.Models.TAcList>(tcda.getAccountOtherThanParty());
                }
                return _AccountList;
            }
            set
            {
                _AccountList = value;
                OnPropertyChanged("AccountList");
            }
        }

        ObservableCollection<ImsPosLibraryCore.Models.TaxChargesSetting> _TaxChargesSettingListTypeFlagV;
        public ObservableCollection<ImsPosLibraryCore.Models.TaxChargesSetting> TaxChargesSettingListTypeFlagV
        {
            get { return _TaxChargesSettingListTypeFlagV; }
            set
            {
                _TaxChargesSettingListTypeFlagV = value;
                OnPropertyChanged("TaxChargesSettingListTypeFlagV");
            }
        }

        ObservableCollection<ImsPosLibraryCore.Models.TaxChargesSetting> _TaxChargesSettingListTypeFlagNotV;
        public ObservableCollection<ImsPosLibraryCore.Models.TaxChargesSetting> TaxChargesSettingListTypeFlagNotV
        {
            get { return _TaxChargesSettingListTypeFlagNotV; }
            set
            {
                _TaxChargesSettingListTypeFlagNotV = value;
                OnPropertyChanged("TaxChargesSettingListTypeFlagNotV");
            }
        }




        public RelayCommand ApplyCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        public TaxAndChargesSettingViewModel()
        {
            // The lists are filled before the commands exist. A failed read shows a message box
            // and leaves the lists null.
            Load_RMD_TAXCHARGES_CONFIG();
            ApplyCommand = new RelayCommand(ExecuteApply);
            CancelCommand = new RelayCommand(ExecuteCancel);
        }

        private void ExecuteCancel(object obj)
        {
            // Cancel throws away edits by rereading both lists from the database.
            Load_RMD_TAXCHARGES_CONFIG();
        }

        private void ExecuteApply(object obj)
        {
            try
            {
                // Both collections are sent together. Any status other than "ok" turns
                // response.result into the message shown. On failure there is no reload, so the
                // user's edits stay on screen.
                FunctionResponse response = tcda.saveTaxChargesSettings(TaxChargesSettingListTypeFlagV, TaxChargesSettingListTypeFlagNotV);
                if (response.status != "ok")
                    throw new Exception(response.result.ToString());
                // Reloads after a successful save so the screen shows what was stored.
                Load_RMD_TAXCHARGES_CONFIG();
                MessageBox.Show("Accounts Configuration Successfull...");


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK,MessageBoxImage.Stop);
            }
        }
        /// <summary>
        /// Reads the rows of RMD_TAXCHARGES_CONFIG the screen shows: the VAT rows (TYPEFLAG "V")
        /// with their rate and account, and the other taxes and charges with their account.
        /// </summary>
        public void Load_RMD_TAXCHARGES_CONFIG()
        {
            try
            {
                // true selects the VAT rows and false selects the rest. If the second read fails,
                // the first collection has already been replaced.
                TaxChargesSettingListTypeFlagV = new ObservableCollection<ImsPosLibraryCore.Models.TaxChargesSetting>(tcda.getTaxChargesSettings(true));
                TaxChargesSettingListTypeFlagNotV = new ObservableCollection<ImsPosLibraryCore.Models.TaxChargesSetting>(tcda.getTaxChargesSettings(false));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }
    }
}
