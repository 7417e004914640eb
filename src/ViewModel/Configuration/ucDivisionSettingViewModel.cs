/*
 * Backs a screen for adding, editing and deleting divisions through DivisionSettingDataAccess.
 * Choosing a division copies it into DivObj, so the form edits a detached copy and the list
 * changes only when a reload follows a save or delete. SaveMethod validates DivObj, checks for a
 * duplicate initial outside edit mode, asks the user to confirm, and sends an add or edit request
 * tagged with the current user and session. UndoMethod resets the form and reloads DivisionList,
 * and it runs after each successful save.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace POS.ViewModel.Configuration
{
    public class ucDivisionSettingViewModel : BaseViewModel
    {
        /// <summary>
        /// Created once in the constructor with GlobalClass.DataConnectionString and used for every
        /// load, save and delete.
        /// </summary>
        readonly DivisionSettingDataAccess dda;
        private TDivision _DivObj;

        private ObservableCollection<TDivision> _DivisionList;
        private ObservableCollection<RateGroup_Master> _RateGroupList;

        private TDivision _selectedDivision;

        public TDivision DivObj { get { return _DivObj; } set { _DivObj = value; OnPropertyChanged("DivObj"); } }


        public ObservableCollection<TDivision> DivisionList { get { return _DivisionList; } set { _DivisionList = value; OnPropertyChanged("DivisionList"); } }

        public ObservableCollection<RateGroup_Master> RateGroupList { get { return _RateGroupList; } set { _RateGroupList = value; OnPropertyChanged("RateGroupList"); } }


        public TDivision selectedDivision
        {
            get { return _selectedDivision; }
            set
            {
                _selectedDivision = value;
                OnPropertyChanged("selectedDivision");
                if (selectedDivision != null)
                {
                    // CopyPropertyValues fills a new TDivision from the selection, so typing in
                    // the form does not alter the item in DivisionList. A null selection skips
                    // this and leaves DivObj and the mode as they were.
                    DivObj = GParse.CopyPropertyValues(selectedDivision, new TDivision()) as TDivision;
                    SetAction(ButtonAction.Selected);
                    Tmode = "LOADED";
                }
            }
        }

        private bool _enabledValue;

        public bool enabledValue { get { return _enabledValue; } set { _enabledValue = value; OnPropertyChanged("enabledValue"); } }

        public ucDivisionSettingViewModel()
        {

            dda = new DivisionSettingDataAccess
            {
                ConnString = GlobalClass.DataConnectionString
            };

            enabledValue = true;

            // Rate groups load only here; later reloads refresh only DivisionList.
            RateGroupList = dda.getRateGroupList();
            ExecuteUndo(null);
        }

        public override void SaveMethod(object obj)
        {

            if (DivObj.INITIAL == null)
            {
                MessageBox.Show("Initial must not be null empty");
                return;
            }
            // After the null check, any initial of three or more characters passes: "AB" is
            // rejected and "ABC" is accepted.
            if (DivObj.INITIAL.Length < 3)
            {
                MessageBox.Show("Initial must be 3 characters long");
                return;
            }
            if (string.IsNullOrEmpty(DivObj.NAME))
            {
                MessageBox.Show("Name mustnot be empty!!");
                return;
            }
            if (string.IsNullOrEmpty(DivObj.COMADD))
            {
                MessageBox.Show("Address mustnot be empty!!");
                return;
            }
            // The duplicate check runs only outside edit mode. The comparison is exact and
            // case-sensitive, so "abc" does not clash with "ABC".
            if (_action.Mode() != ButtonAction.Edit)
            {
                if (DivisionList.Any(x => x.INITIAL == DivObj.INITIAL))
                {
                    MessageBox.Show("Division already exists. Division's Initial name must be Unique.", "Division Setup"
                        , MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }


            if (MessageBox.Show("You are about to " + (_action.Mode() == ButtonAction.New ? "save new" : "update selected") +
            " Division. Do you want to proceed?", "Division Setup", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                try
                {
                    // Any mode other than New is sent as "edit".
                    var response = dda.SaveDivision(
                 new RequstData<TDivision>
                 {
                     mode = _action.Mode() == ButtonAction.New ? "add" : "edit",
                     requestUser = GlobalClass.CurUser.UNAME,
                     requestSession = Session.SessionId,
                     data = DivObj.getBaseObject(new TDivision())
                 });

                    if (response.status == "ok")
                    {
                        MessageBox.Show("Division Saved successfully.", "Division Setup [Save]", MessageBoxButton.OK, MessageBoxImage.Information);
                        // Resets the form and reloads the list so the saved division appears in
                        // it.
                        UndoMethod(null);
                    }
                    else
                    {
                        MessageBox.Show(response.result.ToString(), "Division Setup [Save]", MessageBoxButton.OK, MessageBoxImage.Stop);
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.GetBaseException().Message, "Division Setup [Save]", MessageBoxButton.OK, MessageBoxImage.Stop);
                }
            }
        }

        public override void DeleteMethod(object obj)
        {
            if (MessageBox.Show("Are you sure you want to delete this Division?", "Delete Data", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // The delete is keyed on the selected division's INITIAL. The list is reloaded
                // before the status is checked and again when it is "ok"; a status other than "ok"
                // or "error" shows no message.
                var response = dda.DeleteDivision(selectedDivision.INITIAL);
                ExecuteUndo(null);

                if (response.status == "ok")
                {
                    ExecuteUndo(null);
                }
                if (response.status == "error")
                    MessageBox.Show(response.result.ToString());
            }
        }

        public override void EditMethod(object obj)
        {
            // enabledValue goes false for the edit, and only UndoMethod sets it back to true.
            enabledValue = false;
            SetAction(ButtonAction.ViewToModify);
        }


        public override void NewMethod(object obj)
        {

            // Through the setter this also fills DivObj with a blank copy and marks the state as
            // loaded; the screen then enters the mode SaveMethod saves a new division in.
            selectedDivision = new TDivision();
            SetAction(ButtonAction.CounterToView);

        }


        public override bool UndoMethod(object obj)
        {
            try
            {
                enabledValue = true;
                // This blank DivObj is replaced at once. Assigning selectedDivision below copies a
                // new TDivision into DivObj and, through the setter, sets the Selected action and
                // the LOADED state.
                DivObj = new TDivision();
                selectedDivision = new TDivision();

                // If GetAllDivision throws, the catch below shows the message and the previous
                // DivisionList stays in place.
                DivisionList = new ObservableCollection<TDivision>(dda.GetAllDivision());

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // Returns false on success and on failure alike.
            return false;
        }
    }
}
