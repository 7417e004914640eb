/*
 * Edits member-scheme discounts: the constructor loads the member scheme list, choosing a row in
 * SelectedTable fills the form from that row, and saving writes a header plus its lines through
 * the shared DAL. Most form state (Discount_Rate, discounttype, the cap fields, the line lists,
 * ItemDiscount) is inherited and shared by load, save and reset. Group and parent schemes keep
 * their lines in SelectedByMGroupList, while item schemes keep them in ItemDiscount.oMenuitemlist.
 * A successful save calls UndoMethod, which clears the form and reloads TableList.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.ViewModel.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

namespace POS.ViewModel.Configuration
{
    class SchemeMemberViewModel : SchemeDiscountViewModel
    {
        /// <summary>
        /// All scheme loads and saves here go through this DAL, which uses TConnectionString, while
        /// the constructor's member query uses DataConnectionString.
        /// </summary>
        SchemeSaveAndUpdateDAL ssu = new SchemeSaveAndUpdateDAL { ConnString = GlobalClass.TConnectionString };
        DiscountSettingViewModel dsvm;
        TDiscount_Rate _SelectedTable;
        private ObservableCollection<MemberScheme> _MemberSchemeList;

        #region Constructor
        public SchemeMemberViewModel()
        {
            dsvm = new DiscountSettingViewModel();
            // Indexing CategoryList[0] needs the inherited CategoryList to be non-null and
            // non-empty, or the constructor throws.
            CategoryFromDiscountSetting = CategoryList[0].code;
            dsvm = new DiscountSettingViewModel();

            // Dapper maps the SCHEMEID and NAME columns onto MemberScheme by name, and its default
            // buffered query reads all rows before the connection is disposed.
            using (SqlConnection dbConnection = new SqlConnection(GlobalClass.DataConnectionString))
            {
                string query = @"SELECT SCHEMEID,NAME FROM MEMBERSCHEME ORDER BY NAME";
                MemberSchemeList = new ObservableCollection<MemberScheme>(
                    dbConnection.Query<MemberScheme>(query));
            }

            // A new form starts capped by item count, matching IntervalLimitBy 1 in
            // getMemberValueFromID.
            IsCapByItem = true;
            ShowItem = true;
        }
        #endregion

        #region Properties
        public TDiscount_Rate SelectedTable
        {
            get
            {
                return _SelectedTable;
            }
            set
            {
                _SelectedTable = value;
                // The form is filled before the change is raised, and a null value leaves the form
                // fields as they were.
                getMemberValueFromID(value);
                OnPropertyChanged("SelectedTable");
            }

        }

        public ObservableCollection<MemberScheme> MemberSchemeList
        {
            get
            {
                return _MemberSchemeList;
            }
            set
            {
                _MemberSchemeList = value;
                OnPropertyChanged("MemberSchemeList");
            }
        }
        #endregion

        /// <summary>
        /// Copies the chosen scheme row into the form, then loads its lines from the DAL by DisID
        /// and discounttype; any exception is shown in a message box and leaves the fields set up
        /// to that point.
        /// </summary>
        private void getMemberValueFromID(TDiscount_Rate value)
        {
            try
            {
                if (value == null)
                    return;
                SelectedByMGroupList = new ObservableCollection<Product>();
                SetAction(ButtonAction.Edit);
                Discount_Rate = value;

                Discount_Name = value.SchemeType;
                discounttype = Discount_Rate.DiscountType;
                SelectedReset = Discount_Rate.LimitIntervalReset.ToString();
                // IntervalLimitBy 1 means cap by item, and any other value also sets IsCapByAmt,
                // but a value of 1 does not clear IsCapByAmt here.
                IsCapByItem = Discount_Rate.IntervalLimitBy == 1 ? true : false;
                if (!IsCapByItem)
                {
                    IsCapByAmt = true;
                }
                TotalAmt = Discount_Rate.IntervalLimitAmount;
                TotalItem = Discount_Rate.IntervalLimitQty;

                // Division matching compares each entry of the comma-joined string with the
                // initial. A null DIVISIONS selects none.
                SelectedDivisionList = new ObservableCollection<TDivision>(
                                       StaticCollection.DivisionList.Where(i =>
                               (value.DIVISIONS ?? "").Split(',').Contains(i.INITIAL)));

                // ScheduleID is turned into a string to compare with ScheduleId, and with no match
                // SelectedDiscount becomes null.
                SelectedDiscount = ScheduleList.FirstOrDefault(x => x.ScheduleId == value.ScheduleID.ToString());
                Scheme_MgroupParent sh = ssu.getScheme_MgroupParent(value.DisID);
                // Without a group/parent record for this DisID, the method stops here with
                // SelectedByMGroupList left empty and the category unchanged.
                if (sh == null) return;
                CategoryFromDiscountSetting = ssu.getSelectedCategroy(value.DisID);
                // For example, "mgroup" or "parent" loads the lines into SelectedByMGroupList, and
                // any other type is loaded as an item scheme.
                if (value.DiscountType == "mgroup" || value.DiscountType == "parent")
                {
                    MenuItemList = new ObservableCollection<TMenuitem>(ssu.LoadDiscountList(Discount_Rate.DisID, discounttype));
                    // Each line's rate and amount go into the DiscountNode fields, which
                    // SaveSchemeMember reads back for group and parent schemes.
                    foreach (TMenuitem tm in MenuItemList)
                    {
                        Product pt = new Product();
                        pt.MCODE = tm.MCODE;
                        pt.DiscountNodeRATE = tm.DISRATE;
                        pt.DESCA = tm.DESCA;
                        pt.DiscountNodeAMOUNT = tm.DISAMOUNT;
                        pt.DiscountNodeRATE = tm.DISRATE;
                        SelectedByMGroupList.Add(pt);
                    }

                }
                else
                {
                    ItemDiscount.SelectedMGroup = ItemDiscount.MGroupList.FirstOrDefault(x=>x.MCODE== value.DiscountItem_Mgroup);
                    ItemDiscount.oMenuitemlist = new ObservableCollection<Product>(ssu.LoadItemsByItems(Discount_Rate.DisID, discounttype));
                }
                // Runs for both branches and replaces the group picked above with a new Product
                // copy, not an instance from ItemDiscount.MGroupList. It matches on the MGROUP of
                // the first entry in oMenuitemlist, and an empty list gives a null key.
                ItemDiscount.SelectedMGroup = (from x in StaticCollection.MGroupList
                                               select new Product
                                               {
                                                   MCODE = x.MCODE,
                                                   PARENT = x.PARENT,
                                                   DESCA = x.DESCA,
                                                   MCAT = x.MCAT,
                                                   MGROUP = x.MGROUP,
                                                   TYPE = x.TYPE,
                                                   DISMODE = x.DISMODE,
                                                   DISRATE = x.DISRATE,
                                                   BASEUNIT = x.BASEUNIT,
                                                   DISAMOUNT = x.DISAMOUNT,
                                                   RATE_A = x.RATE_A
                                               }).FirstOrDefault(x => x.MCODE == ItemDiscount.oMenuitemlist.FirstOrDefault()?.MGROUP);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// SaveSchemeMember catches its own exceptions, so this handler only sees errors that
        /// escape it.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            try
            {
                SaveSchemeMember();
            }
            catch (Exception ex)
            {

                MessageBox.Show("SaveMethod - " + ex.Message);
            }

        }

        /// <summary>
        /// Returns false on every path, including success, and reports the outcome only through
        /// message boxes.
        /// </summary>
        public bool SaveSchemeMember()
        {
            try
            {
                int discid = 0;
                int schid = 0;
                // These validation exceptions are caught below and shown with the "SaveScheme"
                // caption.
                if (string.IsNullOrEmpty(Discount_Rate.SchemeName))
                    throw new Exception("Discount Name is missing.");
                if (string.IsNullOrEmpty(Discount_Name))
                    throw new Exception("Scheme is not selected");

                #region Scheme-Scheduler-Header
                // "NEW" takes a fresh id from getSchemeId, and "EDIT" keeps the loaded DisID. Any
                // other mode leaves both discid and schid at 0.
                MODE = Tmode;
                if (MODE == "NEW")
                {
                    discid = ssu.getSchemeId();
                    schid = Convert.ToInt32(SelectedDiscount.ScheduleId);
                }
                else if (MODE == "EDIT")
                {
                    schid = Convert.ToInt32(SelectedDiscount.ScheduleId);
                    discid = Discount_Rate.DisID;
                    // Only one cap value survives an edit. For example, CapContent 1 zeroes
                    // TotalAmt and keeps TotalItem, while a new scheme keeps both.
                    if (CapContent == 0)
                    {
                        TotalItem = 0;
                    }
                    else
                    {
                        TotalAmt = 0;
                    }
                }
                #endregion

                TDiscount_Rate dr = new TDiscount_Rate();
                var mlist = new ObservableCollection<TMenuitem>();
                TMenuitem tm = new TMenuitem();
                // Joins the division initials in the same comma form that getMemberValueFromID
                // splits. For example, A and B give "A,B," and the trim makes "A,B", while no
                // divisions give "".
                string divstring = "";
                foreach (TDivision dv in SelectedDivisionList)
                {
                    divstring += (dv.INITIAL + ",");
                }
                divstring = (divstring.Length > 0) ? divstring.Remove(divstring.Length - 1) : "";
                if (discounttype == "mgroup" || discounttype == "parent")
                {
                    #region DataModels-Scheme
                    dr = new TDiscount_Rate()
                    {
                        DisID = discid,
                        SchemeName = Discount_Rate.SchemeName,
                        ScheduleID = schid,
                        SchemeType = Discount_Name,
                        isIndividual = 1,
                        DIVISIONS = divstring,
                        VAT = VATFOR_DISCOUNT,
                        DiscountType = discounttype,
                        Mgroup = CategoryFromDiscountSetting,
                        IntervalLimitBy = CapContent,
                        LimitIntervalReset = Convert.ToInt32(string.IsNullOrEmpty(SelectedReset) ? "0" : SelectedReset),
                        IntervalLimitAmount = TotalAmt,
                        IntervalLimitQty = TotalItem,
                        IsActive = 1,
                    };
                    foreach (Product pt in SelectedByMGroupList)
                    {
                        tm = new TMenuitem();
                        tm.MCODE = pt.MCODE;
                        tm.MCAT = Category;
        
                        // Reflection sets the line property named by the upper-cased scheme type,
                        // so a type named abc sets ABC. If no such property exists, the ?. skips
                        // it.
                        tm.GetType().GetProperty(Discount_Name.ToUpper())?.SetValue(tm, pt.DiscountNodeRATE);
                        tm.DISRATE = pt.DiscountNodeRATE;
                        tm.DISAMOUNT = pt.DiscountNodeAMOUNT;
                        mlist.Add(tm);
                    }
                    #endregion

                    var dis = ssu.SaveDiscountMember(dr, mlist, Discount_Name, discounttype, MODE);
                    // Status "ok" means success. Any other status shows dis.result and keeps the
                    // form so the user can correct it.
                    if (dis.status == "ok")
                    {
                        MessageBox.Show("Loyalty Discount saved sucessfully.",
                                         GlobalClass.AppName,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Information);
                        // Clears the form and reloads TableList so the saved scheme appears in the
                        // grid.
                        UndoMethod(null);
                    }
                    else
                    {
                        MessageBox.Show(dis.result.ToString(),
                                   GlobalClass.AppName,
                                   MessageBoxButton.OK,
                                   MessageBoxImage.Information);
                    }

                }
                else if (discounttype == "item")
                {
                    // Only lines flagged RowChanged == 1 are sent. The query is deferred, so it is
                    // evaluated in the foreach below.
                    var plist = from x in ItemDiscount.oMenuitemlist
                                where x.RowChanged == 1
                                select x;
                    if (plist == null) return false;
                    #region DataModels-Scheme
                    dr = new TDiscount_Rate()
                    {
                        DisID = discid,
                        ScheduleID = schid,
                        isIndividual = 1,
                        DIVISIONS = divstring,
                        DiscountType = discounttype,
                        SchemeType = Discount_Name,
                        SchemeName = Discount_Rate.SchemeName,
                        DiscountItem_Mgroup = ItemDiscount.SelectedMGroup?.MCODE,
                        Mgroup = CategoryFromDiscountSetting,
                        IntervalLimitBy = CapContent,
                        LimitIntervalReset = Convert.ToInt32(string.IsNullOrEmpty(SelectedReset) ? "0" : SelectedReset),
                        IntervalLimitAmount = TotalAmt,
                        IntervalLimitQty = TotalItem,
                        IsActive = 1,
                    };
                    foreach (Product pt in plist)
                    {
                        tm = new TMenuitem();
                        tm.MCODE = pt.MCODE;
                        tm.MCAT = Category;
               
                        // Item lines take DISRATE and DISAMOUNT directly instead of the
                        // DiscountNode fields used by group lines.
                        tm.GetType().GetProperty(Discount_Name.ToUpper())?.SetValue(tm, pt.DISRATE);
                        tm.DISRATE = pt.DISRATE;
                        tm.DISAMOUNT = pt.DISAMOUNT;
                        mlist.Add(tm);
                    }
                    #endregion

                    var dis = ssu.SaveDiscountMember(dr, mlist, Discount_Name, discounttype, MODE);
                    if (dis.status == "ok")
                    {
                        MessageBox.Show("saved sucessfully!", "SaveScheme",
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Information);
                        UndoMethod(null);
                    }
                    else
                    {
                        MessageBox.Show(dis.result.ToString(),
                                  "SaveScheme",
                                  MessageBoxButton.OK,
                                  MessageBoxImage.Stop);

                    }
                    // Like the group branch, the item branch resets the form only when the save
                    // succeeds.

                }
                else
                {
                    // This is reached by the "notmgroup" value UndoMethod sets, until a real
                    // discount type is chosen.
                    MessageBox.Show("Cannot find Discount-Type.");
                }

            }
            catch (Exception ex)
            {
                // GetBaseException shows the innermost error, such as one raised inside the DAL
                // call.
                MessageBox.Show(ex.GetBaseException().Message, "SaveScheme", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            return false;
        }

        /// <summary>
        /// Puts the form back to its blank state and reloads the scheme table from the DAL, and it
        /// always returns false.
        /// </summary>
        public override bool UndoMethod(object obj)
        {

            CategoryList = ssu.GetCategroyList();
            // The category is reset only when one is already set, and CategoryList[0] throws if
            // the reloaded list is empty.
            if (CategoryFromDiscountSetting != null)
                CategoryFromDiscountSetting = CategoryList[0].code;
            SelectedDiscount = null;
            Discount_Rate = new TDiscount_Rate();
            SelectedByMGroupList = new ObservableCollection<Product>();
            SelectedDivisionList = new ObservableCollection<TDivision>();
            AddTreeList = new ObservableCollection<ITreeNode>();
            TableList = new ObservableCollection<TDiscount_Rate>();
            // If the DAL returns null, TableList stays as the empty collection assigned just
            // above.
            var tb = ssu.getAllMemberSchemeTable();
            if (tb != null)
            {
                TableList = new ObservableCollection<TDiscount_Rate>(tb);

            }
            // "notmgroup" matches none of the save branches, so a save shows "Cannot find
            // Discount-Type." until a type is set.
            discounttype = "notmgroup";
            DataGridEnabled = true;
            // Assigns the inherited field directly, bypassing the VATFOR_DISCOUNT property setter.
            _VATFOR_DISCOUNT = 1;
            IsCapByItem = false;
            SelectedReset = string.Empty;
            IsCapByAmt = false;
            TotalItem = 0;
            TotalAmt = 0;
            return false;
        }

    }
}
