using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A line of a cash count (DENOMINATION): how many notes (QTY) of a face value (NOTE) are in the
    /// drawer; AMOUNT is their value and follows NOTE and QTY.
    /// </summary>
    public class Denomination : BaseModel
    {
        private double _NOTE, _AMOUNT;
        private int _QTY;

        public double NOTE { get { return _NOTE; } set { _NOTE = value; OnPropertyChanged("NOTE"); AMOUNT = NOTE * QTY; } }
        public int QTY { get { return _QTY; } set { _QTY = value; OnPropertyChanged("QTY"); AMOUNT = NOTE * QTY; } }
        public double AMOUNT { get { return _AMOUNT; } set { _AMOUNT = value; OnPropertyChanged("AMOUNT"); } }
    }
}
