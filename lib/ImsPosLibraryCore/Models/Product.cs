/*
 * Holds one item as the product master and voucher screens use it, and lets the same object act as
 * a node of the product tree. The string constructor fills the object by fetching the MENUITEM row
 * through ProductSaveAndUpdate and copying its values onto itself, adding the item's alternate
 * units only on request. Every added property raises a change notification when set, so a bound
 * screen sees edits. The tree members map the node interface onto MENUITEM columns, and search and
 * expansion pass this node and its Children list to TreeSearch.
 */
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// An item as the product master and the voucher screens use it: the MENUITEM row with its
    /// alternate units, stock levels and warnings, ledger accounts, divisions and the discount
    /// and scheme figures the discount screens edit, and its place in the product tree: Parent,
    /// Children and ProductType, the level-1 group above it. RowChanged is 1 once a screen
    /// changed it.
    /// </summary>
    public class Product : TMenuitem, ITreeNode
    {
        /// <summary>
        /// Leaves every field at its default, with empty AlternateUnits, MultiStockLevels,
        /// MultiDivisions and Children collections.
        /// </summary>
        public Product()
        {
        }

        /// <summary>A product node of the product tree at a depth (LEVELS).</summary>
        public Product(int levels)
        {
            // Only the depth is set, so the node has no code, name or parent until a caller fills
            // them.
            LEVELS = levels;
        }

        /// <summary>
        /// The item of a code as MENUITEM holds it, with its units (base unit first) when
        /// withAlternateUnits; an empty or unknown code gives an empty product.
        /// </summary>
        public Product(string mcode, bool withAlternateUnits = false)
        {
            // A null or empty code returns before any database call, leaving the same empty
            // product the parameterless constructor gives.
            if (string.IsNullOrEmpty(mcode)) return;
            // The same data-access object serves both the item lookup and the alternate-unit
            // lookup below.
            var data = new ProductSaveAndUpdate();
            Product row = data.GetMenuItem(mcode);
            // An unknown code also returns a blank product rather than throwing, so a caller
            // cannot tell it from an empty code except by checking MCODE.
            if (row == null) return;
            // The fetched row is a separate Product; its property values are copied onto this
            // instance so that the constructor's caller gets the filled object.
            GlobalClass.CopyPropertyValues(row, this);
            // Without the flag AlternateUnits keeps its initial empty collection; with it the
            // collection is replaced, which raises the AlternateUnits change notification.
            if (withAlternateUnits)
                AlternateUnits = new ObservableCollection<AlternateUnit>(data.GetItemAltUnits(mcode));
        }

        /// <summary>
        /// The collections start empty rather than null, so screens can bind to them and add rows
        /// without a null check.
        /// </summary>
        private ObservableCollection<AlternateUnit> _AlternateUnits = new ObservableCollection<AlternateUnit>();
        public ObservableCollection<AlternateUnit> AlternateUnits { get { return _AlternateUnits; } set { _AlternateUnits = value; OnPropertyChanged("AlternateUnits"); } }
        private ObservableCollection<MultiStockLevel> _MultiStockLevels = new ObservableCollection<MultiStockLevel>();
        public ObservableCollection<MultiStockLevel> MultiStockLevels { get { return _MultiStockLevels; } set { _MultiStockLevels = value; OnPropertyChanged("MultiStockLevels"); } }
        private ObservableCollection<TDivision> _MultiDivisions = new ObservableCollection<TDivision>();
        public ObservableCollection<TDivision> MultiDivisions { get { return _MultiDivisions; } set { _MultiDivisions = value; OnPropertyChanged("MultiDivisions"); } }
        private string _BillingDisplay;
        public string BillingDisplay { get { return _BillingDisplay; } set { _BillingDisplay = value; OnPropertyChanged("BillingDisplay"); } }
        private string _CBM;
        public string CBM { get { return _CBM; } set { _CBM = value; OnPropertyChanged("CBM"); } }
        private string _COLOR;
        public string COLOR { get { return _COLOR; } set { _COLOR = value; OnPropertyChanged("COLOR"); } }
        private string _SIZE;
        public string SIZE { get { return _SIZE; } set { _SIZE = value; OnPropertyChanged("SIZE"); } }
        private string _GENERIC;
        public string GENERIC { get { return _GENERIC; } set { _GENERIC = value; OnPropertyChanged("GENERIC"); } }
        private string _MajorGroup;
        public string MajorGroup { get { return _MajorGroup; } set { _MajorGroup = value; OnPropertyChanged("MajorGroup"); } }
        private string _WHOUSE;
        public string WHOUSE { get { return _WHOUSE; } set { _WHOUSE = value; OnPropertyChanged("WHOUSE"); } }
        private string _PAC;
        public string PAC { get { return _PAC; } set { _PAC = value; OnPropertyChanged("PAC"); } }
        private string _PRAC;
        public string PRAC { get { return _PRAC; } set { _PRAC = value; OnPropertyChanged("PRAC"); } }
        private string _SAC;
        public string SAC { get { return _SAC; } set { _SAC = value; OnPropertyChanged("SAC"); } }
        private string _SRAC;
        public string SRAC { get { return _SRAC; } set { _SRAC = value; OnPropertyChanged("SRAC"); } }
        private string _PDisMode;
        public string PDisMode { get { return _PDisMode; } set { _PDisMode = value; OnPropertyChanged("PDisMode"); } }
        private decimal _PDisrate;
        public decimal PDisrate { get { return _PDisrate; } set { _PDisrate = value; OnPropertyChanged("PDisrate"); } }
        private string _PMCAT;
        public string PMCAT { get { return _PMCAT; } set { _PMCAT = value; OnPropertyChanged("PMCAT"); } }
        private string _PMCAT1;
        public string PMCAT1 { get { return _PMCAT1; } set { _PMCAT1 = value; OnPropertyChanged("PMCAT1"); } }
        private string _SchemeName;
        public string SchemeName { get { return _SchemeName; } set { _SchemeName = value; OnPropertyChanged("SchemeName"); } }
        private decimal _DiscountNodeAMOUNT;
        public decimal DiscountNodeAMOUNT { get { return _DiscountNodeAMOUNT; } set { _DiscountNodeAMOUNT = value; OnPropertyChanged("DiscountNodeAMOUNT"); } }
        private decimal _DiscountNodeRATE;
        public decimal DiscountNodeRATE { get { return _DiscountNodeRATE; } set { _DiscountNodeRATE = value; OnPropertyChanged("DiscountNodeRATE"); } }
        private decimal _PRERATE;
        public decimal PRERATE { get { return _PRERATE; } set { _PRERATE = value; OnPropertyChanged("PRERATE"); } }
        private decimal _PRERATE1;
        public decimal PRERATE1 { get { return _PRERATE1; } set { _PRERATE1 = value; OnPropertyChanged("PRERATE1"); } }
        private decimal _LabeledMRP;
        public decimal LabeledMRP { get { return _LabeledMRP; } set { _LabeledMRP = value; OnPropertyChanged("LabeledMRP"); } }
        private decimal _VRATE;
        public decimal VRATE { get { return _VRATE; } set { _VRATE = value; OnPropertyChanged("VRATE"); } }
        private decimal _MAXLEVEL;
        public decimal MAXLEVEL { get { return _MAXLEVEL; } set { _MAXLEVEL = value; OnPropertyChanged("MAXLEVEL"); } }
        private decimal _MINLEVEL;
        public decimal MINLEVEL { get { return _MINLEVEL; } set { _MINLEVEL = value; OnPropertyChanged("MINLEVEL"); } }
        private decimal _ROLEVEL;
        public decimal ROLEVEL { get { return _ROLEVEL; } set { _ROLEVEL = value; OnPropertyChanged("ROLEVEL"); } }
        private byte _MAXWARN;
        public byte MAXWARN { get { return _MAXWARN; } set { _MAXWARN = value; OnPropertyChanged("MAXWARN"); } }
        private byte _MINWARN;
        public byte MINWARN { get { return _MINWARN; } set { _MINWARN = value; OnPropertyChanged("MINWARN"); } }
        private byte _ROWARN;
        public byte ROWARN { get { return _ROWARN; } set { _ROWARN = value; OnPropertyChanged("ROWARN"); } }
        private byte _REQEXPDATE;
        public byte REQEXPDATE { get { return _REQEXPDATE; } set { _REQEXPDATE = value; OnPropertyChanged("REQEXPDATE"); } }
        private byte _INDIVIDUAL_VAT;
        public byte INDIVIDUAL_VAT { get { return _INDIVIDUAL_VAT; } set { _INDIVIDUAL_VAT = value; OnPropertyChanged("INDIVIDUAL_VAT"); } }
        private int _SHELFLIFE;
        public int SHELFLIFE { get { return _SHELFLIFE; } set { _SHELFLIFE = value; OnPropertyChanged("SHELFLIFE"); } }
        /// <summary>
        /// A screen sets this flag when it edits the product; nothing in this class sets or clears
        /// it.
        /// </summary>
        private int _RowChanged;
        public int RowChanged { get { return _RowChanged; } set { _RowChanged = value; OnPropertyChanged("RowChanged"); } }
        private bool _HasTransaction;
        public bool HasTransaction { get { return _HasTransaction; } set { _HasTransaction = value; OnPropertyChanged("HasTransaction"); } }
        private bool _SelectedIcon;
        public bool SelectedIcon { get { return _SelectedIcon; } set { _SelectedIcon = value; OnPropertyChanged("SelectedIcon"); } }
        private bool _IsSelected;
        public bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; OnPropertyChanged("IsSelected"); } }
        private bool _IsExpanded;
        public bool IsExpanded { get { return _IsExpanded; } set { _IsExpanded = value; OnPropertyChanged("IsExpanded"); } }
        /// <summary>
        /// Starts true, so a node counts as matching before any search has run on it.
        /// </summary>
        private bool _IsMatch = true;
        public bool IsMatch { get { return _IsMatch; } set { _IsMatch = value; OnPropertyChanged("IsMatch"); } }
        /// <summary>
        /// The level-1 group above the product; it is held as a separate reference and is not
        /// worked out from Parent here.
        /// </summary>
        private Product _ProductType;
        public Product ProductType { get { return _ProductType; } set { _ProductType = value; OnPropertyChanged("ProductType"); } }
        /// <summary>
        /// The object link to the parent node; the stored parent code is PARENT, which ParentID
        /// returns.
        /// </summary>
        private Product _Parent;
        public Product Parent { get { return _Parent; } set { _Parent = value; OnPropertyChanged("Parent"); } }
        private ObservableCollection<Product> _Children = new ObservableCollection<Product>();
        public ObservableCollection<Product> Children { get { return _Children; } set { _Children = value; OnPropertyChanged("Children"); } }
        private string _DIVISIONS;
        public string DIVISIONS { get { return _DIVISIONS; } set { _DIVISIONS = value; OnPropertyChanged("DIVISIONS"); } }

        /// <summary>
        /// MCODE identifies the node and PARENT names its parent's MCODE, so these two build the
        /// tree links. For example, an item with PARENT "G1" sits under the node whose MCODE is
        /// "G1".
        /// </summary>
        public string NodeID => MCODE;
        public string NodeCode => MENUCODE;
        public string NodeName => DESCA;
        public string NodeAttr1 => BARCODE;
        public string ParentID => PARENT;
        /// <summary>
        /// Only TYPE "G" marks a group; any other TYPE, null included, is a leaf.
        /// </summary>
        public bool IsGroup => TYPE == "G";

        /// <summary>
        /// The interface parent is the same object as Parent, so setting either one changes both.
        /// </summary>
        ITreeNode ITreeNode.Parent
        {
            get { return Parent; }
            // A node that is not a Product is turned into null by the cast, which clears Parent.
            set { Parent = value as Product; }
        }

        /// <summary>The children as tree nodes: a copy of Children, which stays the list to add to.</summary>
        ObservableCollection<ITreeNode> ITreeNode.Children
        {
            // Each read builds a new collection, so adding to or removing from it leaves Children
            // unchanged.
            get { return new ObservableCollection<ITreeNode>(Children); }
            // Only Product entries are kept and others are dropped; a null value makes OfType
            // throw.
            set { Children = new ObservableCollection<Product>(value.OfType<Product>()); }
        }

        public bool IsCriteriaMatched(string criteria)
        {
            // Whether this node alone matches is decided by TreeSearch from the node's own values.
            return TreeSearch.IsCriteriaMatched(this, criteria);
        }

        public void ApplyCriteria(string criteria, Stack<ITreeNode> ancestors)
        {
            // The ancestors stack comes from the caller; this node and its Children list are
            // passed as they are.
            TreeSearch.ApplyCriteria(this, Children, criteria, ancestors);
        }

        public void Search(string criteria)
        {
            // The real Children list is passed, not the interface copy, so TreeSearch works on the
            // live nodes.
            TreeSearch.Search(this, Children, criteria);
        }

        public void ExpandParent(ITreeNode CurItem)
        {
            // This node's own state is not used; only the given item is handed to TreeSearch.
            TreeSearch.ExpandParent(CurItem);
        }
    }
}
