using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of ProductSizeGroup (its Id read as GroupId): a named set of sizes.</summary>
    public class TSizeGroup : BaseModel
    {
        private string _GroupId, _GroupName;

        public string GroupId { get { return _GroupId; } set { _GroupId = value; OnPropertyChanged("GroupId"); } }
        public string GroupName { get { return _GroupName; } set { _GroupName = value; OnPropertyChanged("GroupName"); } }
    }
}
