using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of ProductColor: one colour of a colour group.</summary>
    public class TColor : BaseModel
    {
        private string _ColorCode, _ColorName;

        public string ColorCode { get { return _ColorCode; } set { _ColorCode = value; OnPropertyChanged("ColorCode"); } }
        public string ColorName { get { return _ColorName; } set { _ColorName = value; OnPropertyChanged("ColorName"); } }
    }
}
