/*
 * Holds the fields that account and sub-ledger voucher lines share. Each property's setter stores
 * the value and then calls the inherited OnPropertyChanged with that property's name as a string,
 * so bound screens refresh on every assignment. Renaming a property therefore means changing the
 * string as well.
 */
using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// What an account line and a sub-ledger line of a voucher share: the voucher they belong to
    /// and the account (A_ACID) debited (DRAMNT) or credited (CRAMNT) against B_ACID.
    /// </summary>
    public abstract class AccountLine : BaseModel
    {
        /// <summary>
        /// VCHRNO, DIVISION and PhiscalID are plain strings that start null, and nothing here fills
        /// them from the voucher they name.
        /// </summary>
        private string _VCHRNO;
        public string VCHRNO { get { return _VCHRNO; } set { _VCHRNO = value; OnPropertyChanged("VCHRNO"); } }
        private string _DIVISION;
        public string DIVISION { get { return _DIVISION; } set { _DIVISION = value; OnPropertyChanged("DIVISION"); } }
        private string _PhiscalID;
        public string PhiscalID { get { return _PhiscalID; } set { _PhiscalID = value; OnPropertyChanged("PhiscalID"); } }
        private string _CHALANNO;
        public string CHALANNO { get { return _CHALANNO; } set { _CHALANNO = value; OnPropertyChanged("CHALANNO"); } }
        /// <summary>
        /// Until it is set, VoucherType reads as None, the enum's first value.
        /// </summary>
        private VoucherTypeEnum _VoucherType;
        public VoucherTypeEnum VoucherType { get { return _VoucherType; } set { _VoucherType = value; OnPropertyChanged("VoucherType"); } }
        private string _A_ACID;
        public string A_ACID { get { return _A_ACID; } set { _A_ACID = value; OnPropertyChanged("A_ACID"); } }
        private string _B_ACID;
        public string B_ACID { get { return _B_ACID; } set { _B_ACID = value; OnPropertyChanged("B_ACID"); } }
        private string _ACNAME;
        public string ACNAME { get { return _ACNAME; } set { _ACNAME = value; OnPropertyChanged("ACNAME"); } }
        /// <summary>
        /// The debit and credit amounts are separate fields that each start at zero. Setting one
        /// leaves the other as it was.
        /// </summary>
        private decimal _DRAMNT;
        public decimal DRAMNT { get { return _DRAMNT; } set { _DRAMNT = value; OnPropertyChanged("DRAMNT"); } }
        private decimal _CRAMNT;
        public decimal CRAMNT { get { return _CRAMNT; } set { _CRAMNT = value; OnPropertyChanged("CRAMNT"); } }
        private string _NARATION;
        public string NARATION { get { return _NARATION; } set { _NARATION = value; OnPropertyChanged("NARATION"); } }
    }
}
