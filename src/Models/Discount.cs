/*
 * Carries a discount's rate, amount and type for binding; each setter stores the value and then
 * raises a change notice under its property name.
 */
using ImsPosLibraryCore.Helper;

namespace POS.Models
{
    public class Discount:BaseModel
    {

        /// <summary>
        /// Members carry explicit values 0 to 3, so an int cast to DisType maps by these numbers:
        /// reordering the names keeps the mapping, renumbering changes it.
        /// </summary>
        public enum DisType
        {
            NoDiscountIfSchemeDiscount = 0,
            DiscountBeforeSchemeDiscount = 1,
            DiscountAfterSchemeDiscount = 2,
            DiscountForAllproductAfterScheme = 3
        }

        private double _DiscountAmount;

        public double DiscountRate
        {
            get { return _DiscountRate; }
            set { _DiscountRate = value; OnPropertyChanged("DiscountRate"); }
        }
        private double _DiscountRate;

        public double DiscountAmount
        {
            get { return _DiscountAmount; }
            set { _DiscountAmount = value; OnPropertyChanged("DiscountAmount"); }
        }

        private DisType _DiscountType;

        public DisType DiscountType
        {
            get { return _DiscountType; }
            set { _DiscountType = value; OnPropertyChanged("DiscountType"); }
        }
    }
}
