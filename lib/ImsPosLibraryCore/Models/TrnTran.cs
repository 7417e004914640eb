/*
 * Holds one account line of a voucher as properties whose setters raise a change notice, and
 * checks it through IDataErrorInfo. A bound view asks the indexer column by column, and Error
 * joins the account check with the amount check.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// An account line of a voucher, a row of RMD_TRNTRAN, with the sub-ledger lines that split
    /// it. Error tells what keeps the line from being saved, empty when nothing does.
    /// </summary>
    public class TrnTran : AccountLine, IDataErrorInfo
    {
        private string _TOACID;
        public string TOACID { get { return _TOACID; } set { _TOACID = value; OnPropertyChanged("TOACID"); } }
        private string _ACCODE;
        public string ACCODE { get { return _ACCODE; } set { _ACCODE = value; OnPropertyChanged("ACCODE"); } }
        private string _NARATION1;
        public string NARATION1 { get { return _NARATION1; } set { _NARATION1 = value; OnPropertyChanged("NARATION1"); } }
        private string _CostCenter;
        public string CostCenter { get { return _CostCenter; } set { _CostCenter = value; OnPropertyChanged("CostCenter"); } }
        private string _ChequeNo;
        public string ChequeNo { get { return _ChequeNo; } set { _ChequeNo = value; OnPropertyChanged("ChequeNo"); } }
        private DateTime? _ChequeDate;
        public DateTime? ChequeDate { get { return _ChequeDate; } set { _ChequeDate = value; OnPropertyChanged("ChequeDate"); } }
        private int _MultiJournalSno;
        public int MultiJournalSno { get { return _MultiJournalSno; } set { _MultiJournalSno = value; OnPropertyChanged("MultiJournalSno"); } }
        private TAcList _AccountItem;
        public TAcList AccountItem { get { return _AccountItem; } set { _AccountItem = value; OnPropertyChanged("AccountItem"); } }
        /// <summary>
        /// Starts as an empty collection, so a new line can take sub-ledger splits without a null
        /// check. The setter swaps in a whole new collection and raises its notice.
        /// </summary>
        private ObservableCollection<TSubLedgerTran> _SubledgerTranList = new ObservableCollection<TSubLedgerTran>();
        public ObservableCollection<TSubLedgerTran> SubledgerTranList { get { return _SubledgerTranList; } set { _SubledgerTranList = value; OnPropertyChanged("SubledgerTranList"); } }

        /// <summary>What is wrong with the line: no account, a negative amount, or both a debit and a credit.</summary>
        public string Error
        {
            get { return this["A_ACID"] + this["DRAMNT"]; }
        }

        /// <summary>
        /// Answers one column at a time. Any column other than these three gives an empty string,
        /// meaning no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "A_ACID":
                        // Either source of the account is enough: a line with an empty A_ACID
                        // still passes once an AccountItem with an ACID is chosen.
                        return string.IsNullOrEmpty(A_ACID) && string.IsNullOrEmpty(AccountItem?.ACID) ? "The account is not selected." : "";
                    case "DRAMNT":
                    // Both amount columns share one check, so an error marks both. The negative
                    // test runs first: DRAMNT -5 with CRAMNT 10 reports the negative amount,
                    // DRAMNT 100 with CRAMNT 50 breaks the debit-or-credit rule, and DRAMNT 100
                    // with CRAMNT 0 passes.
                    case "CRAMNT":
                        if (DRAMNT < 0 || CRAMNT < 0) return "The amount cannot be negative.";
                        return DRAMNT > 0 && CRAMNT > 0 ? "A line is either a debit or a credit." : "";
                    default:
                        return "";
                }
            }
        }
    }
}
