using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>The end time of a schedule as entered: hour (1-12), minute and AM/PM.</summary>
    public class EndTime : BaseModel
    {
        private int _EHour, _EMin;
        private string _EAmPm;

        public int EHour { get { return _EHour; } set { _EHour = value; OnPropertyChanged("EHour"); } }
        public int EMin { get { return _EMin; } set { _EMin = value; OnPropertyChanged("EMin"); } }
        public string EAmPm { get { return _EAmPm; } set { _EAmPm = value; OnPropertyChanged("EAmPm"); } }
    }
}
