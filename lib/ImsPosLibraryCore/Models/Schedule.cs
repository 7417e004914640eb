using ImsPosLibraryCore.Helper;
using System;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of SCHEDULE: when a scheme applies — a date range, a time of day range and the days
    /// of the week (DayOfWeek, day codes joined by commas, e.g. "SU,MO").
    /// </summary>
    public class Schedule : BaseModel
    {
        private string _ScheduleId, _ScheduleName, _DayOfWeek;
        private DateTime _DateStart, _DateEnd, _TimeStart, _TimeEnd;

        public string ScheduleId { get { return _ScheduleId; } set { _ScheduleId = value; OnPropertyChanged("ScheduleId"); } }
        public string ScheduleName { get { return _ScheduleName; } set { _ScheduleName = value; OnPropertyChanged("ScheduleName"); } }
        public DateTime DateStart { get { return _DateStart; } set { _DateStart = value; OnPropertyChanged("DateStart"); } }
        public DateTime DateEnd { get { return _DateEnd; } set { _DateEnd = value; OnPropertyChanged("DateEnd"); } }
        public DateTime TimeStart { get { return _TimeStart; } set { _TimeStart = value; OnPropertyChanged("TimeStart"); } }
        public DateTime TimeEnd { get { return _TimeEnd; } set { _TimeEnd = value; OnPropertyChanged("TimeEnd"); } }
        public string DayOfWeek { get { return _DayOfWeek; } set { _DayOfWeek = value; OnPropertyChanged("DayOfWeek"); } }

        /// <summary>Copies the schedule's values onto target and returns it.</summary>
        public T getBaseObject<T>(T target)
        {
            return GlobalClass.CopyPropertyValues(this, target);
        }
    }
}
