using ImsPosLibraryCore.Helper;
using System.Collections.ObjectModel;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A size/colour matrix (MATRIXMAIN) with its column (MATRIXCOLS) and row (MATRIXROW) entries:
    /// item codes are built from a prefix, a row code and a column code of the given lengths,
    /// joined by the separator.
    /// </summary>
    public class Matrix : BaseModel
    {
        private string _ID, _DESCRIPTION, _SEPARATER;
        private int _PREFIXCHAR, _ROWCHAR, _COLCHAR;

        public string ID { get { return _ID; } set { _ID = value; OnPropertyChanged("ID"); } }
        public string DESCRIPTION { get { return _DESCRIPTION; } set { _DESCRIPTION = value; OnPropertyChanged("DESCRIPTION"); } }
        public int PREFIXCHAR { get { return _PREFIXCHAR; } set { _PREFIXCHAR = value; OnPropertyChanged("PREFIXCHAR"); } }
        public int ROWCHAR { get { return _ROWCHAR; } set { _ROWCHAR = value; OnPropertyChanged("ROWCHAR"); } }
        public int COLCHAR { get { return _COLCHAR; } set { _COLCHAR = value; OnPropertyChanged("COLCHAR"); } }
        public string SEPARATER { get { return _SEPARATER; } set { _SEPARATER = value; OnPropertyChanged("SEPARATER"); } }
        public ObservableCollection<MartixCollection> MatrixColCollection { get; set; } = new ObservableCollection<MartixCollection>();
        public ObservableCollection<MartixCollection> MatrixRowCollection { get; set; } = new ObservableCollection<MartixCollection>();
    }

    /// <summary>A column or row entry of a matrix: its code and description.</summary>
    public class MartixCollection
    {
        public string CODE { get; set; }
        public string DESCRIPTION { get; set; }
    }
}
