using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>The start time of a schedule as entered: hour (1-12), minute and AM/PM.</summary>
    public class StartTime : BaseModel
    {
        private int _SHour, _SMin;
        private string _SAmPm;

        public int SHour { get { return _SHour; } set { _SHour = value; OnPropertyChanged("SHour"); } }
        public int SMin { get { return _SMin; } set { _SMin = value; OnPropertyChanged("SMin"); } }
        public string SAmPm { get { return _SAmPm; } set { _SAmPm = value; OnPropertyChanged("SAmPm"); } }
    }
}
