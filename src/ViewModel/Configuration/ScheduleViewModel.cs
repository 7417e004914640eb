/*
 * Edits named schedules: a date range, a start and end time each entered as hour, minute and
 * AM/PM, and a set of checked weekdays. init resets the form objects to today's dates and AM and
 * reloads ScheduleList from ScheduleDataAccess. LoadMethod copies the selected list entry into
 * ScheduleObj and splits its times back into 12-hour parts and day check boxes. SaveMethod does
 * the reverse, building DateTime values and a comma-separated day-code string, then validates and
 * saves. New, Undo and any save that reaches the data access call all run init.
 */
using ImsPosLibrary.Helpers;
using System.Collections.ObjectModel;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibraryCore.DataAccessLayer;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Windows;
using System.Globalization;
using System.ComponentModel;

namespace POS.ViewModel.Configuration
{
    public class ScheduleViewModel : BaseViewModel
    {
        /// <summary>
        /// Created once in the constructor on GlobalClass.DataConnectionString and used for
        /// loading, saving and deleting.
        /// </summary>
        private ScheduleDataAccess sda;
        private Schedule _Schedule;
        private StartTime _StartTime;
        private EndTime _EndTime;
        private Schedule _SelectedScheduleObj;

        private Boolean _SchedulePanelEnabled;
        public Schedule ScheduleObj
        {
            get { return _Schedule; }
            set
            {
                _Schedule = value;
                OnPropertyChanged("ScheduleObj");
            }
        }
        public StartTime StartTimeObj
        {
            get
            {
                return _StartTime;
            }
            set
            {
                _StartTime = value;
                OnPropertyChanged("StartTimeObj");
            }

        }
        public EndTime EndTimeObj
        {
            get { return _EndTime; }
            set
            {
                _EndTime = value;
                OnPropertyChanged("EndTimeObj");
            }

        }
        public Boolean SchedulePanelEnabled
        {
            get { return _SchedulePanelEnabled; }
            set { _SchedulePanelEnabled = value; OnPropertyChanged("SchedulePanelEnabled"); }
        }

        private ObservableCollection<Schedule> _ScheduleList;

        public ObservableCollection<Schedule> ScheduleList
        {
            get { return _ScheduleList; }
            set
            {
                _ScheduleList = value;
                OnPropertyChanged("ScheduleList");
            }
        }

        public Schedule SelectedScheduleObj
        {
            get { return _SelectedScheduleObj; }
            set { _SelectedScheduleObj = value; OnPropertyChanged("SelectedScheduleObj"); }
        }


        public string DayWise = "";
        private string _CheckBox_Checked;
        public ObservableCollection<Day> _Days;

        public string CheckBox_Checked
        {
            get { return _CheckBox_Checked; }
            set { _CheckBox_Checked = value; }
        }

        /// <summary>
        /// Built on first access with seven entries, Sunday to Saturday, each with a distinct
        /// two-letter code. The same Day instances persist for the life of the view model, so their
        /// IsChecked state changes only where the code sets it.
        /// </summary>
        public ObservableCollection<Day> Days
        {
            get
            {
                if (_Days == null)
                {
                    _Days = new ObservableCollection<Day>();
                    _Days.Add(new Day { DayId = 1, DayName = "Sunday", DayCode = "SU" });
                    _Days.Add(new Day { DayId = 2, DayName = "Monday", DayCode = "MO" });
                    _Days.Add(new Day { DayId = 3, DayName = "Tuesday", DayCode = "TU" });
                    _Days.Add(new Day { DayId = 4, DayName = "Wednesday", DayCode = "WE" });
                    _Days.Add(new Day { DayId = 5, DayName = "Thursday", DayCode = "TH" });
                    _Days.Add(new Day { DayId = 6, DayName = "Friday", DayCode = "FR" });
                    _Days.Add(new Day { DayId = 7, DayName = "Saturday", DayCode = "SA" });

                }
                return _Days;
            }
        }

