namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A sub-ledger line under an account line, a row of RMD_SUBLEDGERTRAN: the
    /// sub-ledger (SubledgerItem, A_ACID) debited or credited for part of the account line's
    /// amount. Amount is the figure the entry grid shows.
    /// </summary>
    public class TSubLedgerTran : AccountLine
    {
        private decimal _Amount;
        public decimal Amount { get { return _Amount; } set { _Amount = value; OnPropertyChanged("Amount"); } }
        private TSubLedger _SubledgerItem;
        public TSubLedger SubledgerItem { get { return _SubledgerItem; } set { _SubledgerItem = value; OnPropertyChanged("SubledgerItem"); } }
    }
}
