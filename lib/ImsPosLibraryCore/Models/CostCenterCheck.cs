using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>A cost center in a report's tick list: the reports cover the ticked ones.</summary>
    public class CostCenterCheck : BaseModel
    {
        private bool _IsChecked;

        public string CostCenterName { get; set; }
        public bool IsChecked { get { return _IsChecked; } set { _IsChecked = value; OnPropertyChanged("IsChecked"); } }
    }
}
