/*
 * Backs a WPF screen for defining discount schemes around one working TDiscount_Rate,
 * Discount_Rate, whose ComboList carries the detail lines, and a numeric SchemeType that picks the
 * kind: 1 for group, parent or item discounts chosen from a product tree, 2 for combos, 4 for bulk
 * quantity deals and 5 for any-item deals. Selection setters and PropertyChanged handlers on the
 * header and on the line editors check input as it is typed and switch the IsEnabled flags, so
 * rate and amount inputs are opened and closed against each other. UndoMethod rebuilds every
 * editor and reloads the schedule, scheme and item lists, several of them on background tasks
 * whose results are assigned after an await. Choosing a saved scheme runs getValueFromID, which
 * puts the screen into the matching SchemeType and refills the editors. SaveMethod turns the
 * editors into TDiscount_Rate records for the data-access object ssu, and a successful save or
 * delete ends in UndoMethod.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibrary.Helpers;
using POS.Library;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using POS.UserInterfaces.Configuration;
using System.Windows.Controls;
using System.Data;
using ImsPosLibraryCore.DataAccessLayer;

namespace POS.ViewModel.Configuration
{
    /// <summary>
    /// Uses Tmode, _action, SetAction, _TotalNodes, DivisionList and GetNode from
    /// BaseViewModelWithTree, and overrides its NewMethod, EditMethod, SaveMethod, UndoMethod and
    /// DeleteMethod hooks for this screen.
    /// </summary>
    public class SchemeViewModel : BaseViewModelWithTree
    {
        #region SchemeFields And Property

        #region Fields

        private String _Category;
        private String _CategoryFromDiscountSetting;
        private ObservableCollection<object> _CategoryList;
        private string _SelectedSchemeDiscountCategory;
        private DataTable _dataTable;
        private ObservableCollection<Object> _TempList;
        private string _SelectedPaymentmode;
        private DiscountSettingWithAmountViewModel _ItemDiscount;
        private ObservableCollection<ITreeNode> _AddTreeList;
        private ObservableCollection<Product> _TreeSource;
        private Product _MenuItem;
        private Product _MenuObj;
        private ObservableCollection<Product> _SelectedByMGroupList;
        private ObservableCollection<Product> _SelectedByItemList;
        private ObservableCollection<Schedule> _ScheduleList;
        private TDiscount_Rate _SelectedTableItem;
        private Product _SelectedItemNode;
        private Schedule _SelectedDiscount;
        /// <summary>
        /// Single data-access object for the whole view model, given the connection string held in
        /// GlobalClass.TConnectionString when the instance is created. Every read, save and delete
        /// below goes through it, and the async loaders call it from thread-pool tasks, so the same
        /// instance is used from more than one thread.
        /// </summary>
        private SchemeSaveAndUpdateDAL ssu = new SchemeSaveAndUpdateDAL
        {
            ConnString = GlobalClass.TConnectionString
        };

        /// <summary>
        /// Stored as MCAT on every saved scheme. The setter also copies the value into
        /// ItemDiscount.Category, so ItemDiscount must exist before this is first set; the
        /// constructor creates it before anything else.
        /// </summary>
        public string SelectedSchemeDiscountCategory
        {
            get { return _SelectedSchemeDiscountCategory; }
            set
            {
                _SelectedSchemeDiscountCategory = value;
                OnPropertyChanged("SelectedSchemeDiscountCategory");
                ItemDiscount.Category = value;
            }
        }

        /// <summary>
        /// Read only by SaveScheme's group and parent path, where it becomes TenderMode; the other
        /// scheme types are saved without it.
        /// </summary>
        public string SelectedPaymentmode
        {
            get { return _SelectedPaymentmode; }
            set { _SelectedPaymentmode = value; OnPropertyChanged("SelectedPaymentmode"); }
        }

        /// <summary>
        /// Set in the constructor to the code of CategoryList[0], which SetCategoryList always
        /// makes the "All" entry. executeAddItemToGrid passes it to gelAllSelectedItemList when a
        /// group is expanded into its items.
        /// </summary>
        public String Category
        {
            get { return _Category; }
            set
            {
                _Category = value;
                OnPropertyChanged("Category");
            }
        }

        /// <summary>
        /// Writes ItemDiscount.Category as SelectedSchemeDiscountCategory does, but before the
        /// change is raised; whichever of the two setters runs last decides ItemDiscount.Category.
        /// </summary>
        public String CategoryFromDiscountSetting
        {
            get { return _CategoryFromDiscountSetting; }
            set
            {
                _CategoryFromDiscountSetting = value;
                ItemDiscount.Category = value;
                OnPropertyChanged("CategoryFromDiscountSetting");
            }
        }

        public DiscountSettingWithAmountViewModel ItemDiscount
        {
            get { return _ItemDiscount; }
            set
            {
                _ItemDiscount = value;
                OnPropertyChanged("ItemDiscount");
            }
        }

        /// <summary>
        /// Rebuilt from DivisionList on every read, mapping NAME to INITIAL; ToDictionary throws
        /// ArgumentException if two divisions share a NAME, and the getter has no catch.
        /// </summary>
        public Dictionary<string, string> DivisionDictionary
        {
            get { return DivisionList.ToDictionary(x => x.NAME, x => x.INITIAL); }
        }

        #endregion

        #region Scheme Page Section

        #region Scheme section Control

        #region Discount Types

        private bool _IsDiscountTypeRate;
        private bool _IsDiscountTypeAmount;
        private decimal _TotalComboPrice;

        /// <summary>
        /// The equality guard keeps repeated sets from clearing anything. On a real change for a
        /// combo (SchemeType 2 or a loaded "Combo" row) the combo lines are dropped, since lines
        /// priced under one discount type do not fit the other; CheckDiscountTypeRadio then zeroes
        /// the header discount and swaps the enabled inputs. getValueFromID reloads ComboList after
        /// setting this flag because of this clearing.
        /// </summary>
        public bool IsDiscountTypeRate
        {
            get { return _IsDiscountTypeRate; }
            set
            {
                if (IsDiscountTypeRate == value)
                    return;
                _IsDiscountTypeRate = value;

                if (Discount_Rate != null)
                {
                    if (this.SchemeType == 2 || Discount_Rate.SchemeType == "Combo")
                    {
                        Discount_Rate.ComboList = new ObservableCollection<ComboList>();
                    }
                }
                OnPropertyChanged("IsDiscountTypeRate");
                CheckDiscountTypeRadio();
            }
        }

        /// <summary>
        /// Clears combo lines the same way as IsDiscountTypeRate; CheckDiscountTypeRadio decides
        /// the enabled inputs from IsDiscountTypeRate alone, so this flag reaches them only through
        /// that one.
        /// </summary>
        public bool IsDiscountTypeAmount
        {
            get { return _IsDiscountTypeAmount; }
            set
            {
                if (IsDiscountTypeAmount == value)
                    return;
                _IsDiscountTypeAmount = value;

                if (Discount_Rate != null)
                {
                    if (this.SchemeType == 2 || Discount_Rate.SchemeType == "Combo")
                    {
                        Discount_Rate.ComboList = new ObservableCollection<ComboList>();
                    }
                }
                OnPropertyChanged("IsDiscountTypeAmount");
                CheckDiscountTypeRadio();
            }
        }

        /// <summary>
        /// Sum of Rate_A × Quantity over Discount_Rate.ComboList, kept current by
        /// CalcuateTotalComboPrice. VATCalculation(0) divides by it to spread a combo-wide amount,
        /// and TDiscount_Rate_PropertyChanged compares the header amount against it.
        /// </summary>
        public decimal TotalComboPrice
        {
            get => _TotalComboPrice;
            set
            {
                _TotalComboPrice = value;
                OnPropertyChanged("TotalComboPrice");
            }
        }

        /// <summary>
        /// Any change notification raised by zeroing DisAmount, DisRate and VAT reaches
        /// TDiscount_Rate_PropertyChanged, and the flag assignments below come last so they
        /// override what that handler set. Rate mode opens the header and per-item rate boxes and
        /// closes both amount boxes; any other state does the reverse. A null Discount_Rate or a
        /// failing handler is reported through IMSErrorHandler instead of being thrown.
        /// </summary>
        public void CheckDiscountTypeRadio()
        {
            try
            {
                Discount_Rate.DisAmount = 0;
                Discount_Rate.DisRate = 0;
                Discount_Rate.VAT = 0;

                if (IsDiscountTypeRate)
                {
                    IsEnabledRate = true;
                    IsEnabledItemRate = true;
                    IsEnabledAmount = false;
                    IsEnabledItemAmount = false;
                }
                else
                {
                    IsEnabledRate = false;
                    IsEnabledItemRate = false;
                    IsEnabledAmount = true;
                    IsEnabledItemAmount = true;
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("DiscountType Radio", ex.Message));
            }
        }

        #endregion

        private bool _DataGridEnabled;

        /// <summary>
        /// UndoMethod sets it true; NewMethod runs UndoMethod first and then sets it false, and
        /// EditMethod also sets it false.
        /// </summary>
        public bool DataGridEnabled
        {
            get { return _DataGridEnabled; }
            set
            {
                _DataGridEnabled = value;
                OnPropertyChanged("DataGridEnabled");
            }
        }

        private bool _TreeItemRateEnabled;

        /// <summary>
        /// executeTreeItemRate sets it false when it copies an amount to sibling rows.
        /// </summary>
        public bool TreeItemRateEnabled
        {
            get { return _TreeItemRateEnabled; }
            set
            {
                _TreeItemRateEnabled = value;
                OnPropertyChanged("TreeItemRateEnabled");
            }
        }

        private bool _TreeItemAmountEnabled;
        /// <summary>
        /// executeTreeItemRate sets it false when it copies a rate to sibling rows.
        /// </summary>
        public bool TreeItemAmountEnabled
        {
            get { return _TreeItemAmountEnabled; }
            set
            {
                _TreeItemAmountEnabled = value;
                OnPropertyChanged("TreeItemAmountEnabled");
            }
        }

        /// <summary>
        /// The chosen schedule. SaveScheme refuses to run while it is null and converts its
        /// ScheduleId text to the integer ScheduleID of every record.
        /// </summary>
        public Schedule SelectedDiscount
        {
            get { return _SelectedDiscount; }
            set
            {
                _SelectedDiscount = value;
                OnPropertyChanged("SelectedDiscount");
            }
        }

        protected Byte _VATFOR_DISCOUNT;

        /// <summary>
        /// VAT flag for SchemeType 1 schemes. SaveScheme stores it as the header VAT and, on the
        /// item path, divides entered amounts by 1 + VATRate when it is 1. getValueFromID copies it
        /// from the loaded row, while UndoMethod resets the backing field directly, which raises no
        /// change notification.
        /// </summary>
        public Byte VATFOR_DISCOUNT
        {
            get { return _VATFOR_DISCOUNT; }
            set
            {
                _VATFOR_DISCOUNT = value;
                OnPropertyChanged("VATFOR_DISCOUNT");
                VAT();
            }
        }

        private bool _IsCapByItem;
        /// <summary>
        /// Setting true shows the item cap field and hides the amount one; setting false changes
        /// neither, so IsCapByAmt has to be set true to switch. CapContent is derived from this
        /// flag, so its change is raised here as well.
        /// </summary>
        public bool IsCapByItem
        {
            get { return _IsCapByItem; }
            set
            {
                _IsCapByItem = value;
                OnPropertyChanged("IsCapByItem");
                OnPropertyChanged("CapContent");

                if (IsCapByItem)
                {
                    ShowItem = true;
                    ShowAmt = false;
                }
            }
        }

        private bool _IsCapByAmt;

        /// <summary>
        /// Mirror of IsCapByItem: true shows the amount field and hides the item field, false
        /// leaves both alone. No CapContent change is raised here because CapContent reads only
        /// IsCapByItem.
        /// </summary>
        public bool IsCapByAmt
        {
            get { return _IsCapByAmt; }
            set
            {
                _IsCapByAmt = value;
                OnPropertyChanged("IsCapByAmt");
                if (IsCapByAmt)
                {
                    ShowItem = false;
                    ShowAmt = true;
                }
            }
        }

        /// <summary>
        /// 1 while capping by item, otherwise 0, including when neither cap flag is set.
        /// </summary>
        public int CapContent { get => IsCapByItem ? 1 : 0; }

        private string _SelectedReset;
        public string SelectedReset
        {
            get { return _SelectedReset; }
            set
            {
                _SelectedReset = value;
                OnPropertyChanged("SelectedReset");
            }
        }

        private bool _ShowItem;
        public bool ShowItem
        {
            get { return _ShowItem; }
            set
            {
                _ShowItem = value;
                OnPropertyChanged("ShowItem");
            }
        }

        private bool _ShowAmt;

        public bool ShowAmt
        {
            get { return _ShowAmt; }
            set
            {
                _ShowAmt = value;
                OnPropertyChanged("ShowAmt");
            }
        }

        public decimal _TotalItem;

        public decimal TotalItem
        {
            get { return _TotalItem; }
            set
            {
                _TotalItem = value;
                OnPropertyChanged("TotalItem");
            }
        }

        public decimal _TotalAmt;

        public decimal TotalAmt
        {
            get { return _TotalAmt; }
            set
            {
                _TotalAmt = value;
                OnPropertyChanged("TotalAmt");
            }
        }

        #endregion

        public string combodiscounttype { get => _combodiscounttype; set { _combodiscounttype = value; OnPropertyChanged("combodiscounttype"); } }
        private POS.UserInterfaces.Configuration.SchemeXaml _Sch;
        public SchemeXaml Sch
        {
            get { return _Sch; }
            set { _Sch = value; OnPropertyChanged("Sch"); }
        }

        private DiscountInTotals _DiscountInTotals;
        public DiscountInTotals DiscountInTotals
        {
            get { return _DiscountInTotals; }
            set { _DiscountInTotals = value; OnPropertyChanged("DiscountInTotals"); }
        }

        private DiscountInTotals _SelectedRow;

        public DiscountInTotals SelectedRow
        {
            get { return _SelectedRow; }
            set { _SelectedRow = value; OnPropertyChanged("SelectedRow"); }
        }

        private TDiscount_Rate _TDiscount_Rate;
        /// <summary>
        /// The working scheme header for every scheme type; its ComboList holds the detail lines of
        /// combo, bulk and any-items schemes. The setter does not subscribe
        /// TDiscount_Rate_PropertyChanged, so code that assigns a new instance subscribes it
        /// afterwards; an instance without that subscription gets none of the rate and amount
        /// checks.
        /// </summary>
        public TDiscount_Rate Discount_Rate
        {
            get { return _TDiscount_Rate; }
            set { _TDiscount_Rate = value; OnPropertyChanged("Discount_Rate"); }
        }

        private ObservableCollection<TDiscount_Rate> _TDiscountRateList;
        private int _SchemeType;
        private string _Discounttype;

        private ObservableCollection<DiscountInTotals> _DiscountList;
        /// <summary>
        /// Rows of discounts by total, emptied by UndoMethod; executeRemoveGridRow takes rows out
        /// of it.
        /// </summary>
        public ObservableCollection<DiscountInTotals> DiscountList
        {
            get { return _DiscountList; }
            set { _DiscountList = value; OnPropertyChanged("DiscountList"); }
        }

        private ObservableCollection<TMenuitem> _MenuItemList;
        /// <summary>
        /// Items that can head a combo, filled by LoadComboItems after a background call.
        /// getValueFromID looks up a loaded combo's parent here and executeRemoveGridRow puts items
        /// back at index 0, so both expect the load to have finished.
        /// </summary>
        public ObservableCollection<TMenuitem> MenuItemList
        {
            get { return _MenuItemList; }
            set { _MenuItemList = value; OnPropertyChanged("MenuItemList"); }
        }

        private ObservableCollection<TMenuitem> _BulkMenuItemList;
        /// <summary>
        /// Items offered for bulk schemes, filled by LoadBulkMenuItems; getValueFromID and
        /// ExecuteRemoveItemsRow look items up here by MCODE.
        /// </summary>
        public ObservableCollection<TMenuitem> BulkMenuItemList
        {
            get { return _BulkMenuItemList; }
            set { _BulkMenuItemList = value; OnPropertyChanged("BulkMenuItemList"); }
        }

        private ObservableCollection<TMenuitem> _IfAnyMenuItemList;
        /// <summary>
        /// Items offered for any-item schemes, filled by LoadGetIfAnylist; ExecuteRemoveItemsRow
        /// finds a row's item here by MCODE.
        /// </summary>
        public ObservableCollection<TMenuitem> IfAnyMenuItemList
        {
            get { return _IfAnyMenuItemList; }
            set { _IfAnyMenuItemList = value; OnPropertyChanged("IfAnyMenuItemList"); }
        }
        /// <summary>
        /// Holds anonymous objects with name and code members, so they are read through dynamic, as
        /// the constructor does with CategoryList[0].code.
        /// </summary>
        public ObservableCollection<object> CategoryList
        {
            get { return _CategoryList; }
            set
            {
                _CategoryList = value;
                OnPropertyChanged("CategoryList");
            }
        }

        private ObservableCollection<TDiscount_Rate> _TableList;
        /// <summary>
        /// Saved schemes listed on the screen: non-expired ones from LoadTableList, or all of them
        /// while IsExpiredCheckBoxEnabled is true. SelectedMenuItem and SaveScheme search it by
        /// ComboId to keep a parent item from heading a second combo.
        /// </summary>
        public ObservableCollection<TDiscount_Rate> TableList
        {
            get { return _TableList; }
            set { _TableList = value; OnPropertyChanged("TableList"); }
        }

        /// <summary>
        /// Filled by UndoMethod; a null result from the data layer keeps the previous list.
        /// </summary>
        public ObservableCollection<Schedule> ScheduleList
        {
            get { return _ScheduleList; }
            set { _ScheduleList = value; OnPropertyChanged("ScheduleList"); }
        }

        private ObservableCollection<PaymentModeType> _PaymentModeList;

        /// <summary>
        /// Filled once, synchronously, in the constructor.
        /// </summary>
        public ObservableCollection<PaymentModeType> PaymentModeList
        {
            get { return _PaymentModeList; }
            set { _PaymentModeList = value; OnPropertyChanged("PaymentModeList"); }
        }

        public ObservableCollection<TDiscount_Rate> TDiscountRateList
        {
            get { return _TDiscountRateList; }
            set { _TDiscountRateList = value; OnPropertyChanged("TDiscountRateList"); }
        }

        #region RemoveGridRow
        /// <summary>
        /// Each read creates a new RelayCommand with no can-execute predicate, so
        /// executeRemoveGridRow guards against a missing selection itself.
        /// </summary>
        public RelayCommand RemoveGridRow
        {
            get { return new RelayCommand(executeRemoveGridRow); }
        }

        /// <summary>
        /// Moves the selected total-discount row back into the DiscountInTotals editor: its values
        /// are copied by GParse.CopyPropertyValues into a fresh DiscountInTotals, its Menu goes
        /// back to the top of MenuItemList, and the row is removed from DiscountList.
        /// </summary>
        private void executeRemoveGridRow(object obj)
        {
            if (SelectedRow != null)
            {
                // Amount is tested before rate and rate before menu, so a row with both an amount
                // and a rate is classed "comboAmount"; a row with none of the three keeps the
                // previous combodiscounttype.
                if (SelectedRow.DisAmount != 0)
                    combodiscounttype = "comboAmount";
                else if (SelectedRow.DisRate != 0)
                    combodiscounttype = "comboRate";
                else if (SelectedRow.Menu != null)
                    combodiscounttype = "comboItem";
                DiscountInTotals = GParse.CopyPropertyValues(SelectedRow, new DiscountInTotals()) as DiscountInTotals;
                MenuItemList.Insert(0, DiscountInTotals.Menu);
                DiscountList.Remove(SelectedRow);
            }
        }
        #endregion


        private ObservableCollection<ComboList> _ItemsList;
        /// <summary>
        /// Items that can be added as combo lines, loaded by LoadItemsList; ExecuteRemoveComboRow
        /// finds a line's item here by MCODE.
        /// </summary>
        public ObservableCollection<ComboList> ItemsList
        {
            get { return _ItemsList; }
            set { _ItemsList = value; OnPropertyChanged("ItemsList"); }
        }

        private ComboList _SelectedItemObj;
        /// <summary>
        /// The item chosen for the next combo line. A non-null value is checked against the lines
        /// already in Discount_Rate.ComboList; an accepted value also gets a fresh AddingItemObj
        /// wired to AddingItemObj_PropertyChanged, so quantity and discount typed for the previous
        /// item are dropped. Setting null stores it without raising a change.
        /// </summary>
        public ComboList SelectedItemObj
        {
            get { return _SelectedItemObj; }
            set
            {
                if (SelectedItemObj == value)
                    return;

                _SelectedItemObj = value;
                if (value != null)
                {
                    ComboList ExistingItems = Discount_Rate.ComboList.FirstOrDefault(x => x.MCODE == value.MCODE);

                    // A match counts as a duplicate only when it carries another DisID and
                    // SelectedComboRow has no MCODE, that is, when no grid row is being edited.
                    // ExecuteRemoveComboRow selects an item while SelectedComboRow still holds the
                    // row with that code, so re-selecting the item being edited passes.
                    // SelectedComboRow must be non-null whenever a match exists.
                    if (ExistingItems != null && Discount_Rate.DisID != ExistingItems.DisID && SelectedComboRow.MCODE == null)
                    {
                        MessageBox.Show("This item already exists Select  other item.");
                        // The nested set stores null without notification; the OnPropertyChanged
                        // below then reports that null.
                        SelectedItemObj = null;
                    }
                    else
                    {
                        AddingItemObj = new ComboList();
                        AddingItemObj.PropertyChanged += AddingItemObj_PropertyChanged;
                    }
                    OnPropertyChanged("SelectedItemObj");
                }
            }
        }

        private ComboList _AddingItemObj;
        public ComboList AddingItemObj
        {
            get { return _AddingItemObj; }
            set
            {
                _AddingItemObj = value;
                OnPropertyChanged("AddingItemObj");
            }
        }

        /// <summary>
        /// Fetches combo-line candidates on a thread-pool task and assigns ItemsList after the
        /// await; a null result gives an empty list. Being async void it cannot be awaited, so code
        /// right after a call, as in getValueFromID, can still see the previous ItemsList.
        /// </summary>
        public async void LoadItemsList()
        {
            var _Items = await Task.Run(() =>
            {
                return ssu.GetComboItems();
            });

            if (_Items == null)
                ItemsList = new ObservableCollection<ComboList>();
            else
            {
                ItemsList = new ObservableCollection<ComboList>(_Items);
            }
        }

        #region Properties & Properties CHanged event

        private bool _IsEnabledRate;
        public bool IsEnabledRate
        {
            get { return _IsEnabledRate; }
            set
            {
                _IsEnabledRate = value;
                OnPropertyChanged("IsEnabledRate");
            }
        }

        private bool _IsEnabledAmount;
        public bool IsEnabledAmount
        {
            get { return _IsEnabledAmount; }
            set
            {
                _IsEnabledAmount = value;
                OnPropertyChanged("IsEnabledAmount");
            }
        }

        private bool _IsEnabledItemRate;
        public bool IsEnabledItemRate
        {
            get { return _IsEnabledItemRate; }
            set
            {
                _IsEnabledItemRate = value;
                OnPropertyChanged("IsEnabledItemRate");
            }
        }

        private bool _IsEnabledItemAmount;
        public bool IsEnabledItemAmount
        {
            get { return _IsEnabledItemAmount; }
            set
            {
                _IsEnabledItemAmount = value;
                OnPropertyChanged("IsEnabledItemAmount");
            }
        }

        private bool _IsExpiredCheckBoxEnabled;
        /// <summary>
        /// Switches TableList between non-expired schemes (false) and all schemes (true), reloading
        /// only on a real change. The true branch runs the query on a task and then blocks on
        /// Result, so both branches have the data before the setter returns. No change notification
        /// is raised for this property.
        /// </summary>
        public bool IsExpiredCheckBoxEnabled
        {
            get { return _IsExpiredCheckBoxEnabled; }
            set
            {
                if (_IsExpiredCheckBoxEnabled == value)
                    return;
                else
                    _IsExpiredCheckBoxEnabled = value;

                if (IsExpiredCheckBoxEnabled == false)
                {
                    TableList = new ObservableCollection<TDiscount_Rate>(ssu.getAllTableListNotExpired());
                }
                else
                {
                    var OSchemeList = Task.Run(() =>
                    {
                        return ssu.getAllTableList();
                    });
                    TableList = new ObservableCollection<TDiscount_Rate>(OSchemeList.Result);
                }
            }
        }

        private TMenuitem _SelectedBulkItem;
        /// <summary>
        /// Every real change, including to null or an empty TMenuitem, replaces BulkItemObj with a
        /// new BulkItem wired to BulkItemObj_PropertyChanged, copying MCODE and DESCA only when the
        /// item has a non-empty code. Quantities typed into the old BulkItemObj are lost, which is
        /// why getValueFromID must assign its loaded BulkItemObj only after setting this property.
        /// </summary>
        public TMenuitem SelectedBulkItem
        {
            get { return _SelectedBulkItem; }
            set
            {
                try
                {

                    if (_SelectedBulkItem == value)
                    {
                        return;

                    }

                    _SelectedBulkItem = value;
                    OnPropertyChanged("SelectedBulkItem");
                    BulkItemObj = new BulkItem();
                    BulkItemObj.PropertyChanged += BulkItemObj_PropertyChanged;

                    if (_SelectedBulkItem != null && _SelectedBulkItem.MCODE != "" && _SelectedBulkItem.MCODE != null)
                    {
                        BulkItemObj.MCODE = SelectedBulkItem.MCODE;
                        BulkItemObj.DESCA = SelectedBulkItem.DESCA;
                    }
                }
                catch(Exception ex)
                {
                    IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("SelectedBulkItem", ex.Message));
                }
            }
        }

        private BulkItem _BulkItemObj;
        public BulkItem BulkItemObj
        {
            get { return _BulkItemObj; }
            set
            {
                _BulkItemObj = value;
                OnPropertyChanged("BulkItemObj");
            }
        }

        private TMenuitem _SelectedAnyItem;

        /// <summary>
        /// The item picked for the next any-item line; ExecuteAddItemsListCommand requires it to
        /// have MCODE and DESCA and replaces it with an empty TMenuitem after adding.
        /// </summary>
        public TMenuitem SelectedAnyItem
        {
            get { return _SelectedAnyItem; }
            set
            {
                try
                {
                    if (_SelectedAnyItem == value)
                        return;


                    _SelectedAnyItem = value;
                    OnPropertyChanged("SelectedAnyItem");
                }
                catch(Exception ex)
                {
                    IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Selected AnyItem", ex.Message));
                }
            }
        }

        private TMenuitem _SelectedMenuItem;

        /// <summary>
        /// The parent item of a combo. A value whose MCODE already heads another saved combo in
        /// TableList is kept and only warned about. Otherwise the combo restarts: lines cleared,
        /// item editors recreated with their handlers, and ComboId and SchemeName copied from the
        /// item, so a scheme name typed earlier is overwritten. Values with a null MCODE are just
        /// stored, and the change is raised after all of this.
        /// </summary>
        public TMenuitem SelectedMenuItem
        {
            get { return _SelectedMenuItem; }
            set
            {

                try
                {

                
                    if (_SelectedMenuItem == value)
                        return;


                    _SelectedMenuItem = value;

                    if (value != null && value.MCODE!=null)
                    {
                        TDiscount_Rate existingItem = TableList.Where(x => x.ComboId == value.MCODE).FirstOrDefault();

                        // The DisID test spares the scheme being edited: a TableList row carrying
                        // the same DisID as Discount_Rate raises no warning.
                        if (existingItem != null && Discount_Rate.DisID != existingItem.DisID && existingItem.ComboId == SelectedMenuItem.MCODE)
                        {
                            MessageBox.Show("This item already exists Select  other item.");
                        }
                        else
                        {
                            Discount_Rate.ComboList = new ObservableCollection<ComboList>();
                            SelectedItemObj = null;
                            SelectedItemObj = new ComboList();
                            SelectedItemObj.PropertyChanged += SelectedItemObj_PropertyChanged;
                            AddingItemObj = new ComboList();
                            AddingItemObj.PropertyChanged += AddingItemObj_PropertyChanged;
                            Discount_Rate.ComboId = _SelectedMenuItem.MCODE;
                            Discount_Rate.SchemeName = _SelectedMenuItem.DESCA;
                        }
                    }
                    OnPropertyChanged("SelectedMenuItem");
                }
                catch(Exception ex)
                {
                    IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("SelectedMenuItem", ex.Message));
                }

            }
        }

        private ComboList _SelectedComboRow;
        /// <summary>
        /// The combo grid row being edited. UndoMethod and ExecuteAddComboListCommand reset it to
        /// an empty ComboList rather than null, so that the SelectedItemObj setter can read its
        /// MCODE.
        /// </summary>
        public ComboList SelectedComboRow
        {
            get { return _SelectedComboRow; }
            set { _SelectedComboRow = value; OnPropertyChanged("SelectedComboRow"); }
        }

        private ComboList _SelectedGroupItemsRow;
        public ComboList SelectedGroupItemsRow
        {
            get { return _SelectedGroupItemsRow; }
            set { _SelectedGroupItemsRow = value; OnPropertyChanged("SelectedGroupItemsRow"); }
        }

        private bool _IsEnabledComboItemBox;

        /// <summary>
        /// EditMethod turns it off and UndoMethod turns it back on; the constructor starts it on.
        /// </summary>
        public bool IsEnabledComboItemBox
        {
            get { return _IsEnabledComboItemBox; }
            set { _IsEnabledComboItemBox = value; OnPropertyChanged("IsEnabledComboItemBox"); }
        }
        #endregion

        #endregion

        #region Relay Commands

        /// <summary>
        /// These four command properties build a new RelayCommand on every read, with no
        /// can-execute predicate.
        /// </summary>
        public RelayCommand AddComboListCommand
        {
            get { return new RelayCommand(ExecuteAddComboListCommand); }
        }

        public RelayCommand AddAnyItemsListCommand
        {
            get { return new RelayCommand(ExecuteAddItemsListCommand); }
        }

        public RelayCommand RemoveComboRow
        {
            get { return new RelayCommand(ExecuteRemoveComboRow); }
        }

        public RelayCommand RemoveIfAnyItemsRow
        {
            get { return new RelayCommand(ExecuteRemoveItemsRow); }
        }

        /// <summary>
        /// Takes the selected combo line out of the combo and loads it into the editors so it can
        /// be corrected and added again. Order matters: the item is selected while the line is
        /// still in ComboList and still selected, so the duplicate test in the SelectedItemObj
        /// setter sees SelectedComboRow.MCODE set and lets it through; only then is the line
        /// removed and TotalComboPrice recomputed. Errors are shown in a message box.
        /// </summary>
        private void ExecuteRemoveComboRow(object obj)
        {
            try
            {
                if (SelectedComboRow != null)
                {
                    if (SelectedComboRow.MCODE != null)
                    {
                        SelectedItemObj = null;
                        SelectedItemObj = new ComboList();
                        SelectedItemObj.PropertyChanged += SelectedItemObj_PropertyChanged;
                        SelectedItemObj = ItemsList.FirstOrDefault(x => x.MCODE == SelectedComboRow.MCODE);
                        AddingItemObj = new ComboList();
                        AddingItemObj.PropertyChanged += AddingItemObj_PropertyChanged;
                        AddingItemObj.Quantity = SelectedComboRow.Quantity;

                        // Rate has priority. A per-line amount is restored only while no
                        // combo-wide amount is set, because under a combo-wide amount the line's
                        // share came from VATCalculation(0). A line with VAT 1 holds a net figure,
                        // so VAT is added back: stored 100 at a VATRate of 0.13 returns to the
                        // editor as 113.
                        if (SelectedComboRow.DisRate != 0)
                        {
                            AddingItemObj.DisRate = SelectedComboRow.DisRate;
                        }
                        else if (SelectedComboRow.DisAmount != 0 && Discount_Rate.DisAmount == 0)
                        {
                            if (SelectedComboRow.VAT == 1)
                            {
                                AddingItemObj.DisAmount = SelectedComboRow.DisAmount + (SelectedComboRow.DisAmount * GlobalSetting.VATRate);
                            }
                            else
                            {
                                AddingItemObj.DisAmount = SelectedComboRow.DisAmount;
                            }
                        }
                        Discount_Rate.ComboList.Remove(SelectedComboRow);
                        CalcuateTotalComboPrice();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Does the same for any-item and bulk lines: the row's item is reselected from its list,
        /// its discount is put back into the editors, and the row is removed and deselected. Either
        /// the numeric SchemeType or the SchemeType text of a loaded scheme selects the branch.
        /// </summary>
        private void ExecuteRemoveItemsRow(object obj)
        {
            try
            {
                if (SchemeType == 5 || Discount_Rate.SchemeType == "AnyItems")
                {
                    if (SelectedGroupItemsRow != null)
                    {
                        if (SelectedGroupItemsRow.MCODE != null)
                        {
                            SelectedAnyItem = null;
                            SelectedAnyItem = new TMenuitem();
                            SelectedAnyItem = IfAnyMenuItemList.FirstOrDefault(x => x.MCODE == SelectedGroupItemsRow.MCODE);
                            if (SelectedGroupItemsRow.DisRate != 0)
                            {
                                AddingItemObj.DisRate = SelectedGroupItemsRow.DisRate;
                            }
                            else if (SelectedGroupItemsRow.DisAmount != 0)
                            {
                                AddingItemObj.DisAmount = SelectedGroupItemsRow.DisAmount;
                            }
                            Discount_Rate.ComboList.Remove(SelectedGroupItemsRow);
                            SelectedGroupItemsRow = null;
                        }
                    }
                }
                else if (SchemeType == 4 || Discount_Rate.SchemeType == "Bulk")
                {
                    if (SelectedGroupItemsRow != null)
                    {
                        if (SelectedGroupItemsRow.MCODE != null)
                        {
                            SelectedBulkItem = null;
                            SelectedBulkItem = new TMenuitem();
                            SelectedBulkItem = BulkMenuItemList.FirstOrDefault(x => x.MCODE == SelectedGroupItemsRow.MCODE);
                            // Turning the rate flag off runs CheckDiscountTypeRadio on a real
                            // change, which zeroes the header rate, amount and VAT; the row's
                            // quantity and discount are restored after that so they are not wiped.
                            // Setting SelectedBulkItem just before also replaced BulkItemObj.
                            IsDiscountTypeRate = false;
                            Discount_Rate.Quantity = SelectedGroupItemsRow.Quantity;
                            if (SelectedGroupItemsRow.DisRate != 0)
                            {
                                Discount_Rate.DisRate = SelectedGroupItemsRow.DisRate;
                            }
                            else if (SelectedGroupItemsRow.DisAmount != 0)
                            {
                                Discount_Rate.DisAmount = SelectedGroupItemsRow.DisAmount;
                            }
                            Discount_Rate.ComboList.Remove(SelectedGroupItemsRow);
                            SelectedGroupItemsRow = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Update Scheme", ex.Message));
            }

        }

        #endregion

        #region SchemeViewModel COnstructor


        /// <summary>
        /// Enable flags go into backing fields, raising no notifications. The order below matters:
        /// ItemDiscount must exist before SelectedSchemeDiscountCategory or
        /// CategoryFromDiscountSetting can be set, Discount_Rate before IsDiscountTypeRate = true
        /// runs CheckDiscountTypeRadio on it, and SetCategoryList before CategoryList[0] is read.
        /// Any failure is reported and leaves a partly built object.
        /// </summary>
        public SchemeViewModel()
        {
            _IsEnabledRate = true;
            _IsEnabledAmount = true;
            _IsEnabledItemRate = true;
            _IsEnabledItemAmount = true;
            _IsEnabledComboItemBox = true;

            try
            {
                ItemDiscount = new DiscountSettingWithAmountViewModel();
                DiscountInTotals = new DiscountInTotals();
                DiscountList = new ObservableCollection<DiscountInTotals>();
                Discount_Rate = new TDiscount_Rate { ComboList = new ObservableCollection<ComboList>() };
                Discount_Rate.PropertyChanged += TDiscount_Rate_PropertyChanged;
                TDiscountRateList = new ObservableCollection<TDiscount_Rate>();
               
                SetCategoryList();
                // Keeps CategoryList in step with StaticCollection.MCatList for the life of this
                // object; the static event holds a reference to it.
                StaticCollection.StaticPropertyChanged += StaticCollection_StaticPropertyChanged;
               
                Category = ((dynamic)CategoryList[0]).code;

                // The field starts false, so this is a real change and runs
                // CheckDiscountTypeRadio, leaving the rate inputs open and the amount inputs
                // closed.
                IsDiscountTypeRate = true;

                // Setting null before the new instance guarantees the setter's equality guard sees
                // a different value whatever equality ComboList defines. The same pair of
                // assignments recurs throughout the class.
                SelectedItemObj = null;
                SelectedItemObj = new ComboList();
                SelectedItemObj.PropertyChanged += SelectedItemObj_PropertyChanged;

                AddingItemObj = new ComboList();
                AddingItemObj.PropertyChanged += AddingItemObj_PropertyChanged;
                PaymentModeList = ssu.GetPaymentmodelist();
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("SchemeViewModel", ex.Message, ex));
            }
        }

        /// <summary>
        /// Only MCatList changes rebuild the list; Category keeps its current code.
        /// </summary>
        private void StaticCollection_StaticPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MCatList")
            {
                SetCategoryList();
            }
        }

        /// <summary>
        /// Each category becomes an object whose name and code are both the category text, and an
        /// "All" entry with code "%" is put first, so CategoryList[0] always exists after a
        /// successful run. Failures are reported and rethrown, reaching the constructor's catch or
        /// the raiser of StaticPropertyChanged.
        /// </summary>
        private void SetCategoryList()
        {
            try
            {
                var temp = StaticCollection.MCatList.Select(mcat => new { name = mcat, code = mcat });

                CategoryList = new ObservableCollection<object>(temp);
                CategoryList.Insert(0, new { name = "All", code = "%" });
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("SetCategorylist", ex.Message, ex));
                throw;
            }
        }

        private void SelectedTableItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
           
        }

        /// <summary>
        /// Derives the bulk percentage whenever Quantity or DiscountQuantity changes and both are
        /// non-zero: DisRate = DiscountQuantity / (Quantity + DiscountQuantity) × 100. Quantity 3
        /// and DiscountQuantity 1 give 1 / 4 × 100 = 25. The decimal cast keeps the fraction; a
        /// zero in either quantity leaves DisRate as it was.
        /// </summary>
        public void BulkItemObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "Quantity" || e.PropertyName == "DiscountQuantity")
                {
                    if (BulkItemObj.Quantity != 0 && BulkItemObj.DiscountQuantity != 0)
                    {
                        BulkItemObj.DisRate = ((decimal)BulkItemObj.DiscountQuantity / (BulkItemObj.Quantity + BulkItemObj.DiscountQuantity)) * 100;

                    }
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("BulkItemObj Propertychanged", ex.Message));
            }
            
        }

        /// <summary>
        /// Keeps the combo inputs in line with the item being edited. With no header discount
        /// everything is opened first. When the item's DisRate or DisAmount changes: both zero
        /// opens all four inputs; a rate, checked first so it wins if both are set, leaves only the
        /// per-item rate open; an amount leaves only the per-item amount open.
        /// </summary>
        public void SelectedItemObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (Discount_Rate.DisRate == 0 && Discount_Rate.DisAmount == 0)
                {
                    IsEnabledItemAmount = IsEnabledItemRate = true;
                    IsEnabledRate = true;
                    IsEnabledAmount = true;
                }
                if (e.PropertyName == "DisRate" || e.PropertyName == "DisAmount")
                {
                    if (SelectedItemObj.DisRate == 0 && SelectedItemObj.DisAmount == 0)
                    {
                        IsEnabledAmount = IsEnabledRate = true;
                        IsEnabledItemAmount = true;
                        IsEnabledItemRate = true;
                    }
                    else
                    {
                        if (SelectedItemObj.DisRate != 0)
                        {
                            IsEnabledAmount = IsEnabledRate = false;
                            IsEnabledItemRate = true;
                            IsEnabledItemAmount = false;
                        }
                        else if (SelectedItemObj.DisAmount != 0)
                        {
                            {
                                IsEnabledAmount = IsEnabledRate = false;
                                IsEnabledItemRate = false;
                                IsEnabledItemAmount = true;
                            }
                        }

                    }
                }
            }
            catch(Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("SelectedItemObj PropertyChanged", ex.Message));
            }
        }

        /// <summary>
        /// Checks the per-item discount typed for the next combo line and switches inputs. With
        /// nothing entered anywhere, the inputs of the current discount type are reopened. A rate
        /// over 100 is refused and reset to 0, while exactly 100 is accepted; once a per-item rate
        /// is set the header rate closes, so header and per-item rates are not mixed.
        /// </summary>
        public void AddingItemObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (Discount_Rate.DisAmount == 0 && Discount_Rate.DisRate == 0 && AddingItemObj.DisRate == 0 && AddingItemObj.DisAmount == 0)
                {
                    if (IsDiscountTypeRate)
                        IsEnabledRate = IsEnabledItemRate = true;
                    else if (IsDiscountTypeAmount)
                        IsEnabledAmount = IsEnabledItemAmount = true;
                }

                if (e.PropertyName == "DisRate")
                {
                    if (AddingItemObj.DisRate == 0)
                    {
                        IsEnabledItemRate = true;
                        IsEnabledRate = true;
                    }
                    else
                    {
                        if (AddingItemObj.DisRate > 100)
                        {
                            MessageBox.Show("Discount Rate should be lesser than 100 %");
                            AddingItemObj.DisRate = 0;
                        }
                        IsEnabledRate = false;
                        IsEnabledItemRate = true;
                    }
                }
                else if (e.PropertyName == "DisAmount")
                {
                    if (AddingItemObj.DisAmount == 0)
                    {
                        IsEnabledAmount = true;
                        IsEnabledItemAmount = true;
                    }
                    else
                    {
                        // Amount checks run in order: no item chosen resets the amount, zero
                        // quantity only warns and keeps it, and an amount at or above the line
                        // price is reset. With Rate_A 250 and Quantity 2 the price is 500, so 500
                        // is refused and 499.99 accepted.
                        if (SelectedItemObj.MCODE == null)
                        {
                            MessageBox.Show("First select comboList Item");
                            AddingItemObj.DisAmount = 0;
                        }
                        else if (AddingItemObj.Quantity == 0)
                        {
                            MessageBox.Show("First Enter Quantity for comboList Item");
                        }
                        else if (SelectedItemObj.Rate_A * AddingItemObj.Quantity <= AddingItemObj.DisAmount)
                        {
                            MessageBox.Show("Discount Amount should be Lesser than item price.");
                            AddingItemObj.DisAmount = 0;
                        }
                        IsEnabledAmount = false;
                        IsEnabledItemAmount = true;
                    }
                }
            }catch(Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("AddintItemObj PropertyChanged", ex.Message));
            }
        }

        /// <summary>
        /// Reacts to edits of the header discount by scheme type. For a combo, a rate over 100 is
        /// refused and a non-zero rate closes the per-item rate input. A non-zero amount, or a VAT
        /// flag change, with lines present is spread over them by VATCalculation(0) when it is
        /// below TotalComboPrice; otherwise only a warning appears and the amount stays.
        /// </summary>
        public void TDiscount_Rate_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (Discount_Rate.SchemeType == "Combo" || SchemeType == 2)
                {
                    if (Discount_Rate.DisAmount == 0 && Discount_Rate.DisRate == 0 && AddingItemObj.DisRate == 0 && AddingItemObj.DisAmount == 0)
                    {
                        if (IsDiscountTypeRate)
                            IsEnabledRate = IsEnabledItemRate = true;
                        else if (IsDiscountTypeAmount)
                            IsEnabledAmount = IsEnabledItemAmount = true;
                    }

                    if (e.PropertyName == "DisRate")
                    {
                        if (Discount_Rate.DisRate == 0)
                        {
                            IsEnabledItemRate = true;
                            IsEnabledRate = true;
                            IsEnabledAmount = true;
                        }
                        else
                        {
                            if (Discount_Rate.DisRate > 100)
                            {
                                MessageBox.Show("Discount Rate should be lesser than 100 %");
                                Discount_Rate.DisRate = 0;
                            }
                            IsEnabledRate = true;
                            IsEnabledItemRate = false;
                        }
                    }
                    else if (e.PropertyName == "DisAmount" || e.PropertyName == "VAT")
                    {
                        if (Discount_Rate.DisAmount == 0)
                        {
                            IsEnabledAmount = true;
                            IsEnabledItemAmount = true;
                            IsEnabledRate = true;
                        }
                        else
                        {
                            if (Discount_Rate.ComboList?.Count != 0)
                            {
                                if (TotalComboPrice > Discount_Rate.DisAmount)
                                {
                                    // Called for its effect of writing each line's DisAmount
                                    // share; the returned figure is not needed here.
                                    decimal i = VATCalculation(0);
                                }
                                else
                                {
                                    MessageBox.Show("Discount Amount should be lesser than total price.");
                                }
                            }

                            IsEnabledAmount = true;
                            IsEnabledItemAmount = false;
                        }
                    }

                }
                else if (Discount_Rate.SchemeType == "Bulk" || SchemeType == 4)
                {

                }
                else if (Discount_Rate.SchemeType == "AnyItems" || SchemeType == 5)
                {
                    // For any-item schemes rate and amount exclude each other: a non-zero rate
                    // below 100 closes the amount input, a non-zero amount with no rate closes the
                    // rate input, and a rate of 100 or more is refused and reset to 0.
                    if (Discount_Rate.DisAmount == 0 && Discount_Rate.DisRate == 0)
                    {
                        IsEnabledAmount = IsEnabledRate = true;
                    }

                    if (e.PropertyName == "DisRate")
                    {
                        if (Discount_Rate.DisRate == 0)
                        {
                            IsEnabledAmount = IsEnabledRate = true;
                        }
                        else if (Discount_Rate.DisRate >= 100)
                        {
                            MessageBox.Show("Discount Rate should be less than 100%");
                            Discount_Rate.DisRate = 0;
                        }
                        else if (Discount_Rate.DisRate != 0 && Discount_Rate.DisAmount == 0)
                        {
                            IsEnabledRate = true;
                            IsEnabledAmount = false;
                        }
                    }
                    else if (e.PropertyName == "DisAmount" || e.PropertyName == "VAT")
                    {
                        if (Discount_Rate.DisAmount == 0)
                        {
                            IsEnabledAmount = IsEnabledRate = true;
                        }
                        else 
                        if (Discount_Rate.DisRate == 0 && Discount_Rate.DisAmount != 0)
                        {
                            IsEnabledRate = false;
                            IsEnabledAmount = true;
                        }
                    }
                }
            }catch(Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("TDiscount_rate PropertyChanged", ex.Message));
            }

        }

        #endregion

        /// <summary>
        /// Adds the chosen item to the combo after three checks in this order: not already in
        /// ComboList, an item chosen, a quantity entered; the duplicate test also clears
        /// SelectedItemObj. The line's discount then depends on the mode: rate mode, a combo-wide
        /// amount, or a per-item amount. With none of them the method returns without adding and
        /// keeps the editors.
        /// </summary>
        public void ExecuteAddComboListCommand(object obj)
        {
            try
            {
                if (Discount_Rate.ComboList.FirstOrDefault(x => x.MCODE == SelectedItemObj.MCODE) != null)
                {
                    MessageBox.Show("The selected item '" + SelectedItemObj.MCODE + "' has already added.");
                    SelectedItemObj = null;
                    return;
                }
                else if (SelectedItemObj.MCODE == null)
                {
                    MessageBox.Show("Item has not been selected. Select an item first.");
                    return;
                }
                else if (AddingItemObj.Quantity == 0)
                {
                    MessageBox.Show("Enter quantity ");
                    return;
                }
                // CID numbers lines by position at the time of adding: with two lines present the
                // new one gets 3. DisID comes from ssu.getSchemeId on every add, and comboid is
                // the header's ComboId, set when the parent item is chosen.
                var count = Discount_Rate.ComboList.Count;
                var disid = ssu.getSchemeId();
                ComboList comboItem = new ComboList
                {
                    CID = count + 1,
                    DisID = disid,
                    comboid = Discount_Rate.ComboId,
                    DESCA = SelectedItemObj.DESCA,
                    Quantity = AddingItemObj.Quantity,
                    MCODE = SelectedItemObj.MCODE,
                    Rate_A = SelectedItemObj.Rate_A,
                    VAT = AddingItemObj.VAT
                };

                        // In rate mode a combo-wide rate wins over a per-item rate, and the line
                        // is added with whichever applies.
                        if (IsDiscountTypeRate)
                        {
                    if (Discount_Rate.DisRate != 0)
                    {
                        comboItem.DisRate = Discount_Rate.DisRate;
                    }
                    else if (AddingItemObj.DisRate != 0)
                    {
                        comboItem.DisRate = AddingItemObj.DisRate;
                    }
                    Discount_Rate.ComboList.Add(comboItem);
                    AddingItemObj = new ComboList();
                    AddingItemObj.PropertyChanged += AddingItemObj_PropertyChanged;
                }
                else if (Discount_Rate.DisAmount != 0)
                {
                    // With a combo-wide amount the new line must be in the list before
                    // TotalComboPrice and the shares are recomputed. A zero from VATCalculation(0)
                    // means the amount exceeds the new total, so the line is taken out again and
                    // the editors stay as they were.
                    Discount_Rate.ComboList.Add(comboItem);
                    CalcuateTotalComboPrice();

                    if(VATCalculation(0)==0)
                    {
                        Discount_Rate.ComboList.Remove(comboItem);
                        return;
                    }
                    else
                    {
                        AddingItemObj = new ComboList();
                        AddingItemObj.PropertyChanged += AddingItemObj_PropertyChanged;
                    }
                }
                else if (AddingItemObj.DisAmount != 0)
                {

                    // A per-item amount is stored net of VAT when AddingItemObj.VAT is 1: 56.50
                    // entered at a VATRate of 0.13 is stored as 50.
                    comboItem.DisAmount = VATCalculation(1);
                    Discount_Rate.ComboList.Add(comboItem);
                    CalcuateTotalComboPrice();
                    IsEnabledAmount = IsEnabledItemAmount = true;
                    AddingItemObj = new ComboList();
                    AddingItemObj.PropertyChanged += AddingItemObj_PropertyChanged;
                }
                else
                {
                    return;
                }

                // After a successful add the item selection is cleared and SelectedComboRow
                // becomes an empty row, so the next item picked is tested as a new line rather
                // than an edit.
                SelectedItemObj = null;
                SelectedComboRow = null;
                SelectedComboRow = new ComboList();
                SelectedItemObj = new ComboList();
                SelectedItemObj.PropertyChanged += SelectedItemObj_PropertyChanged;
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Add ComboList", ex.Message));
            }
        }

        /// <summary>
        /// With 0 it spreads Discount_Rate.DisAmount over the combo lines in proportion to each
        /// line's price; any other value only returns AddingItemObj.DisAmount, net of VAT when that
        /// object's VAT flag is 1. In mode 0 the net amount is compared with TotalComboPrice first,
        /// so a positive amount against an empty combo returns 0 before any division, and
        /// ExecuteAddComboListCommand reads 0 as a refusal.
        /// </summary>
        public decimal VATCalculation(int i)
        {
            if(i==0)
            {
                decimal amt;
                if (Discount_Rate.VAT == 1)
                {
                    amt = Discount_Rate.DisAmount / (1 + Convert.ToDecimal(GlobalSetting.VATRate));
                }
                else
                {
                    amt = Discount_Rate.DisAmount;
                }

                if (amt > TotalComboPrice)
                {
                    MessageBox.Show("Combo Discount Amount is greater than the total Combo Price.");
                    return 0;
                }
                else
                {
                    // Example: one item at 600 and one at 400 give a total of 1000; an amount of
                    // 113 with VAT 1 at 0.13 is 100 net, percHolding is 10, and the lines get 60
                    // and 40.
                    decimal percHolding = amt / TotalComboPrice * 100;

                    foreach (ComboList item in Discount_Rate.ComboList)
                    {
                        item.DisAmount = (percHolding / 100) * item.Quantity * item.Rate_A;
                    }

                    return (Discount_Rate.DisAmount / (1 + Convert.ToDecimal(GlobalSetting.VATRate)));
                }
            }
            else
            {
                if (AddingItemObj.VAT == 1)
                {
                    return AddingItemObj.DisAmount / (1 + Convert.ToDecimal(GlobalSetting.VATRate));
                }
                else
                {
                    return AddingItemObj.DisAmount;
                }
            }
        }

        /// <summary>
        /// Adds the selected item as a line of an any-item (SchemeType 5) or bulk (SchemeType 4)
        /// scheme; other types do nothing. Each line copies the header's rate, amount, VAT flag and
        /// quantity at that moment, so the header fields serve as the editor for the next line.
        /// </summary>
        public void ExecuteAddItemsListCommand(object obj)
        {
            try
            {
                if (SchemeType == 5)
                {
                    if (SelectedAnyItem == null || SelectedAnyItem.DESCA == null || SelectedAnyItem.MCODE == null)
                    {
                        MessageBox.Show("Select Item First");
                    }
                    else
                    {
                        if (Discount_Rate.ComboList.FirstOrDefault(x => x.MCODE == SelectedAnyItem.MCODE) != null)
                        {
                            MessageBox.Show("Item is already added");
                            return;
                        }

                        // The VAT is taken out of the amount in place when the VAT flag is 1, only
                        // once the line is accepted. Example: 113 → 100 at a rate of 0.13.
                        if (Discount_Rate.VAT == 1)
                        {
                            Discount_Rate.DisAmount = System.Math.Round(Discount_Rate.DisAmount / (1 + Convert.ToDecimal(GlobalSetting.VATRate)), 2);
                        }

                        // Clearing the flag after netting keeps a second add from dividing the
                        // same amount again; the header rate, amount and quantity stay, so the
                        // next any-item line gets the same discount.
                        Discount_Rate.VAT = 0;
                        Discount_Rate.ComboList.Add(new ComboList
                        {
                            DisID = Discount_Rate.DisID,
                            DESCA = SelectedAnyItem.DESCA,
                            MCODE = SelectedAnyItem.MCODE,
                            MENUCODE = SelectedAnyItem.MENUCODE,
                            DisRate = Discount_Rate.DisRate,
                            DisAmount = Discount_Rate.DisAmount,
                            VAT = Discount_Rate.VAT,
                            Quantity = Discount_Rate.Quantity
                        });
                        SelectedAnyItem = null;
                        SelectedAnyItem = new TMenuitem();
                    }
                }
                else if (SchemeType == 4)
                {
                    // Bulk checks run in order: item chosen, quantity entered, rate below 100, and
                    // some rate or amount given.
                    if (SelectedBulkItem == null || SelectedBulkItem.DESCA == null || SelectedBulkItem.MCODE == null)
                    {
                        MessageBox.Show("Select Item First");
                    }
                    else if (Discount_Rate.Quantity == 0)
                    {
                        MessageBox.Show("Enter quantity");
                    }
                    else if (Discount_Rate.DisRate >= 100)
                    {
                        MessageBox.Show("The discount Rate should be less than 100 ");
                    }
                    else if (Discount_Rate.DisRate == 0 && Discount_Rate.DisAmount == 0)
                    {
                        MessageBox.Show("Enter Discount Rate or amount ");
                    }
                    else
                    {
                        // The same item may appear with different quantities, so one item can
                        // carry several quantity lines; only an identical item and quantity pair
                        // is refused.
                        foreach (ComboList item in Discount_Rate.ComboList)
                        {
                            if (item.Quantity == Discount_Rate.Quantity && item.MCODE == SelectedBulkItem.MCODE)
                            {
                                MessageBox.Show("The given quantity for Item '" + SelectedBulkItem.MCODE + "' were already added ! ");
                                return;
                            }
                        }

                        // Rounded to two places: 50 with VAT 1 at 0.13 becomes 44.25. Here the VAT
                        // flag is left as entered and copied onto the line.
                        if (Discount_Rate.VAT == 1)
                        {
                            Discount_Rate.DisAmount = System.Math.Round(Discount_Rate.DisAmount / (1 + Convert.ToDecimal(GlobalSetting.VATRate)), 2);
                        }

                        Discount_Rate.ComboList.Add(new ComboList
                        {
                            DisID = Discount_Rate.DisID,
                            DESCA = SelectedBulkItem.DESCA,
                            MCODE = SelectedBulkItem.MCODE,
                            DisRate = Discount_Rate.DisRate,
                            MENUCODE = SelectedBulkItem.MENUCODE,
                            DisAmount = Discount_Rate.DisAmount,
                            VAT = Discount_Rate.VAT,
                            Quantity = Discount_Rate.Quantity
                        });

                        // The header editor is cleared after every bulk line, so each line needs
                        // its own quantity and discount.
                        SelectedBulkItem = null;
                        SelectedBulkItem = new TMenuitem();
                        Discount_Rate.Quantity = 0;
                        Discount_Rate.DisRate = 0;
                        Discount_Rate.DisAmount = 0;
                        Discount_Rate.VAT = 0;
                    }
                }
            }
            catch(Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("AddItemsListCommand ", ex.Message));
            }
        }

        /// <summary>
        /// Numeric scheme mode: 1 tree-based group, parent or item discount, 2 combo, 4 bulk, 5 any
        /// items, and 0 after UndoMethod. A real change wipes the header discount, quantity, lines
        /// and ComboId of whatever object Discount_Rate holds at that moment; in getValueFromID
        /// that can be the selected TableList row itself.
        /// </summary>
        public int SchemeType
        {
            get { return _SchemeType; }
            set
            {
                if (_SchemeType == value)
                    return;

                _SchemeType = value;
                Discount_Rate.DisAmount = 0.00M;
                Discount_Rate.DisRate = 0.00M;
                Discount_Rate.Quantity = 0;
                Discount_Rate.ComboList = new ObservableCollection<ComboList>();
                Discount_Rate.ComboId = null;
                OnPropertyChanged("SchemeType");
            }
        }

        /// <summary>
        /// Tree mode text: "mgroup", "parent", "item", "notmgroup", or "remove", which LoadTree
        /// treats specially. The tree is rebuilt before the selection lists are cleared, so
        /// LoadTree's "remove" pass still sees SelectedByMGroupList; the null-conditional clears
        /// allow lists that were never created.
        /// </summary>
        public string discounttype
        {
            get { return _Discounttype; }
            set
            {
                _Discounttype = value;
                LoadTree(value);
                this.SelectedByMGroupList?.Clear();
                this.SelectedByItemList?.Clear();
                ItemDiscount?.oMenuitemlist?.Clear();
                OnPropertyChanged("discounttype");

            }
        }

        private string _combodiscounttype;

        #endregion

        #region Tree Structure
        #region Variables & Properties


        /// <summary>
        /// Holds the product last returned for a clicked tree node; ATree_PropertyChanged appends
        /// it to SelectedByMGroupList and then swaps in a new Product.
        /// </summary>
        public Product MenuObj
        {
            get { return _MenuObj; }
            set
            {
                _MenuObj = value;
                OnPropertyChanged("MenuObj");
            }
        }



        /// <summary>
        /// Groups or parents chosen from the tree for a SchemeType 1 scheme, each carrying its own
        /// DiscountNodeRATE or DiscountNodeAMOUNT; SaveScheme takes the header from the first and
        /// makes a line of each one that has a discount.
        /// </summary>
        public ObservableCollection<Product> SelectedByMGroupList
        {
            get { return _SelectedByMGroupList; }
            set
            {
                _SelectedByMGroupList = value;
                OnPropertyChanged("SelectedByMGroupList");
            }
        }
        /// <summary>
        /// Items gathered through executeAddItemToGrid, kept unique by MCODE.
        /// </summary>
        public ObservableCollection<Product> SelectedByItemList
        {
            get { return _SelectedByItemList; }
            set
            {
                _SelectedByItemList = value;
                OnPropertyChanged("SelectedByItemList");
            }
        }
        /// <summary>
        /// Root nodes of the product tree, rebuilt by LoadTree; executeRemoveMgroupRow searches it.
        /// </summary>
        public ObservableCollection<ITreeNode> AddTreeList
        {
            get { return _AddTreeList; }
            set
            {
                _AddTreeList = value;
                OnPropertyChanged("AddTreeList");
            }
        }
        /// <summary>
        /// Flat rows behind the tree from ssu.LoadSchemeTree; LoadChild finds children by matching
        /// PARENT to a node's MCODE.
        /// </summary>
        public ObservableCollection<Product> TreeSource
        {
            get
            {
                return _TreeSource;
            }
            set
            {
                _TreeSource = value;
                OnPropertyChanged("TreeSource");
            }
        }

        public Product MenuItem
        {
            get { return _MenuItem; }
            set
            {
                _MenuItem = value;
                OnPropertyChanged("LAccount");
            }
        }

        /// <summary>
        /// while binding this prop will give current clicked item(whole row and column) from MGGroup grid(DISCOUNT
        /// SettingxamlGridScheme), this methos act after OPENING of program or clicking NEW button
        /// </summary>
        /// 
        public TDiscount_Rate SelectedTableItem
        {
            get { return _SelectedTableItem; }
            set
            {
                _SelectedTableItem = value;
                // Loading runs before the change is raised, so bindings on SelectedTableItem are
                // notified only after Discount_Rate and the editors are refilled.
                getValueFromID(value);
                OnPropertyChanged("SelectedTableItem");

            }
        }

        public Product SelectedItemNode
        {
            get { return _SelectedItemNode; }
            set
            {
                _SelectedItemNode = value;
                OnPropertyChanged("SelectedItemNode");

            }
        }
        #endregion
        #region Init Method

        #region GetValueFromID
        /// <summary>
        /// Loads a saved scheme into the editors. The row itself becomes Discount_Rate and the
        /// scheme's detail rows are read by DisID; their first row supplies the header for combo,
        /// bulk and any-item schemes. The branch follows the row's SchemeType text, and the screen
        /// goes from the UNDO state to Selected. A null value does nothing; a failure is reported
        /// and stops the load where it happened.
        /// </summary>
        public void getValueFromID(TDiscount_Rate value)   ///value- whole object
        {
            if (value == null)
                return;

            try
            {
                SetAction(ButtonAction.UNDO);

                Discount_Rate = new TDiscount_Rate { ComboList = new ObservableCollection<ComboList>() };
                Discount_Rate = value;

                // Matched as text, since ScheduleId is a string and ScheduleID is not; a row whose
                // schedule is not in ScheduleList leaves SelectedDiscount null, and saving then
                // asks for a schedule.
                SelectedDiscount = ScheduleList.FirstOrDefault(x => x.ScheduleId == value.ScheduleID.ToString());
                ObservableCollection<TDiscount_Rate> compList = new ObservableCollection<TDiscount_Rate>(ssu.GetValueFromID(value.DisID));
                var GetForTreeItem = compList.FirstOrDefault(); //Object

                ssu.getObjFromParent(GetForTreeItem.Parent);

                if (compList == null)
                    return;

                // Matched case-insensitively, so "MGroup" or "MCODE" stored on the row both land
                // here.
                if (new[] { "mgroup", "parent", "mcode" }.Any(x => x.Equals(value.SchemeType, StringComparison.CurrentCultureIgnoreCase)))
                {
                    Discount_Rate.PropertyChanged += TDiscount_Rate_PropertyChanged;

                    VATFOR_DISCOUNT = Discount_Rate.VAT;
                    SchemeType = 1;

                    if (new[] { "mgroup", "parent" }.Any(x => x.Equals(value.SchemeType, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        // discounttype is set first because its setter clears the selection lists;
                        // the loaded groups are assigned after that.
                        discounttype = value.SchemeType;
                        SelectedByMGroupList = new ObservableCollection<Product>(ssu.LoadDiscountList(Discount_Rate.DisID, value.SchemeType));
                    }
                    else
                    {
                        // Item schemes are saved with SchemeType "Mcode" but edited under
                        // discounttype "item"; as above, the setter clears
                        // ItemDiscount.oMenuitemlist, so the loaded items are assigned afterwards.
                        discounttype = "item";
                        ItemDiscount.oMenuitemlist = new ObservableCollection<Product>(ssu.LoadDiscountList(Discount_Rate.DisID, "Mcode"));
                    }
                }
                else if (value.SchemeType == "Combo")
                {
                    // Set before Discount_Rate is replaced, so the reset inside SchemeType hits
                    // the table row, not the loaded header.
                    SchemeType = 2;
                    Discount_Rate = GetForTreeItem;
                    Discount_Rate.PropertyChanged += TDiscount_Rate_PropertyChanged;

                    ObservableCollection<ComboItems> LoadedComboItemList = new ObservableCollection<ComboItems>(ssu.GetComboItemsList(value.DisID));

                    SelectedMenuItem = null;
                    SelectedMenuItem = new TMenuitem();
                    // The parent item is found from the first combo item's comboid; First throws
                    // on a combo with no items and the load stops in the catch. Setting
                    // SelectedMenuItem empties ComboList and overwrites SchemeName, so ComboList
                    // is loaded only afterwards.
                    SelectedMenuItem = MenuItemList.FirstOrDefault(x => x.MCODE == LoadedComboItemList.First().comboid);

                    Discount_Rate.ComboList = new ObservableCollection<ComboList>(ssu.GetComboListFromID(value.DisID));

                    LoadItemsList();
                    SelectedItemObj = null;
                    SelectedItemObj = new ComboList();
                    SelectedItemObj.PropertyChanged += SelectedItemObj_PropertyChanged;

                    // The mode is read from the first line: a non-zero DisAmount means amount
                    // mode. Setting the mode flag can empty ComboList again for a combo, so the
                    // lines are reloaded right after it, and in amount mode TotalComboPrice is
                    // recomputed for later checks.
                    if (Discount_Rate.ComboList.Count != 0 && Discount_Rate.ComboList.First().DisAmount != 0)
                    {
                        IsDiscountTypeAmount = true;
                        Discount_Rate.ComboList = new ObservableCollection<ComboList>(ssu.GetComboListFromID(value.DisID));
                        CalcuateTotalComboPrice();
                    }
                    else
                    {
                        IsDiscountTypeRate = true;
                        Discount_Rate.ComboList = new ObservableCollection<ComboList>(ssu.GetComboListFromID(value.DisID));
                    }

                    // The header amount is cleared once the lines hold their shares; with it at 0,
                    // ExecuteRemoveComboRow restores a line's own amount into the editor, since
                    // that path requires Discount_Rate.DisAmount to be 0.
                    if (Discount_Rate.DisAmount != 0)
                    {
                        Discount_Rate.DisAmount = 0;
                        IsEnabledAmount = true;
                        IsEnabledItemAmount = IsEnabledItemRate = IsEnabledRate = false;
                    }
                    else if (Discount_Rate.DisRate != 0)
                    {
                        IsEnabledRate = true;
                        IsEnabledItemAmount = IsEnabledItemRate = IsEnabledAmount = false;
                    }

                }
                else if (value.SchemeType == "Bulk")
                {
                    decimal loadedDisAmount = Discount_Rate.DisAmount;
                    decimal loadedDisRate = Discount_Rate.DisRate;
                    SchemeType = 4;
                    SelectedBulkItem = null;
                    SelectedBulkItem = new TMenuitem();
                    SelectedBulkItem = BulkMenuItemList.FirstOrDefault(x => x.MCODE == GetForTreeItem.Mcode);
                    Discount_Rate.ComboList = new ObservableCollection<ComboList>(ssu.GetIfAnyItemsListFromID(value.DisID));
                    // Assigned after SelectedBulkItem, whose setter would otherwise replace it.
                    // The values are set in the initializer before the handler is attached, so the
                    // stored DisRate is kept rather than recomputed from the quantities.
                    BulkItemObj = new BulkItem
                    {
                        MCODE = GetForTreeItem.Mcode,
                        Quantity = GetForTreeItem.Quantity,
                        DiscountQuantity = GetForTreeItem.DiscountQuantity,
                        DisRate = GetForTreeItem.DisRate
                    };
                    BulkItemObj.PropertyChanged += BulkItemObj_PropertyChanged;

                    // These use the values read before the SchemeType reset, so here they see the
                    // values on the table row, not the ones the reset cleared.
                    if (loadedDisAmount != 0)
                    {
                        IsDiscountTypeAmount = true;
                    }
                    else if (loadedDisRate != 0)
                    {
                        IsDiscountTypeRate = true;
                    }
                }
                else if (value.SchemeType == "AnyItems")
                {
                    // SchemeType 5 first clears the table row that Discount_Rate still holds; the
                    // first detail row then becomes the header and the any-item lines are read
                    // from the data layer.
                    SchemeType = 5;
                    Discount_Rate = new TDiscount_Rate { ComboList = new ObservableCollection<ComboList>() };
                    Discount_Rate = GetForTreeItem;
                    Discount_Rate.PropertyChanged += TDiscount_Rate_PropertyChanged;
                    Discount_Rate.ComboList = new ObservableCollection<ComboList>(ssu.GetIfAnyItemsListFromID(value.DisID));
                }
                // The loaded scheme is shown, ready for Edit or Delete.
                SetAction(ButtonAction.Selected);
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("GetValueFromID", ex.Message));
            }
        }
        #endregion 
        /// <summary>
        /// Starts from 0 and adds Rate_A × Quantity for each line: lines of 2 × 250 and 1 × 400
        /// give 900, and an empty list gives 0. Each addition goes through the setter, so a change
        /// is raised per line.
        /// </summary>
        public void CalcuateTotalComboPrice()
        {
            TotalComboPrice = 0;
            foreach (ComboList item in Discount_Rate.ComboList)
            {
                TotalComboPrice = TotalComboPrice +( item.Rate_A * item.Quantity);
            }
        }
        #region LoadTree

        /// <summary>
        /// Builds the product tree for the given discount mode. Nothing happens for a null value,
        /// for "notmgroup", or when Tmode is "Loaded"; the tree is built only when Tmode is exactly
        /// "NEW" or "LOADED". The test reads the discounttype property, which the discounttype
        /// setter has already updated when it calls this.
        /// </summary>
        protected virtual void LoadTree(string value)
        {
            if (value == null)
                return;

            try
            {
                if (discounttype == "notmgroup")
                    return;

                if (Tmode == "Loaded")
                    return;

                if (Tmode == "NEW" || Tmode == "LOADED")   /// Condition to load the items on form load and new button clicked based on discount combination
                {

                    // Roots are the rows whose PARENT is one of the two codes tested below; each
                    // root gets the tree handler and, except in "remove" mode, its whole subtree
                    // through LoadChild.
                    AddTreeList = new ObservableCollection<ITreeNode>();
                    TreeSource = new ObservableCollection<Product>(ssu.LoadSchemeTree(value));
                    ///Tree source loaded based on discount combination
                    foreach (var item in (TreeSource.Where(x => x.PARENT == "MI" || x.PARENT == "PRG99999999")))
                    {
                        item.PropertyChanged += ATree_PropertyChanged; ///Attaching the propertychanged event
                        if (value != "remove")
                            LoadChild(item, item);
                        AddTreeList.Add(item);
                    }

                    // In "remove" mode only the roots are built, and each root whose NodeName
                    // matches the DESCA of a row in SelectedByMGroupList is shown as selected
                    // again.
                    if (value == "remove")
                    {
                        if (SelectedByMGroupList != null || SelectedByItemList != null)
                        {
                           
                            foreach (ITreeNode ATree in AddTreeList)
                            {
                                if (SelectedByMGroupList != null && SelectedByMGroupList.Count > 0)
                                {

                                    foreach (Product SelectedMenu in SelectedByMGroupList.Where(x => x.DESCA == ATree.NodeName))
                                    {
                                        (ATree as Product).SelectedIcon = true;
                                    }
                                }
                            }
                         }
                    }
                }

            }
            catch(Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("LoadTree ", ex.Message));
            }
        }

        #endregion

        /// <summary>
        /// Event which triggers when we check the check box in our D Tree
        /// </summary>       

        #region ATree_PropertyChanged

        protected virtual void ATree_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            // Acts only when a node becomes selected; unselecting changes nothing. The node is
            // marked, its product is fetched through ssu.ATreePropertyChange, and in group or
            // parent mode it is added to SelectedByMGroupList unless a row with the same DESCA is
            // already there. In item mode the group list is replaced by an empty one. A non-"ok"
            // response is shown in an error box.
            if (e.PropertyName == "IsSelected")
            {
                if ((sender as ITreeNode).IsSelected)
                {
                    try
                    {
                        (sender as Product).SelectedIcon = true;
                        FunctionResponse r = ssu.ATreePropertyChange(sender);
                        if (r.status == "ok")
                        {
                            MenuObj = r.result as Product;
                            if (discounttype == "mgroup" || discounttype == "parent")
                            {
                                if (SelectedByMGroupList == null)
                                {
                                    SelectedByMGroupList = new ObservableCollection<Product>();
                                }
                                if (SelectedByMGroupList.Any(x => x.DESCA == MenuObj.DESCA))
                                    return;
                                SelectedByMGroupList.Add(MenuObj);
                                VAT();
                                MenuObj = new Product();
                            }
                            if (discounttype == "item")
                            {
                                SelectedByMGroupList = new ObservableCollection<Product>();
                            }

                        }
                        else
                        {
                            MessageBox.Show(r.result.ToString(), "Scheme [Tree Click]", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                    catch(Exception ex)
                    {
                        IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("A_TreePropertyChanged ", ex.Message));
                    }
                }

            }
        }

        #endregion ATree_PropertyChanged

        public Boolean VAT()
        {
            return false;
        }
        #region variables
        private Product _SelectedTreeMgroupRow;
        private Product _SelectedTreeParentRow;
        private Product _SelectedTreeItemRow;
        #endregion
        #region SelectedTree

        /// <summary>
        /// The row executeRemoveMgroupRow removes; RemoveTreeMgroupRow can execute only while it is
        /// set.
        /// </summary>
        public Product SelectedTreeMgroupRow   /// Variable to store the selected table object in Scheme.xaml
        {
            get { return _SelectedTreeMgroupRow; }
            set
            {
                _SelectedTreeMgroupRow = value;
                OnPropertyChanged("SelectedTreeMgroupRow");
            }
        }
        public Product SelectedTreeParentRow
        {
            get { return _SelectedTreeParentRow; }
            set
            {
                _SelectedTreeParentRow = value;
                OnPropertyChanged("SelectedTreeParentRow");
            }
        }
        public Product SelectedTreeItemRow
        {
            get { return _SelectedTreeItemRow; }
            set
            {
                _SelectedTreeItemRow = value;
                OnPropertyChanged("SelectedTreeItemRow");
            }
        }


        #endregion
        #endregion


        #region Methods
        #region BackMethod 

        #region RemoveTreeMgroupRow

        public RelayCommand RemoveTreeMgroupRow
        {
            // Needs a selected group row before it can execute.
            get { return new RelayCommand(executeRemoveMgroupRow, o => SelectedTreeMgroupRow != null); }
        }

        public RelayCommand RemoveTreeItemRow
        {
            get { return new RelayCommand(executeRemoveItemRow); }
        }

        #endregion

        /// <summary>
        /// Finds the tree node for the selected group row, first among the roots and then inside
        /// each root through the base class GetNode, stopping at the first hit; a found node has
        /// its selection icon cleared. The row is removed from SelectedByMGroupList whether or not
        /// a node was found.
        /// </summary>
        private void executeRemoveMgroupRow(object obj)
        {
            Product aTreeItemsearch = null;
            foreach (var item in AddTreeList)
            {
                if (item.NodeID.Equals(SelectedTreeMgroupRow.MCODE))
                {
                    aTreeItemsearch = item as Product;
                }
                else
                    aTreeItemsearch = base.GetNode(item, SelectedTreeMgroupRow.MCODE) as Product;

                if (aTreeItemsearch != null)
                    break;
            }

            if (aTreeItemsearch != null)
            {
                aTreeItemsearch.SelectedIcon = false;
            }

            SelectedByMGroupList.Remove(SelectedTreeMgroupRow);

        }
        private void executeRemoveItemRow(object obj)
        {
            SelectedByItemList.Remove(SelectedTreeItemRow);
        }
        #endregion
        #region AddItemToGrid

        public RelayCommand AddItemToGridCommand
        {
            get { return new RelayCommand(executeAddItemToGrid); }
        }

        public RelayCommand RemoveItemFromGridCommand
        {
            get { return new RelayCommand(executeRemoveFromGrid); }
        }
        /// <summary>
        /// Removes the clicked item, matched by MCODE, or for a group (TYPE "G") every row whose
        /// PARENT is the group's MCODE, which covers its direct children. The group case assigns a
        /// new collection and so raises SelectedByItemList's change, while the item case removes in
        /// place.
        /// </summary>
        private void executeRemoveFromGrid(object obj)
        {
            try
            {
               
                if (SelectedByItemList == null)
                    return;

                Product selectedProd = obj as Product;
                if (selectedProd.TYPE == "G")
                {
                    SelectedByItemList = new ObservableCollection<Product>(SelectedByItemList.Where(x => x.PARENT != selectedProd.MCODE).ToList());
                }
                else
                {
                    var existingItems = SelectedByItemList.ToList().Find(x => x.MCODE == selectedProd.MCODE);
                    if (existingItems != null)
                    {
                        SelectedByItemList.Remove(existingItems);
                    }
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("executeAddItem",ex.Message , ex));
            }
        }
        /// <summary>
        /// Adds a clicked item, or everything under a clicked group, to SelectedByItemList,
        /// skipping codes already present. A group is expanded through gelAllSelectedItemList with
        /// the current Category and sub-groups are expanded recursively: group G1 with items A and
        /// B and sub-group G2 holding C adds A, B and C, never G1 or G2 themselves.
        /// </summary>
        private void executeAddItemToGrid(object obj)
        {
            try
            {
                if (SelectedByItemList == null)
                {
                    SelectedByItemList = new ObservableCollection<Product>();
                }

                Product selectedProd = obj as Product;
                if (selectedProd.TYPE == "G")
                {
                    List<Product> setprod = new List<Product>(ssu.gelAllSelectedItemList(selectedProd.MCODE, Category));

                    foreach (var item in setprod)
                    {
                        if (!SelectedByItemList.Any(x => x.MCODE == item.MCODE))
                        {
                            if (item.TYPE == "G")
                            {
                                executeAddItemToGrid(item);
                            }
                            else
                            {
                                SelectedByItemList.Add(item);
                            }
                        }
                    }
                }
                else
                {
                    if (!SelectedByItemList.Any(x => x.MCODE == selectedProd.MCODE))
                    {
                        SelectedByItemList.Add(selectedProd);
                    }
                }

                VAT();
                MenuItem = new Product();
            }
            catch(Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("executeAddItem", ex.Message, ex));
            }
        }
        #endregion
        #region TreeItemRateAmount

        public RelayCommand TreeItemRate
        {
            get { return new RelayCommand(executeTreeItemRate); }
        }

        /// <summary>
        /// Copies the discount typed on one row to every row with the same PARENT and closes the
        /// other tree input: a row with rate 10 under parent X puts rate 10 on all X rows and
        /// disables the tree amount input, and an amount does the same for amounts and disables the
        /// rate input.
        /// </summary>
        public void executeTreeItemRate(object obj)
        {
            Product items = obj as Product;
            foreach (var item in SelectedByItemList.Where(x => x.PARENT == items.PARENT))
            {
                if (items.DiscountNodeAMOUNT > 0)
                {
                    item.DiscountNodeAMOUNT = items.DiscountNodeAMOUNT;
                    TreeItemRateEnabled = false;
                }
                if (items.DiscountNodeRATE > 0)
                {
                    item.DiscountNodeRATE = items.DiscountNodeRATE;
                    TreeItemAmountEnabled = false;
                }
            }
        }
        #endregion
        #region Recursion For Childs

        /// <summary>
        /// To populate all the elements of the Tree( product group by department table)
        /// </summary>
        /// <param name="Parent"></param>
        /// <param name="_SchemeType"></param>       
        protected virtual void LoadChild(Product Parent, Product _SchemeType = null)
        {
            try
            {
                if (Parent != null)
                {
                    // Copies each child row of Parent into a new Product, wires the tree handler,
                    // attaches it under Parent, recurses into groups and adds every copy to
                    // _TotalNodes. ProductType marks the level-1 ancestor: a node at LEVELS 1
                    // becomes the mark for itself and its subtree, so under a root, a level-1 node
                    // D and its child T both get D.
                    foreach (Product item in TreeSource.Where(x => x.PARENT == Parent.MCODE)) ///goes into a loop checking the element whose parent is the root
                    {
                        Product AtreeLoad = new Product();
                        AtreeLoad.DESCA = item.DESCA;
                        AtreeLoad.MCODE = item.MCODE;
                        AtreeLoad.MENUCODE = item.MENUCODE;
                        AtreeLoad.PARENT = item.PARENT;
                        AtreeLoad.TYPE = item.TYPE;
                        AtreeLoad.PropertyChanged += ATree_PropertyChanged;
                        if (item.LEVELS == 1)
                        { _SchemeType = AtreeLoad; } 
                        AtreeLoad.ProductType = _SchemeType;
                        Parent.Children.Add(AtreeLoad);
                        if (item.IsGroup)
                        {
                            LoadChild(AtreeLoad, _SchemeType); ///Recursive call to load childs inside the tree
                        }
                        _TotalNodes.Add(AtreeLoad);
                    }
                }
            }
            catch(Exception ex)
            {
                POS.Library.LocalSettings.ProcessError(ex,"Ledger Account");
            }
        }

        #endregion

        #endregion
        #region Methods Override and other

        /// <summary>
        /// Locks the combo item box and the grid, then rebuilds the tree for the current
        /// discounttype; LoadTree returns early for "notmgroup" and for Tmode "Loaded".
        /// </summary>
        public override void EditMethod(object obj)
        {
            IsEnabledComboItemBox = false;
            DataGridEnabled = false;
            LoadTree(discounttype);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        #region SaveMethod

        public override void SaveMethod(object obj)
        {
            try
            {
                // The branch depends on the mode New or Edit put the screen in. In any other state,
                // Save does nothing.
                if (_action.Mode() == ButtonAction.New)
                {
                    SaveScheme("New");
                }
                else if (_action.Mode() == ButtonAction.Edit)
                {
                    UpdateScheme();
                }
            }
            catch(Exception ex)
            {
                // GetBaseException reports the innermost exception's message.
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Save Scheme", ex.GetBaseException().Message));
            }
        }

        /// <summary>
        /// Edit mode keeps the loaded DisID and leaves TrnDate unset.
        /// </summary>
        internal Boolean UpdateScheme()
        {
            return SaveScheme("EDIT");
        }

        /// <summary>
        /// Builds the records for the current SchemeType and hands them to ssu.SaveScheme with
        /// tMode. Every type needs a schedule and a scheme name; "NEW" in any letter case takes a
        /// fresh id from ssu.getSchemeId, any other mode keeps Discount_Rate.DisID. TrnDate is set
        /// only for new schemes, EDate on every save. An "ok" response resets the screen through
        /// UndoMethod; any other response shows its result text.
        /// </summary>
        internal Boolean SaveScheme(string tMode = "New")
        {
            try
            {
                if (SelectedDiscount == null)
                {
                    MessageBox.Show("Select Schedule first");
                    return false;
                }

                // Convert.ToInt32 throws FormatException when ScheduleId is not numeric; the catch
                // at the end reports it.
                int scheduleId = Convert.ToInt32(SelectedDiscount.ScheduleId);
                if (string.IsNullOrEmpty(Discount_Rate.SchemeName))
                {
                    MessageBox.Show("Enter scheme name Field");
                    return false;
                }

               
                int disid;
                if (tMode.ToUpper() == "NEW")
                { disid = ssu.getSchemeId(); }
                else
                {
                    disid = Discount_Rate.DisID;
                }

                if (SchemeType == 1)
                {
                    ObservableCollection<TDiscount_Rate> OCompList = new ObservableCollection<TDiscount_Rate>();
                    if (discounttype == "mgroup" || discounttype == "parent")
                    {
                        // The header comes from the first selected group; on an empty list
                        // FirstOrDefault gives null and reading its MCODE fails into the catch.
                        // Each group's amount is netted by its own INDIVIDUAL_VAT flag, while the
                        // header's VAT flag is VATFOR_DISCOUNT: 226 with INDIVIDUAL_VAT 1 at 0.13
                        // is stored as 200.
                        Product selectedMenu = SelectedByMGroupList.FirstOrDefault();

                        TDiscount_Rate comp = new TDiscount_Rate();
                        comp.DisID = disid;
                        comp.Mgroup = selectedMenu.MCODE;
                        comp.DisRate = selectedMenu.DiscountNodeRATE;
                        comp.VAT = VATFOR_DISCOUNT;
                        if (selectedMenu.DiscountNodeAMOUNT != 0)
                        {
                            if (selectedMenu.INDIVIDUAL_VAT == 1)
                            {
                                comp.DisAmount = selectedMenu.DiscountNodeAMOUNT / (1 + Convert.ToDecimal(GlobalSetting.VATRate));
                            }
                            else
                            {
                                comp.DisAmount = selectedMenu.DiscountNodeAMOUNT;
                            }
                        }
                        comp.SchemeName = Discount_Rate.SchemeName;
                        comp.ScheduleID = scheduleId;
                        comp.Priority = Discount_Rate.Priority;
                        comp.CardPriority = Discount_Rate.CardPriority;
                        comp.SchemeType = discounttype;
                        if (tMode.ToUpper() == "NEW")
                        {
                            comp.TrnDate = DateTime.Today;
                        }
                        comp.EDate = DateTime.Today;
                        comp.DIVISIONS = Discount_Rate.DIVISIONS;
                        comp.MCAT = SelectedSchemeDiscountCategory;
                        comp.TenderMode = SelectedPaymentmode;

                        comp.ComboList = new ObservableCollection<ComboList>();

                        foreach (Product itm in SelectedByMGroupList)
                        {
                            // A group with neither a rate nor an amount becomes no line.
                            if (!(itm.DiscountNodeRATE == 0 && itm.DiscountNodeAMOUNT == 0))
                            {
                                ComboList obj = new ComboList();
                                obj.DisID = disid;
                                obj.MCODE = itm.MCODE;
                                obj.DESCA = itm.DESCA;
                                obj.DisRate = itm.DiscountNodeRATE;
                                if (itm.DiscountNodeAMOUNT != 0)
                                {
                                    if (itm.INDIVIDUAL_VAT == 1)
                                    {
                                        obj.DisAmount = itm.DiscountNodeAMOUNT / (1 + Convert.ToDecimal(GlobalSetting.VATRate));
                                    }
                                    else
                                    {
                                        obj.DisAmount = itm.DiscountNodeAMOUNT;
                                    }
                                }

                                comp.IsActive = 1;

                                comp.ComboList.Add(obj);
                            }
                        }

                        OCompList.Add(comp);
                    }
                    else if (discounttype == "item")
                    {
                        // First throws on an empty item list, ending in the catch. On this path
                        // amounts are netted by VATFOR_DISCOUNT rather than by a per-product flag.
                        Product selectedMenu = ItemDiscount.oMenuitemlist.First();

                        TDiscount_Rate comp = new TDiscount_Rate();
                        comp.DisID = disid;
                        comp.Mcode = selectedMenu.MCODE;
                        comp.DisRate = selectedMenu.DISRATE;

                        comp.VAT = VATFOR_DISCOUNT;
                        if (selectedMenu.DISAMOUNT != 0)
                        {
                            if (VATFOR_DISCOUNT == 1)
                            {
                                comp.DisAmount = selectedMenu.DISAMOUNT / (1 + Convert.ToDecimal(GlobalSetting.VATRate));
                            }
                            else
                            {
                                comp.DisAmount = selectedMenu.DISAMOUNT;
                            }
                        }
                        comp.SchemeName = Discount_Rate.SchemeName;
                        comp.ScheduleID = scheduleId;
                        comp.Priority = Discount_Rate.Priority;
                        comp.CardPriority = Discount_Rate.CardPriority;
                        comp.SchemeType = "Mcode";
                        if (tMode.ToUpper() == "NEW")
                        {
                            comp.TrnDate = DateTime.Today;
                        }
                        comp.EDate = DateTime.Today;
                        comp.DIVISIONS = Discount_Rate.DIVISIONS;
                        comp.MCAT = SelectedSchemeDiscountCategory;

                        comp.ComboList = new ObservableCollection<ComboList>();

                        // Rows with neither a positive rate nor a positive amount are skipped.
                        foreach (Product itm in ItemDiscount.oMenuitemlist.Where(x => x.DISRATE > 0 || x.DISAMOUNT > 0))
                        {
                            if (!(itm.DISRATE == 0 && itm.DISAMOUNT == 0))
                            {
                                ComboList obj = new ComboList();
                                obj.DisID = disid;
                                obj.MCODE = itm.MCODE;
                                obj.DESCA = itm.DESCA;
                                obj.DisRate = itm.DISRATE;

                                obj.VAT = VATFOR_DISCOUNT;
                                if (itm.DISAMOUNT != 0)
                                {
                                    if (VATFOR_DISCOUNT == 1)
                                    {
                                        obj.DisAmount = itm.DISAMOUNT / (1 + Convert.ToDecimal(GlobalSetting.VATRate));
                                    }
                                    else
                                    {
                                        obj.DisAmount = itm.DISAMOUNT;
                                    }
                                }

                                comp.IsActive = 1;
                                comp.ComboList.Add(obj);
                            }
                        }

                        OCompList.Add(comp);
                    }


                        // Both tree subtypes go through this one call with a single header whose
                        // ComboList carries the lines.
                        FunctionResponse info = ssu.SaveScheme(OCompList, tMode);

                    if (info.status == "ok")
                    {
                        MessageBox.Show("saved sucessfully!");

                        UndoMethod(null);
                    }
                    else
                    {
                        MessageBox.Show(info.result.ToString());
                    }
                }
                else if (SchemeType == 2)
                {
                    // A parent item already heading a saved combo with a different DisID is
                    // refused here, checked after an empty ComboId.
                    TDiscount_Rate existingObj = TableList.Where(x => x.ComboId == SelectedMenuItem.MCODE).FirstOrDefault();

                    if (string.IsNullOrEmpty(Discount_Rate.ComboId))
                    {
                        MessageBox.Show("Select Combo item");
                        return false;
                    } else
                    if (existingObj != null)
                    {
                        if (Discount_Rate.DisID != existingObj.DisID)
                        {
                            if (existingObj.ComboId == SelectedMenuItem.MCODE)
                            {
                                MessageBox.Show("This item already exists Select  other item.");
                                return false;
                            }
                        }
                    }

                    TDiscount_Rate comp = new TDiscount_Rate();
                    ObservableCollection<TDiscount_Rate> OCompList = new ObservableCollection<TDiscount_Rate>();
                    comp.DisID = disid;
                    comp.DisRate = Discount_Rate.DisRate;
                    comp.DisAmount = Discount_Rate.DisAmount;
                    comp.SchemeName = Discount_Rate.SchemeName;
                    comp.ScheduleID = scheduleId;
                    comp.IsActive = 1;
                    comp.Priority = Discount_Rate.Priority;
                    comp.CardPriority = Discount_Rate.CardPriority;
                    comp.ComboId = Discount_Rate.ComboId;
                    // The header's ComboList is handed over as the same collection, so the lines
                    // saved are exactly those shown in the combo grid.
                    comp.ComboList = Discount_Rate.ComboList;
                    comp.IsActive = 1;
                    comp.SchemeType = "Combo";
                    if (tMode.ToUpper() == "NEW")
                    {
                        comp.TrnDate = DateTime.Today;
                    }
                    comp.EDate = DateTime.Today;
                    comp.DIVISIONS = Discount_Rate.DIVISIONS;
                    comp.MCAT = SelectedSchemeDiscountCategory;

                    OCompList.Add(comp);


                    FunctionResponse info;
                    info = ssu.SaveScheme(OCompList, tMode);

                    if (info.status == "ok")
                    {

                        Discount_Rate = new TDiscount_Rate { ComboList = new ObservableCollection<ComboList>() };
                        Discount_Rate.PropertyChanged += TDiscount_Rate_PropertyChanged;

                        SelectedItemObj = null;
                        SelectedItemObj = new ComboList();
                        SelectedItemObj.PropertyChanged += SelectedItemObj_PropertyChanged;

                        UndoMethod(null);

                        // The message appears after the reset, so the screen is already cleared
                        // when it shows.
                        MessageBox.Show("saved sucessfully!");
                    }
                    else
                    {
                        MessageBox.Show(info.result.ToString());
                    }
                }
                else if (SchemeType == 4)
                {
                    // A bulk scheme needs at least one line; everything else is copied from the
                    // editors as they stand.
                    if (Discount_Rate.ComboList.Count == 0)
                        MessageBox.Show("Select Bulk Items First");
                    else
                    {

                        TDiscount_Rate obj = new TDiscount_Rate();  ///DISCOUNT_RATE OBJECT CREATION
                        ObservableCollection<TDiscount_Rate> dis_Rate = new ObservableCollection<TDiscount_Rate>(); ///DISCOUNT_RATE COLLECTION CREATION

                        /// Adding the object and collection properties

                        obj.DisID = disid;
                        obj.SchemeName = Discount_Rate.SchemeName;
                        obj.ScheduleID = scheduleId;
                        obj.IsActive = 1;
                        obj.Priority = Discount_Rate.Priority;
                        obj.CardPriority = Discount_Rate.CardPriority;
                        obj.Mcode = BulkItemObj.MCODE;

                        // Lines with DisID 0 are given the id chosen above; lines that already
                        // carry one keep it.
                        foreach (ComboList item in Discount_Rate .ComboList){ if(item.DisID == 0) { item.DisID = disid; } }

                        obj.ComboList = Discount_Rate.ComboList;
                        obj.Quantity = Discount_Rate.Quantity;
                        obj.DisRate = Discount_Rate.DisRate;
                        obj.DisAmount = Discount_Rate.DisAmount;
                        obj.VAT = Discount_Rate.VAT;
                        obj.SchemeType = "Bulk";

                        if (tMode.ToUpper() == "NEW") // This will check the operation is new on edit
                        {
                            obj.TrnDate = DateTime.Today;
                        }
                        obj.EDate = DateTime.Today;
                        obj.DIVISIONS = Discount_Rate.DIVISIONS;
                        obj.MCAT = SelectedSchemeDiscountCategory;

                        dis_Rate.Add(obj);

                        FunctionResponse info;  //Creating an object to check for SP execution status
                        info = ssu.SaveScheme(dis_Rate, tMode);

                        if (info.status == "ok")
                        {
                            SelectedBulkItem = null;
                            SelectedBulkItem = new TMenuitem();
                            BulkItemObj = new BulkItem();
                            BulkItemObj.PropertyChanged += BulkItemObj_PropertyChanged;
                            UndoMethod(null);

                            MessageBox.Show("saved sucessfully!");
                        }
                        else
                        {
                            MessageBox.Show(info.result.ToString());
                        }
                    }
                }
                else if (SchemeType == 5)
                {
                    TDiscount_Rate obj = new TDiscount_Rate();
                    ObservableCollection<TDiscount_Rate> dis_Rate = new ObservableCollection<TDiscount_Rate>();
                    obj.DisID = disid;
                    obj.SchemeName = Discount_Rate.SchemeName;
                    obj.ScheduleID = scheduleId;
                    obj.IsActive = 1;
                    obj.Priority = Discount_Rate.Priority;
                    obj.CardPriority = Discount_Rate.CardPriority;
                    obj.Quantity = Discount_Rate.Quantity;
                    obj.DisRate = Discount_Rate.DisRate;
                    // ExecuteAddItemsListCommand clears Discount_Rate.VAT after netting each line,
                    // so this division applies only if the flag was set again after the last line
                    // was added.
                    if (Discount_Rate.VAT == 1)
                    {
                        obj.DisAmount = Discount_Rate.DisAmount / (1 + Convert.ToDecimal(GlobalSetting.VATRate));
                    }
                    else
                    {
                        obj.DisAmount = Discount_Rate.DisAmount;
                    }
                    obj.VAT = Discount_Rate.VAT;
                    obj.SchemeType = "AnyItems";
                    if (tMode.ToUpper() == "NEW")
                    {
                        obj.TrnDate = DateTime.Today;
                    }
                    obj.EDate = DateTime.Today;
                    obj.DIVISIONS = Discount_Rate.DIVISIONS;

                    // Same DisID fill-in as for bulk lines.
                    foreach (ComboList item in Discount_Rate.ComboList) { if (item.DisID == 0) { item.DisID = disid; } }

                    obj.ComboList = Discount_Rate.ComboList;
                    obj.MCAT = SelectedSchemeDiscountCategory;
                    dis_Rate.Add(obj);

                    FunctionResponse info;
                    info = ssu.SaveScheme(dis_Rate, tMode);

                    if (info.status == "ok")
                    {
                        SelectedAnyItem = null;
                        SelectedAnyItem = new TMenuitem();
                        UndoMethod(null);

                        MessageBox.Show("saved sucessfully!");
                    }
                    else
                    {
                        MessageBox.Show(info.result.ToString());
                    }
                }
            }
            catch(Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Save Scheme", ex.Message));
            }
            return false;
        }

        #endregion
        #region New
        /// <summary>
        /// Resets everything through UndoMethod, which enables the grid, and then disables it; this
        /// order leaves a cleared screen with the grid off.
        /// </summary>
        public override void NewMethod(object obj)
        { ///Default method click for NEW button
            UndoMethod(obj);
            DataGridEnabled = false;
        }
        #endregion
        #region Undo

        /// <summary>
        /// Returns the screen to its empty state. Schedules are reloaded synchronously, while the
        /// scheme table and the four item lists reload on background tasks. Discount_Rate and every
        /// editor are recreated with their handlers, SchemeType 0 clears the fresh header when the
        /// previous type was non-zero, and discounttype "notmgroup" makes LoadTree skip the tree. A
        /// failure is reported and leaves the reset partly done.
        /// </summary>
        public override Boolean UndoMethod(object obj)
        {
            try
            {
                var OScheduleList = ssu.getAllScheduleList();
                if (OScheduleList != null)
                {
                    ScheduleList = new ObservableCollection<Schedule>(OScheduleList);
                }

                DiscountList = new ObservableCollection<DiscountInTotals>();
                SelectedDiscount = null;
                Discount_Rate = new TDiscount_Rate { ComboList = new ObservableCollection<ComboList>() };
                Discount_Rate.PropertyChanged += TDiscount_Rate_PropertyChanged;

                SelectedByMGroupList = new ObservableCollection<Product>();
                SelectedByItemList = new ObservableCollection<Product>();
                AddTreeList = new ObservableCollection<ITreeNode>();

                LoadTableList();
                SelectedComboRow = null;
                SelectedComboRow = new ComboList();

                SelectedItemObj = null;
                SelectedItemObj = new ComboList();
                SelectedItemObj.PropertyChanged += SelectedItemObj_PropertyChanged;

                SelectedMenuItem = null;
                SelectedMenuItem = new TMenuitem();

                AddingItemObj = new ComboList();
                AddingItemObj.PropertyChanged += AddingItemObj_PropertyChanged;

                SelectedAnyItem = null;
                SelectedBulkItem = null;
                SelectedAnyItem = new TMenuitem();
                SelectedBulkItem = new TMenuitem();

                BulkItemObj = new BulkItem();
                BulkItemObj.PropertyChanged += BulkItemObj_PropertyChanged;

                SchemeType = 0;
                // Runs CheckDiscountTypeRadio only when the flag was false, such as after an
                // amount-mode combo; the enable flags are then set directly on the next lines in
                // any case.
                IsDiscountTypeRate = true;
                DataGridEnabled = true;
                IsEnabledItemRate = IsEnabledRate = true;
                IsEnabledItemAmount = IsEnabledAmount = true;
                discounttype = "notmgroup";
                _VATFOR_DISCOUNT = 0;
                MenuItem = new Product();
                LoadItemsList();
                LoadBulkMenuItems();
                LoadComboItems();
                LoadGetIfAnylist();

                IsEnabledComboItemBox = true;
            }
            catch(Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Undo Method", ex.Message));
            }

            return false;
        }

        /// <summary>
        /// This loader and the two after it share one pattern: the data call runs on a thread-pool
        /// task, and only an "ok" response with a non-null result replaces the list; anything else
        /// keeps the previous one.
        /// </summary>
        private async void LoadGetIfAnylist()
        {
            var GetIfAnylist = await Task.Run(() =>
            {
                return ssu.GetIfAnyMenuItem();
            });

            if (GetIfAnylist.status == "ok")
            {
                if (GetIfAnylist.result != null)
                {
                    IfAnyMenuItemList = new ObservableCollection<TMenuitem>(GetIfAnylist.result as List<TMenuitem>);
                }
            }
        }

        private async void LoadComboItems()
        {
            var MenuItemsList = await Task.Run(() =>
            {
                return ssu.GetComboMenuItem();
            });

            if (MenuItemsList.status == "ok")
            {
                if (MenuItemsList.result != null)
                {
                    MenuItemList = new ObservableCollection<TMenuitem>(MenuItemsList.result as List<TMenuitem>);
                }
            }
        }

        private async void LoadBulkMenuItems()
        {
            var BulkMenuItemsList = await Task.Run(() => 
            {
                return ssu.GetBulkMenuItem();
            });

            if (BulkMenuItemsList.status == "ok")
            {
                if (BulkMenuItemsList.result != null)
                {
                    BulkMenuItemList = new ObservableCollection<TMenuitem>(BulkMenuItemsList.result as List<TMenuitem>);
                }
            }
        }
        /// <summary>
        /// Reloads only non-expired schemes, whatever IsExpiredCheckBoxEnabled holds; a null result
        /// keeps the current list. Being async void, it can leave TableList unchanged until after
        /// UndoMethod returns.
        /// </summary>
        public async void LoadTableList()
        {
            var loadedTableList = await Task.Run(() => 
            {
                return ssu.getAllTableListNotExpired();
            });

            if (loadedTableList != null)
            {
                TableList = new ObservableCollection<TDiscount_Rate>(loadedTableList);
            }
        }
        private void ExecuteAddDiscountCommand(object obj)
        {
            if (DiscountInTotals.GreaterThan < 0 || DiscountInTotals.LessThan <= 0)
            {
                MessageBox.Show("One or More fields are INVALID");
                return;
            }
            else if (DiscountInTotals.GreaterThan > DiscountInTotals.LessThan)
            {
                MessageBox.Show("GreaterThan exceeds LessThan ");
                return;
            }
            else if (combodiscounttype == null)
            {
                MessageBox.Show("Select the discount type");
                return;
            }
            DiscountList.Add(DiscountInTotals);
            DiscountInTotals = new DiscountInTotals();
        }
        #endregion
        #region deleteMethod
        /// <summary>
        /// Asks for confirmation, then deletes by Discount_Rate.DisID; "ok" resets the screen,
        /// "error" shows the result text, and any other status passes without a message.
        /// </summary>
        public override void DeleteMethod(object obj)
        {
            try
            {
                if (MessageBox.Show("Are you sure?", "Delete Data", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    FunctionResponse info = ssu.DeleteScheme(Discount_Rate.DisID);

                    if (info.status == "ok")
                    {
                        MessageBox.Show("Deleted Successfully");
                        UndoMethod(null);
                    }

                    if (info.status == "error")
                    {
                        MessageBox.Show(info.result.ToString());
                    }
                }
            }
            catch(Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Delete Scheme", ex.Message));
            }
        }
        #endregion
        #endregion
        #endregion
    }

}
