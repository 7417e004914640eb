using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of KOTCATEGORY: a kitchen-order category, by id and name.</summary>
    public class KotCategory : BaseModel
    {
        private byte _ID;
        private string _NAME;

        public byte ID { get { return _ID; } set { _ID = value; OnPropertyChanged("ID"); } }
        public string NAME { get { return _NAME; } set { _NAME = value; OnPropertyChanged("NAME"); } }
    }
}
