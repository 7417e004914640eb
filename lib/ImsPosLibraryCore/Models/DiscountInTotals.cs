using ImsPosLibraryCore.Helper;
using System;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A tier of a discount on the bill total being entered: from GreaterThan up to LessThan, a
    /// rate, an amount or a gift voucher (or, in a combo, an item: Menu).
    /// </summary>
    public class DiscountInTotals : BaseModel, ICloneable
    {
        private decimal _GreaterThan, _LessThan, _DisRate, _DisAmount;
        private string _GiftVoucher;
        private byte _VAT;
        private TMenuitem _Menu;

        public decimal GreaterThan { get { return _GreaterThan; } set { _GreaterThan = value; OnPropertyChanged("GreaterThan"); } }
        public decimal LessThan { get { return _LessThan; } set { _LessThan = value; OnPropertyChanged("LessThan"); } }
        public decimal DisRate { get { return _DisRate; } set { _DisRate = value; OnPropertyChanged("DisRate"); } }
        public decimal DisAmount { get { return _DisAmount; } set { _DisAmount = value; OnPropertyChanged("DisAmount"); } }
        public string GiftVoucher { get { return _GiftVoucher; } set { _GiftVoucher = value; OnPropertyChanged("GiftVoucher"); } }
        public byte VAT { get { return _VAT; } set { _VAT = value; OnPropertyChanged("VAT"); } }
        public TMenuitem Menu { get { return _Menu; } set { _Menu = value; OnPropertyChanged("Menu"); } }

        /// <summary>A copy with the same values and no PropertyChanged listeners.</summary>
        public object Clone()
        {
            return GlobalClass.CopyPropertyValues(this, new DiscountInTotals());
        }
    }
}
