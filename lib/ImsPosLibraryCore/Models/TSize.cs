using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of ProductSize: one size of a size group.</summary>
    public class TSize : BaseModel
    {
        private string _SizeCode, _SizeName;

        public string SizeCode { get { return _SizeCode; } set { _SizeCode = value; OnPropertyChanged("SizeCode"); } }
        public string SizeName { get { return _SizeName; } set { _SizeName = value; OnPropertyChanged("SizeName"); } }
    }
}