        /// <summary>
        /// The handler is attached after init, so it is bound to the ScheduleObj that init created.
        /// Later init calls replace ScheduleObj, and only UndoMethod attaches the handler again.
        /// </summary>
        public ScheduleViewModel()
        {
            sda = new ScheduleDataAccess { ConnString = GlobalClass.DataConnectionString };
            init();
            this.ScheduleObj.PropertyChanged += schedule_PropertyChanged;
        }

        /// <summary>
        /// While viewing, a change to DisID reverts the form.
        /// </summary>
        private void schedule_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_action.Mode() == ButtonAction.View && e.PropertyName == "DisID")
                ExecuteUndo(null);
        }

        void init()
        {
            try
            {
                ScheduleObj = new Schedule();
                StartTimeObj = new StartTime();
                EndTimeObj = new EndTime();
                // A load failure is reported and leaves ScheduleList as it was, possibly null,
                // in which case the duplicate check is skipped.
                ScheduleList = new ObservableCollection<Schedule>(sda.GetScheduleList());
                ScheduleObj.DateStart = DateTime.Today;
                ScheduleObj.DateEnd = DateTime.Today;
                StartTimeObj.SAmPm = "AM";
                EndTimeObj.EAmPm = "AM";

            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("init", ex.Message, null, true));
            }
        }

        public override void SaveMethod(object Schduleobj)
        {
            try
            {
                // Example: SHour 2, SMin 30, SAmPm "PM" gives "2:30PM", which Convert.ToDateTime
                // parses with the current culture into 14:30 on today's date. A parse failure is
                // shown and the save stops.
                ScheduleObj.TimeStart = Convert.ToDateTime(StartTimeObj.SHour.ToString() + ":" + StartTimeObj.SMin.ToString() + StartTimeObj.SAmPm);
                ScheduleObj.TimeEnd = Convert.ToDateTime(EndTimeObj.EHour.ToString() + ":" + EndTimeObj.EMin.ToString() + EndTimeObj.EAmPm);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                return;
            }
            String DAY = "";
            // Example: Monday and Friday checked builds "MO,FR,", and the trailing comma is
            // removed to give "MO,FR". With no days checked, the string stays empty.
            foreach (Day day in Days)
            {
                if (day.IsChecked == true)
                {
                    DAY = DAY + day.DayCode + ",";
                }
            }
            if (DAY.Length > 1)
                DAY = DAY.Remove(DAY.Length - 1);

            ScheduleObj.DayOfWeek = DAY;
            if (String.IsNullOrEmpty(ScheduleObj.ScheduleName))
            {
                System.Windows.MessageBox.Show("Name must be given.", "Invalid Data", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Equal start and end dates are allowed. Only an end date before the start date is
            // rejected.
            if (ScheduleObj.DateEnd < ScheduleObj.DateStart)
            {
                System.Windows.MessageBox.Show("Select the date properly!!", "Invalid Data", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The name check runs only for new schedules and matches exactly, case-sensitively.
            if (this._action.Mode() == ImsPosLibrary.Helpers.ButtonAction.New)
                if (this.ScheduleList != null && this.ScheduleList.Any(x => x.ScheduleName == this.ScheduleObj.ScheduleName))
                {

                    MessageBox.Show("Schedule Name already exists. Schedule name must be Unique.", "Schedule Setup", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;

                }
            if (MessageBox.Show("You are about to " + (this._action.Mode() == ButtonAction.New ? "save new" : "update selected") + " Schedule. Do you want to proceed?",
           "Schedule Setup", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {

                return;
            }

            try
            {
                FunctionResponse result = sda.saveNewSchedule(new RequstData<Schedule>
                {
                    mode = (this._action.Mode() == ButtonAction.New ? "add" : "edit"),
                    requestUser = GlobalClass.CurUser.UNAME,
                    requestSession = Session.SessionId,
                    data = ScheduleObj.getBaseObject<Schedule>(new Schedule())
                });

                // The status check ignores case.
                if (result.status.ToLower() == "ok")
                {
                    MessageBox.Show("Schedule Saved successfully.", "Schedule Setup [Save]", MessageBoxButton.OK, MessageBoxImage.Information);
                    this.ExecuteUndo(null);
                }
                else
                {
                    System.Windows.MessageBox.Show(result.result.ToString(), "Schedule Setup [Save]", MessageBoxButton.OK, MessageBoxImage.Error);


                }
                // The list is reloaded whether the save succeeded or failed.
                ScheduleList = new ObservableCollection<Schedule>(sda.GetScheduleList());

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.GetBaseException().Message, "Schedule Setup [Save]", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // init runs even after a failed or thrown save, so the form is reset to defaults
                // in every case that reaches this try.
                init();
            }
        }
        /// <summary>
        /// init already sets both dates to today. Here the day check boxes are also cleared,
        /// because the shared Day instances keep their state.
        /// </summary>
        public override void NewMethod(object param)
        {
            init();
            ScheduleObj.DateEnd = DateTime.Today;
            foreach (Day day in Days)
            {
                day.IsChecked = false;
            }
        }


        public override bool UndoMethod(object obj)
        {
            init();
            // init replaced ScheduleObj, so the view-mode handler is attached again to the new
            // object.
            ScheduleObj.PropertyChanged += schedule_PropertyChanged;
            ScheduleObj.DateEnd = DateTime.Today;
            foreach (Day day in Days)
            {
                day.IsChecked = false;
            }
            return false;
        }
        public override void DeleteMethod(object obj)
        {
            if (System.Windows.MessageBox.Show("Are you sure you want to delete this Schedule!!", "Delete Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            // Deletes the schedule whose ScheduleId is currently in the form. The reply text is
            // shown after the form has been reset, whatever the status.
            FunctionResponse result = sda.DeleteScheduleList(ScheduleObj.ScheduleId);
            this.ExecuteUndo(null);
            MessageBox.Show(result.result.ToString());
        }

        public override void LoadMethod(object obj)
        {
            if (this.SelectedScheduleObj == null)
                return;

            // Copies the list entry, so edits in the form do not change the ScheduleList item.
            ScheduleObj = ImsPosLibraryCore.Helper.GParse.CopyPropertyValues(this.SelectedScheduleObj, new Schedule()) as Schedule;
            //TimeStart property
            DateTime dt = ScheduleObj.TimeStart;
            // Example: 14:30 gives "PM", hour 14 becomes 2, minute 30. 00:15 gives "AM" and hour 0
            // becomes 12. Noon stays at 12 with "PM".
            StartTimeObj.SAmPm = dt.ToString("tt", CultureInfo.InvariantCulture);
            StartTimeObj.SHour = dt.Hour;
            if (StartTimeObj.SAmPm == "PM" && StartTimeObj.SHour > 12)
                StartTimeObj.SHour -= 12;
            else if (StartTimeObj.SHour == 0)
                StartTimeObj.SHour = 12;
            StartTimeObj.SMin = dt.Minute;
            //TimeEND property
            DateTime dt1 = ScheduleObj.TimeEnd;
            EndTimeObj.EAmPm = dt1.ToString("tt", CultureInfo.InvariantCulture);
            EndTimeObj.EHour = dt1.Hour;
            if (EndTimeObj.EAmPm == "PM" && EndTimeObj.EHour > 12)
                EndTimeObj.EHour = dt1.Hour - 12;
            else if (EndTimeObj.EHour == 0)
                EndTimeObj.EHour = 12;
            EndTimeObj.EMin = dt1.Minute;

            // The match is a substring test on the stored code string: "MO,FR" checks Monday and
            // Friday. A null DayOfWeek leaves the boxes as they were.
            foreach (Day day in Days)
            {
                if (ScheduleObj.DayOfWeek != null)
                {
                    day.IsChecked = ScheduleObj.DayOfWeek.Contains(day.DayCode);
                }
            }

            // Switches to view mode for the loaded schedule.
            SetAction(ButtonAction.BeginView, null);
        }
    }
}
