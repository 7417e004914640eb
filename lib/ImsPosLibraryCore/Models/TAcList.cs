/*
 * Holds one account or group row and lets it serve as a node of the account tree through the
 * TreeNodeModel overrides at the end. Every editable column raises a change notification; ISACTIVE
 * is a plain property and raises none.
 */
using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of RMD_ACLIST: a ledger account (TYPE "A") or an account group (TYPE "G"), a node of
    /// the account tree under its PARENT. BALANCE is the balance worked out for the screen.
    /// </summary>
    public class TAcList : TreeNodeModel
    {
        private string _ACID;
        public string ACID { get { return _ACID; } set { _ACID = value; OnPropertyChanged("ACID"); } }
        private string _ACNAME;
        public string ACNAME { get { return _ACNAME; } set { _ACNAME = value; OnPropertyChanged("ACNAME"); } }
        private string _ACCODE;
        public string ACCODE { get { return _ACCODE; } set { _ACCODE = value; OnPropertyChanged("ACCODE"); } }
        private string _PARENT;
        public string PARENT { get { return _PARENT; } set { _PARENT = value; OnPropertyChanged("PARENT"); } }
        private string _TYPE;
        public string TYPE { get { return _TYPE; } set { _TYPE = value; OnPropertyChanged("TYPE"); } }
        /// <summary>
        /// The account's depth in the tree, held as a byte.
        /// </summary>
        private byte _LEVELS;
        public byte LEVELS { get { return _LEVELS; } set { _LEVELS = value; OnPropertyChanged("LEVELS"); } }
        private string _ADDRESS;
        public string ADDRESS { get { return _ADDRESS; } set { _ADDRESS = value; OnPropertyChanged("ADDRESS"); } }
        private string _VATNO;
        public string VATNO { get { return _VATNO; } set { _VATNO = value; OnPropertyChanged("VATNO"); } }
        private int _CRPERIOD;
        public int CRPERIOD { get { return _CRPERIOD; } set { _CRPERIOD = value; OnPropertyChanged("CRPERIOD"); } }
        private byte _HASSUBLEDGER;
        public byte HASSUBLEDGER { get { return _HASSUBLEDGER; } set { _HASSUBLEDGER = value; OnPropertyChanged("HASSUBLEDGER"); } }
        /// <summary>
        /// Not a column of the row; a caller computes it and sets it for display.
        /// </summary>
        private decimal _BALANCE;
        public decimal BALANCE { get { return _BALANCE; } set { _BALANCE = value; OnPropertyChanged("BALANCE"); } }
        private string _PMODE;
        public string PMODE { get { return _PMODE; } set { _PMODE = value; OnPropertyChanged("PMODE"); } }
        /// <summary>RMD_ACLIST.ISACTIVE: 0 for a discontinued account (null counts as active).</summary>
        public byte? ISACTIVE { get; set; }

        /// <summary>
        /// ACID identifies the node and PARENT names its parent's ACID, so these two link the tree;
        /// for example, an account with PARENT "G1" sits under the group whose ACID is "G1".
        /// </summary>
        public override string NodeID => ACID;
        public override string NodeCode => ACCODE;
        public override string NodeName => ACNAME;
        /// <summary>
        /// The TYPE letter is exposed as the node's extra attribute.
        /// </summary>
        public override string NodeAttr1 => TYPE;
        public override string ParentID => PARENT;
        /// <summary>
        /// Only "G" counts as a group; "A", null or any other value is a leaf.
        /// </summary>
        public override bool IsGroup => TYPE == "G";
    }
}
