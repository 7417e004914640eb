using ImsPosLibraryCore.Helper;
using System;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A stock adjustment batch (a row of ADJUSTMENTBATCH): STATUS 0 while open, 1 once closed;
    /// BATCHTYPE is what it counts (a BatchType's BatchId).
    /// </summary>
    public class TAdjustmentBatch : BaseModel
    {
        private string _BATCHNAME;
        public string BATCHNAME { get { return _BATCHNAME; } set { _BATCHNAME = value; OnPropertyChanged("BATCHNAME"); } }
        private DateTime _TRNDATE;
        public DateTime TRNDATE { get { return _TRNDATE; } set { _TRNDATE = value; OnPropertyChanged("TRNDATE"); } }
        private string _PhiscalID;
        public string PhiscalID { get { return _PhiscalID; } set { _PhiscalID = value; OnPropertyChanged("PhiscalID"); } }
        private byte _STATUS;
        public byte STATUS { get { return _STATUS; } set { _STATUS = value; OnPropertyChanged("STATUS"); } }
        private byte _BATCHTYPE;
        public byte BATCHTYPE { get { return _BATCHTYPE; } set { _BATCHTYPE = value; OnPropertyChanged("BATCHTYPE"); } }
    }
}
