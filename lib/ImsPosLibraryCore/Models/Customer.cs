using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>A loyalty member: the points earned, redeemed and remaining on the card.</summary>
    public class Customer : BaseModel
    {
        private string _MemberNo;
        public string MemberNo { get { return _MemberNo; } set { _MemberNo = value; OnPropertyChanged("MemberNo"); } }

        /// <summary>The member's name, address, phone, scheme, card, PAN and card expiry, as the customer screen lists the members.</summary>
        public string FNAME { get; set; }
        public string MNAME { get; set; }
        public string LNAME { get; set; }
        public string Address { get; set; }
        public string MobileNo { get; set; }
        public string MemberScheme { get; set; }
        public string CardNo { get; set; }
        public string PANNo { get; set; }
        public System.DateTime ExpiryDate { get; set; }

        private decimal _PointEarned;
        public decimal PointEarned { get { return _PointEarned; } set { _PointEarned = value; OnPropertyChanged("PointEarned"); } }

        private decimal _PointRedeemed;
        public decimal PointRedeemed { get { return _PointRedeemed; } set { _PointRedeemed = value; OnPropertyChanged("PointRedeemed"); } }

        private decimal _PointRemaining;
        public decimal PointRemaining { get { return _PointRemaining; } set { _PointRemaining = value; OnPropertyChanged("PointRemaining"); } }

        private string _Remarks;
        public string Remarks { get { return _Remarks; } set { _Remarks = value; OnPropertyChanged("Remarks"); } }
    }
}
