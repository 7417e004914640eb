using ImsPosLibraryCore.Helper;
using System;
using System.Collections.ObjectModel;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of DISCOUNT_RATE: a scheme (promotion or discount) under its DisID, tied to a SCHEDULE.
    /// SchemeType names its kind ("mgroup", "parent", "Mcode", "Combo", "Bulk", "AnyItems",
    /// "TotalAmount", "SchemeDiscount" or a member scheme's column, e.g. "Scheme_A"); a discount is
    /// a rate (DisRate, percent) or an amount (DisAmount). A "TotalAmount" scheme has one row per
    /// tier of the bill total (GreaterThan to LessThan). ComboList holds its lines
    /// (DISCOUNT_RATE_DETAIL).
    /// </summary>
    public class TDiscount_Rate : BaseModel
    {
        private int _DisID, _ScheduleID, _isIndividual, _Priority, _CardPriority, _Quantity, _DiscountQuantity, _IntervalLimitBy, _LimitIntervalReset;
        private string _SchemeName, _SchemeType, _DiscountType, _Mgroup, _Mcode, _Parent, _ComboId, _MCAT, _DIVISIONS, _TenderMode, _DiscountItem_Mgroup, _GiftVoucher;
        private decimal _DisRate, _DisAmount, _GreaterThan, _LessThan, _IntervalLimitAmount, _IntervalLimitQty;
        private byte _VAT, _IsActive;
        private DateTime? _TrnDate, _EDate;
        private ObservableCollection<ComboList> _ComboList;

        public int DisID { get { return _DisID; } set { _DisID = value; OnPropertyChanged("DisID"); } }
        public string SchemeName { get { return _SchemeName; } set { _SchemeName = value; OnPropertyChanged("SchemeName"); } }
        public int ScheduleID { get { return _ScheduleID; } set { _ScheduleID = value; OnPropertyChanged("ScheduleID"); } }
        public string SchemeType { get { return _SchemeType; } set { _SchemeType = value; OnPropertyChanged("SchemeType"); } }
        /// <summary>What a discount or member scheme is set on: "mgroup", "parent" or "item".</summary>
        public string DiscountType { get { return _DiscountType; } set { _DiscountType = value; OnPropertyChanged("DiscountType"); } }
        public decimal DisRate { get { return _DisRate; } set { _DisRate = value; OnPropertyChanged("DisRate"); } }
        public decimal DisAmount { get { return _DisAmount; } set { _DisAmount = value; OnPropertyChanged("DisAmount"); } }
        /// <summary>1 when the amount was entered with VAT.</summary>
        public byte VAT { get { return _VAT; } set { _VAT = value; OnPropertyChanged("VAT"); } }
        public int Quantity { get { return _Quantity; } set { _Quantity = value; OnPropertyChanged("Quantity"); } }
        public int DiscountQuantity { get { return _DiscountQuantity; } set { _DiscountQuantity = value; OnPropertyChanged("DiscountQuantity"); } }
        public string Mgroup { get { return _Mgroup; } set { _Mgroup = value; OnPropertyChanged("Mgroup"); } }
        public string Mcode { get { return _Mcode; } set { _Mcode = value; OnPropertyChanged("Mcode"); } }
        /// <summary>The MENUITEM code of the group the scheme hangs under.</summary>
        public string Parent { get { return _Parent; } set { _Parent = value; OnPropertyChanged("Parent"); } }
        /// <summary>The MCODE of the combo item a "Combo" scheme sells.</summary>
        public string ComboId { get { return _ComboId; } set { _ComboId = value; OnPropertyChanged("ComboId"); } }
        public string MCAT { get { return _MCAT; } set { _MCAT = value; OnPropertyChanged("MCAT"); } }
        /// <summary>The division initials the scheme runs in, joined by commas.</summary>
        public string DIVISIONS { get { return _DIVISIONS; } set { _DIVISIONS = value; OnPropertyChanged("DIVISIONS"); } }
        public int Priority { get { return _Priority; } set { _Priority = value; OnPropertyChanged("Priority"); } }
        public int CardPriority { get { return _CardPriority; } set { _CardPriority = value; OnPropertyChanged("CardPriority"); } }
        public byte IsActive { get { return _IsActive; } set { _IsActive = value; OnPropertyChanged("IsActive"); } }
        public int isIndividual { get { return _isIndividual; } set { _isIndividual = value; OnPropertyChanged("isIndividual"); } }
        /// <summary>The day the scheme was made; kept when it is edited.</summary>
        public DateTime? TrnDate { get { return _TrnDate; } set { _TrnDate = value; OnPropertyChanged("TrnDate"); } }
        public DateTime? EDate { get { return _EDate; } set { _EDate = value; OnPropertyChanged("EDate"); } }
        public string TenderMode { get { return _TenderMode; } set { _TenderMode = value; OnPropertyChanged("TenderMode"); } }
        public string DiscountItem_Mgroup { get { return _DiscountItem_Mgroup; } set { _DiscountItem_Mgroup = value; OnPropertyChanged("DiscountItem_Mgroup"); } }
        /// <summary>1 caps the use of the scheme by item count (IntervalLimitQty), 0 by amount (IntervalLimitAmount).</summary>
        public int IntervalLimitBy { get { return _IntervalLimitBy; } set { _IntervalLimitBy = value; OnPropertyChanged("IntervalLimitBy"); } }
        public int LimitIntervalReset { get { return _LimitIntervalReset; } set { _LimitIntervalReset = value; OnPropertyChanged("LimitIntervalReset"); } }
        public decimal IntervalLimitAmount { get { return _IntervalLimitAmount; } set { _IntervalLimitAmount = value; OnPropertyChanged("IntervalLimitAmount"); } }
        public decimal IntervalLimitQty { get { return _IntervalLimitQty; } set { _IntervalLimitQty = value; OnPropertyChanged("IntervalLimitQty"); } }
        public decimal GreaterThan { get { return _GreaterThan; } set { _GreaterThan = value; OnPropertyChanged("GreaterThan"); } }
        public decimal LessThan { get { return _LessThan; } set { _LessThan = value; OnPropertyChanged("LessThan"); } }
        public string GiftVoucher { get { return _GiftVoucher; } set { _GiftVoucher = value; OnPropertyChanged("GiftVoucher"); } }
        public ObservableCollection<ComboList> ComboList { get { return _ComboList; } set { _ComboList = value; OnPropertyChanged("ComboList"); } }
    }
}
