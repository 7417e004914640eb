using Dapper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>
    /// Reads and saves the schemes: their rows in DISCOUNT_RATE (one per scheme, one per tier for
    /// "TotalAmount"), their lines in DISCOUNT_RATE_DETAIL, and the rates discount and member
    /// schemes leave on MENUITEM (DISRATE, DISAMOUNT, SCHEME_A to SCHEME_D, SCHEME_E: the scheme's DisID).
    /// </summary>
    public class SchemeSaveAndUpdateDAL
    {
        /// <summary>The kinds the scheme screen keeps (SchemeViewModel).</summary>
        private static readonly string[] ItemSchemes = { "mgroup", "parent", "Mcode", "Combo", "Bulk", "AnyItems" };
        private const string Header = "DisID, SchemeName, ScheduleID, SchemeType, DiscountType, DisRate, DisAmount, VAT, Quantity, DiscountQuantity, Mgroup, Mcode, Parent, ComboId, MCAT, DIVISIONS, Priority, CardPriority, IsActive, isIndividual, EDate, TenderMode, DiscountItem_Mgroup, IntervalLimitBy, LimitIntervalReset, IntervalLimitAmount, IntervalLimitQty, GreaterThan, LessThan, GiftVoucher";
        private const string Lines = "SELECT D.DisID, D.CID, D.comboid, D.MCODE, M.MENUCODE, M.DESCA, D.Quantity, M.RATE_A Rate_A, D.DisRate, D.DisAmount, D.VAT FROM DISCOUNT_RATE_DETAIL D LEFT JOIN MENUITEM M ON M.MCODE = D.MCODE WHERE D.DisID = @disId ORDER BY D.CID";
        private const string Items = "SELECT MCODE, MENUCODE, DESCA, PARENT, TYPE, MGROUP, MCAT, RATE_A, DISRATE, DISAMOUNT, SCHEME_E, LEVELS FROM MENUITEM";
        private string _category = "%";

        public string ConnString { get; set; }

        private List<T> Query<T>(string sql, object param = null)
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.Query<T>(sql, param).ToList();
        }

        /// <summary>The next free DisID.</summary>
        public int getSchemeId()
        {
            return Query<int>("SELECT ISNULL(MAX(DisID), 0) + 1 FROM DISCOUNT_RATE").First();
        }

        public List<Schedule> getAllScheduleList()
        {
            return new ScheduleDataAccess { ConnString = ConnString }.GetScheduleList();
        }

        #region scheme lists
        /// <summary>The schemes of the scheme screen, in order of priority.</summary>
        public List<TDiscount_Rate> getAllTableList()
        {
            return Query<TDiscount_Rate>("SELECT * FROM DISCOUNT_RATE WHERE SchemeType IN @ItemSchemes ORDER BY Priority, DisID", new { ItemSchemes });
        }

        /// <summary>As getAllTableList, leaving out the schemes whose schedule has ended.</summary>
        public List<TDiscount_Rate> getAllTableListNotExpired()
        {
            return Query<TDiscount_Rate>("SELECT R.* FROM DISCOUNT_RATE R JOIN SCHEDULE S ON S.ScheduleId = R.ScheduleID WHERE R.SchemeType IN @ItemSchemes AND S.DateEnd >= @today ORDER BY R.Priority, R.DisID", new { ItemSchemes, today = DateTime.Today });
        }

        public List<TDiscount_Rate> getAllTotalAmountValue()
        {
            return BySchemeType("TotalAmount");
        }

        public List<TDiscount_Rate> getAllDiscountSchemeTable()
        {
            return BySchemeType("SchemeDiscount");
        }

        /// <summary>The member schemes: their SchemeType is a MEMBERSCHEME id.</summary>
        public List<TDiscount_Rate> getAllMemberSchemeTable()
        {
            return Query<TDiscount_Rate>("SELECT * FROM DISCOUNT_RATE WHERE SchemeType IN (SELECT SCHEMEID FROM MEMBERSCHEME) ORDER BY DisID");
        }

        private List<TDiscount_Rate> BySchemeType(string schemeType)
        {
            return Query<TDiscount_Rate>("SELECT * FROM DISCOUNT_RATE WHERE SchemeType = @schemeType ORDER BY DisID, GreaterThan", new { schemeType });
        }

        /// <summary>The scheme's rows (several for a "TotalAmount" scheme).</summary>
        public List<TDiscount_Rate> GetValueFromID(int disId)
        {
            return Query<TDiscount_Rate>("SELECT * FROM DISCOUNT_RATE WHERE DisID = @disId ORDER BY GreaterThan", new { disId });
        }

        /// <summary>The tiers of a "TotalAmount" scheme.</summary>
        public List<TDiscount_Rate> GetTotalList(int disId)
        {
            return GetValueFromID(disId);
        }

        /// <summary>The group a scheme hangs under.</summary>
        public TMenuitem getObjFromParent(string parent)
        {
            return Query<TMenuitem>(Items + " WHERE MCODE = @parent", new { parent }).FirstOrDefault();
        }

        /// <summary>What the discount scheme is set on; null when there is no such scheme.</summary>
        public Scheme_MgroupParent getScheme_MgroupParent(int disId)
        {
            return Query<Scheme_MgroupParent>("SELECT DisID, DiscountType, Mgroup FROM DISCOUNT_RATE WHERE DisID = @disId", new { disId }).FirstOrDefault();
        }

        /// <summary>The category a discount or member scheme was saved for.</summary>
        public string getSelectedCategroy(int disId)
        {
            return getScheme_MgroupParent(disId)?.Mgroup;
        }
        #endregion

        #region lines and items
        /// <summary>The lines of a combo scheme.</summary>
        public List<ComboList> GetComboListFromID(int disId)
        {
            return Query<ComboList>(Lines, new { disId });
        }

        /// <summary>The lines of a bulk or any-items scheme.</summary>
        public List<ComboList> GetIfAnyItemsListFromID(int disId)
        {
            return Query<ComboList>(Lines, new { disId });
        }

        /// <summary>The combo item(s) a combo scheme's lines belong to.</summary>
        public List<ComboItems> GetComboItemsList(int disId)
        {
            return Query<ComboItems>("SELECT DISTINCT comboid FROM DISCOUNT_RATE_DETAIL WHERE DisID = @disId", new { disId });
        }

        /// <summary>
        /// The groups (type "mgroup" or "parent") or items (any other type) of a discount scheme
        /// with their rate and amount, as both DISRATE/DISAMOUNT and DiscountNodeRATE/DiscountNodeAMOUNT.
        /// </summary>
        public List<Product> LoadDiscountList(int disId, string type)
        {
            return Query<Product>("SELECT M.MCODE, M.MENUCODE, M.DESCA, M.PARENT, M.TYPE, M.MGROUP, M.MCAT, M.RATE_A, D.DisRate DISRATE, D.DisAmount DISAMOUNT, D.DisRate DiscountNodeRATE, D.DisAmount DiscountNodeAMOUNT FROM DISCOUNT_RATE_DETAIL D JOIN MENUITEM M ON M.MCODE = D.MCODE WHERE D.DisID = @disId AND M.TYPE = @itemType ORDER BY D.CID",
                new { disId, itemType = type == "mgroup" || type == "parent" ? "G" : "A" });
        }

        /// <summary>The items of an item-wise member scheme.</summary>
        public List<Product> LoadItemsByItems(int disId, string type)
        {
            return LoadDiscountList(disId, type);
        }

        /// <summary>The items and groups with their discount fields and scheme (SCHEME_E).</summary>
        public List<TMenuitem> getAllMenuList()
        {
            return Query<TMenuitem>(Items + " ORDER BY DESCA");
        }

        public List<TMenuitem> getChildLst(string mcode)
        {
            return Query<TMenuitem>(Items + " WHERE PARENT = @mcode", new { mcode });
        }

        /// <summary>The groups and the items of the category (LIKE pattern) directly under a group.</summary>
        public List<Product> gelAllSelectedItemList(string mcode, string category)
        {
            return Query<Product>(Items + " WHERE PARENT = @mcode AND (TYPE = 'G' OR MCAT LIKE @category) ORDER BY DESCA", new { mcode, category = category ?? "%" });
        }

        /// <summary>The product tree a scheme is set on: groups only, or groups and items for "item".</summary>
        public List<Product> LoadSchemeTree(string discountType)
        {
            return Query<Product>(Items + " WHERE TYPE = 'G' OR @discountType = 'item' ORDER BY LEVELS, DESCA", new { discountType });
        }

        /// <summary>A checked tree node as a fresh row (result: Product) for the scheme's group list.</summary>
        public FunctionResponse ATreePropertyChange(object node)
        {
            return Try.Run(() => Query<Product>(Items + " WHERE MCODE = @MCODE", new { ((TMenuitem)node).MCODE }).Single());
        }

        /// <summary>The items a combo can hold, with their price.</summary>
        public List<ComboList> GetComboItems()
        {
            return Query<ComboList>("SELECT MCODE, MENUCODE, DESCA, RATE_A Rate_A FROM MENUITEM WHERE TYPE = 'A' ORDER BY DESCA");
        }

        /// <summary>The items a combo is sold as (result: List&lt;TMenuitem&gt;).</summary>
        public FunctionResponse GetComboMenuItem()
        {
            return Try.Run(() => Query<TMenuitem>(Items + " WHERE TYPE = 'A' ORDER BY DESCA"));
        }

        /// <summary>The items a bulk scheme can be set on (result: List&lt;TMenuitem&gt;).</summary>
        public FunctionResponse GetBulkMenuItem()
        {
            return GetComboMenuItem();
        }

        /// <summary>The items an any-items scheme can hold (result: List&lt;TMenuitem&gt;).</summary>
        public FunctionResponse GetIfAnyMenuItem()
        {
            return GetComboMenuItem();
        }

        /// <summary>"All" ("%") and the item categories (MCAT), each with name and code.</summary>
        public ObservableCollection<dynamic> GetCategroyList()
        {
            var list = new ObservableCollection<dynamic> { Category("All", "%") };
            foreach (string mcat in Query<string>("SELECT MENUCAT FROM MCAT ORDER BY MENUCAT"))
                list.Add(Category(mcat, mcat));
            return list;
        }

        private static dynamic Category(string name, string code)
        {
            dynamic category = new ExpandoObject();
            category.name = name;
            category.code = code;
            return category;
        }

        public ObservableCollection<PaymentModeType> GetPaymentmodelist()
        {
            return new ObservableCollection<PaymentModeType>(Query<PaymentModeType>("SELECT PAYMENTMODENAME, ACID FROM PAYMENTMODES ORDER BY PAYMENTMODENAME"));
        }

        /// <summary>The category (LIKE pattern) whose items a group discount of SaveDiscountScheme reaches.</summary>
        public void SetCategory(string category)
        {
            _category = category ?? "%";
        }
        #endregion

        #region saves
        /// <summary>Saves schemes with their lines; mode "NEW" adds them, any other updates them (keeping TrnDate).</summary>
        public FunctionResponse SaveScheme(IEnumerable<TDiscount_Rate> schemes, string mode)
        {
            return Try.InTransaction(ConnString, (conn, tran) =>
            {
                foreach (TDiscount_Rate s in schemes)
                {
                    SaveHeader(conn, tran, s, mode);
                    SaveLines(conn, tran, s.DisID, s.ComboList);
                }
                return schemes.Count();
            });
        }

        /// <summary>Replaces the "TotalAmount" scheme oldDisId by the given tiers.</summary>
        public FunctionResponse SaveTotalAmount(IEnumerable<TDiscount_Rate> tiers, int oldDisId)
        {
            return Try.InTransaction(ConnString, (conn, tran) =>
            {
                conn.Execute("DELETE FROM DISCOUNT_RATE WHERE DisID = @oldDisId AND SchemeType = 'TotalAmount'", new { oldDisId }, tran);
                foreach (TDiscount_Rate t in tiers)
                    SaveHeader(conn, tran, t, "NEW");
                return tiers.Count();
            });
        }

        /// <summary>
        /// Saves a discount scheme. Its groups (isFromMgroup) take their rate, amount and the
        /// scheme on MENUITEM, spread to the items of the category (SetCategory) under them when
        /// isMgroup; an item scheme's items were saved already (DiscountSettingDataAccessLayer.SaveDiscountSetting)
        /// with SCHEME_E = newDisId.
        /// </summary>
        public FunctionResponse SaveDiscountScheme(TDiscount_Rate scheme, IEnumerable<TMenuitem> groups, bool isFromMgroup, int newDisId, bool isMgroup, string mode)
        {
            return Try.InTransaction(ConnString, (conn, tran) =>
            {
                SaveHeader(conn, tran, scheme, mode);
                if (isFromMgroup)
                {
                    string spread = isMgroup ? " OR ((PARENT = @MCODE OR MGROUP = @MCODE) AND MCAT LIKE @category)" : "";
                    conn.Execute("UPDATE MENUITEM SET DISRATE = @DISRATE, DISAMOUNT = @DISAMOUNT, SCHEME_E = @SCHEME_E WHERE MCODE = @MCODE" + spread,
                        groups.Select(g => new { g.MCODE, g.DISRATE, g.DISAMOUNT, g.SCHEME_E, category = _category }), tran);
                }
                return scheme.DisID;
            });
        }

        /// <summary>
        /// Saves a member scheme with its groups or items as lines, and writes each rate to the
        /// MENUITEM column the scheme names (SCHEME_A to SCHEME_D) with SCHEME_E = the scheme.
        /// </summary>
        public FunctionResponse SaveDiscountMember(TDiscount_Rate scheme, IEnumerable<TMenuitem> items, string memberScheme, string discountType, string mode)
        {
            string column = DiscountSettingDataAccessLayer.Schemes.FirstOrDefault(x => x == (memberScheme ?? "").ToUpperInvariant());
            if (column == null)
                return new FunctionResponse { status = "error", result = "Unknown member scheme '" + memberScheme + "'." };
            return Try.InTransaction(ConnString, (conn, tran) =>
            {
                SaveHeader(conn, tran, scheme, mode);
                SaveLines(conn, tran, scheme.DisID, items.Select(i => new ComboList { MCODE = i.MCODE, DisRate = i.DISRATE, DisAmount = i.DISAMOUNT }));
                conn.Execute("UPDATE MENUITEM SET " + column + " = @DISRATE, SCHEME_E = @DisID WHERE MCODE = @MCODE" + (discountType == "item" ? "" : " OR PARENT = @MCODE OR MGROUP = @MCODE"),
                    items.Select(i => new { i.MCODE, i.DISRATE, scheme.DisID }), tran);
                return scheme.DisID;
            });
        }

        /// <summary>Numbers the schemes' Priority 1, 2, ... in the order given.</summary>
        public SaveDataModel SavePriority(IEnumerable<TDiscount_Rate> schemes)
        {
            FunctionResponse r = Try.InTransaction(ConnString, (conn, tran) =>
                conn.Execute("UPDATE DISCOUNT_RATE SET Priority = @Priority WHERE DisID = @DisID", schemes.Select((s, i) => new { Priority = i + 1, s.DisID }), tran));
            return new SaveDataModel { status = r.status };
        }

        /// <summary>Deletes a scheme, its lines and its mark on MENUITEM (SCHEME_E).</summary>
        public FunctionResponse DeleteScheme(int disId)
        {
            return Try.InTransaction(ConnString, (conn, tran) =>
            {
                conn.Execute("DELETE FROM DISCOUNT_RATE_DETAIL WHERE DisID = @disId; UPDATE MENUITEM SET SCHEME_E = 0 WHERE SCHEME_E = @disId", new { disId }, tran);
                return conn.Execute("DELETE FROM DISCOUNT_RATE WHERE DisID = @disId", new { disId }, tran);
            });
        }

        /// <summary>Adds the scheme's row (mode "NEW", with TrnDate) or updates it by DisID.</summary>
        private static void SaveHeader(IDbConnection conn, IDbTransaction tran, TDiscount_Rate s, string mode)
        {
            string[] columns = Header.Split(new[] { ", " }, StringSplitOptions.None);
            string sql = string.Equals(mode, "NEW", StringComparison.OrdinalIgnoreCase)
                ? "INSERT INTO DISCOUNT_RATE (" + Header + ", TrnDate) VALUES (@" + string.Join(", @", columns) + ", @TrnDate)"
                : "UPDATE DISCOUNT_RATE SET " + string.Join(", ", columns.Skip(1).Select(c => c + " = @" + c)) + " WHERE DisID = @DisID";
            conn.Execute(sql, s, tran);
        }

        /// <summary>Replaces the scheme's lines.</summary>
        private static void SaveLines(IDbConnection conn, IDbTransaction tran, int disId, IEnumerable<ComboList> lines)
        {
            conn.Execute("DELETE FROM DISCOUNT_RATE_DETAIL WHERE DisID = @disId", new { disId }, tran);
            if (lines != null)
                conn.Execute("INSERT INTO DISCOUNT_RATE_DETAIL (DisID, CID, comboid, MCODE, Quantity, DisRate, DisAmount, VAT) VALUES (@DisID, @CID, @comboid, @MCODE, @Quantity, @DisRate, @DisAmount, @VAT)",
                    lines.Select((l, i) => new { DisID = disId, CID = i + 1, l.comboid, l.MCODE, l.Quantity, l.DisRate, l.DisAmount, l.VAT }), tran);
        }
        #endregion
    }
}
