using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of MULTIALTUNIT: a unit an item is also sold or bought in, CONFACTOR base units to
    /// one. RATE and RATE_B are its retail and wholesale rates and PRATE its purchase rate;
    /// SRATE_DISCOUNT and WSRATE_DISCOUNT are the percentages off the retail and wholesale rate
    /// that buying in this unit gives.
    /// </summary>
    public class AlternateUnit : BaseModel
    {
        private string _MCODE;
        public string MCODE { get { return _MCODE; } set { _MCODE = value; OnPropertyChanged("MCODE"); } }
        private string _ALTUNIT;
        public string ALTUNIT { get { return _ALTUNIT; } set { _ALTUNIT = value; OnPropertyChanged("ALTUNIT"); } }
        private decimal _CONFACTOR;
        public decimal CONFACTOR { get { return _CONFACTOR; } set { _CONFACTOR = value; OnPropertyChanged("CONFACTOR"); } }
        private decimal _RATE;
        public decimal RATE { get { return _RATE; } set { _RATE = value; OnPropertyChanged("RATE"); } }
        private decimal _RATE_B;
        public decimal RATE_B { get { return _RATE_B; } set { _RATE_B = value; OnPropertyChanged("RATE_B"); } }
        private decimal _PRATE;
        public decimal PRATE { get { return _PRATE; } set { _PRATE = value; OnPropertyChanged("PRATE"); } }
        private string _BRCODE;
        public string BRCODE { get { return _BRCODE; } set { _BRCODE = value; OnPropertyChanged("BRCODE"); } }
        private byte _ISDEFAULT;
        public byte ISDEFAULT { get { return _ISDEFAULT; } set { _ISDEFAULT = value; OnPropertyChanged("ISDEFAULT"); } }
        private byte _ISDEFAULTPRATE;
        public byte ISDEFAULTPRATE { get { return _ISDEFAULTPRATE; } set { _ISDEFAULTPRATE = value; OnPropertyChanged("ISDEFAULTPRATE"); } }
        private byte _ISDISCONTINUE;
        public byte ISDISCONTINUE { get { return _ISDISCONTINUE; } set { _ISDISCONTINUE = value; OnPropertyChanged("ISDISCONTINUE"); } }
        private decimal _SRATE_DISCOUNT;
        public decimal SRATE_DISCOUNT { get { return _SRATE_DISCOUNT; } set { _SRATE_DISCOUNT = value; OnPropertyChanged("SRATE_DISCOUNT"); } }
        private decimal _WSRATE_DISCOUNT;
        public decimal WSRATE_DISCOUNT { get { return _WSRATE_DISCOUNT; } set { _WSRATE_DISCOUNT = value; OnPropertyChanged("WSRATE_DISCOUNT"); } }
        private bool _HasTransaction;
        public bool HasTransaction { get { return _HasTransaction; } set { _HasTransaction = value; OnPropertyChanged("HasTransaction"); } }

        /// <summary>The percentage off the wholesale or the retail rate in this unit.</summary>
        public decimal GetDiscount(bool wholesale)
        {
            return wholesale ? WSRATE_DISCOUNT : SRATE_DISCOUNT;
        }

        /// <summary>The rate of one unit after its discount: 100 with 5% off gives 95.</summary>
        public decimal GetRate(bool wholesale)
        {
            return (wholesale ? RATE_B : RATE) - GetRateDiscount(wholesale);
        }

        /// <summary>What the discount takes off the rate of one unit: 100 with 5% off gives 5.</summary>
        public decimal GetRateDiscount(bool wholesale)
        {
            return (wholesale ? RATE_B : RATE) * GetDiscount(wholesale) / 100;
        }

        /// <summary>
        /// The factor that turns a base-unit rate into the rate of this unit after its discount:
        /// 12 base units with 5% off give 11.4.
        /// </summary>
        public decimal GetRateConfactor(bool wholesale)
        {
            return CONFACTOR * (1 - GetDiscount(wholesale) / 100);
        }
    }
}
