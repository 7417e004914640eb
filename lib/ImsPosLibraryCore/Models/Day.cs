using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>A day of the week on the schedule screen, with its two-letter code and whether it is ticked.</summary>
    public class Day : BaseModel
    {
        private bool _IsChecked;

        public int DayId { get; set; }
        public string DayName { get; set; }
        public string DayCode { get; set; }
        public bool IsChecked { get { return _IsChecked; } set { _IsChecked = value; OnPropertyChanged("IsChecked"); } }
    }
}
