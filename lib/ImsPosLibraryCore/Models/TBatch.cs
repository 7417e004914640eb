using ImsPosLibraryCore.Helper;
using System;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A batch of an item (a row of BATCHPRICE_MASTER) with its dates and per-base-unit prices
    /// without VAT (SELLRATEBEFORETAX, wholesale W_...) and with it (MRP, W_MRP); STOCK is what
    /// is left of it where it was looked up, IsExisting marks a batch already saved.
    /// </summary>
    public class TBatch : BaseModel
    {
        private string _MCODE;
        public string MCODE { get { return _MCODE; } set { _MCODE = value; OnPropertyChanged("MCODE"); } }
        private string _BATCHCODE;
        public string BATCHCODE { get { return _BATCHCODE; } set { _BATCHCODE = value; OnPropertyChanged("BATCHCODE"); } }
        private DateTime? _MFGDATE;
        public DateTime? MFGDATE { get { return _MFGDATE; } set { _MFGDATE = value; OnPropertyChanged("MFGDATE"); } }
        private DateTime? _EXPDATE;
        public DateTime? EXPDATE { get { return _EXPDATE; } set { _EXPDATE = value; OnPropertyChanged("EXPDATE"); } }
        private decimal _PRATE;
        public decimal PRATE { get { return _PRATE; } set { _PRATE = value; OnPropertyChanged("PRATE"); } }
        private decimal _MRP;
        public decimal MRP { get { return _MRP; } set { _MRP = value; OnPropertyChanged("MRP"); } }
        private decimal _SELLRATEBEFORETAX;
        public decimal SELLRATEBEFORETAX { get { return _SELLRATEBEFORETAX; } set { _SELLRATEBEFORETAX = value; OnPropertyChanged("SELLRATEBEFORETAX"); } }
        private decimal _W_MRP;
        public decimal W_MRP { get { return _W_MRP; } set { _W_MRP = value; OnPropertyChanged("W_MRP"); } }
        private decimal _W_SELLRATEBEFORETAX;
        public decimal W_SELLRATEBEFORETAX { get { return _W_SELLRATEBEFORETAX; } set { _W_SELLRATEBEFORETAX = value; OnPropertyChanged("W_SELLRATEBEFORETAX"); } }
        private decimal _STOCK;
        public decimal STOCK { get { return _STOCK; } set { _STOCK = value; OnPropertyChanged("STOCK"); } }
        private bool _IsExisting;
        public bool IsExisting { get { return _IsExisting; } set { _IsExisting = value; OnPropertyChanged("IsExisting"); } }
        private decimal _LandingCost;
        public decimal LandingCost { get { return _LandingCost; } set { _LandingCost = value; OnPropertyChanged("LandingCost"); } }
    }
}
