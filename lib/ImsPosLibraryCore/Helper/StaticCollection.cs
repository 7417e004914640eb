using Dapper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>
    /// The master lists that every screen shares (divisions, warehouses, accounts, products, ...).
    /// Each list is read from the company's database the first time it is asked for and kept until
    /// Refresh names it; Refresh then raises StaticPropertyChanged for each list it dropped and
    /// RepositoryChanged once, so that open screens reload what they show.
    /// </summary>
    public static class StaticCollection
    {
        /// <summary>Appended to a WHERE on RMD_ACLIST: leaves out deactivated accounts.</summary>
        public const string accountActiveCondition = " AND ISNULL(ISACTIVE, 1) = 1";

        /// <summary>
        /// Appended to a WHERE on RMD_ACLIST: keeps the accounts open to the division given as
        /// @DIVISION (an empty DIV opens an account to every division).
        /// </summary>
        public const string divisionWiseAccountCondition = " AND (ISNULL(DIV, '') = '' OR CHARINDEX(@DIVISION, DIV) > 0)";

        private const string PartyAccounts = "SELECT * FROM RMD_ACLIST WHERE LEFT(ACID, 2) = 'PA' AND TYPE = 'A'";
        private const string GroupItems = "SELECT * FROM MENUITEM WHERE TYPE = 'G'";

        /// <summary>The lists each name given to Refresh stands for.</summary>
        private static readonly Dictionary<string, string[]> RefreshGroups = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "account", new[] { nameof(AllAccountList), nameof(CustomerList), nameof(SupplierList), nameof(CashList), nameof(BankList), nameof(PurchaseAccountList) } },
            { "product", new[] { nameof(ProductList), nameof(ItemList), nameof(MGroupList), nameof(ProductGroupList), nameof(BarcodeList), nameof(AltUnitList), nameof(Units), nameof(PTypeList), nameof(IRateList), nameof(BrandList), nameof(ModelList) } },
            { "unit", new[] { nameof(Units), nameof(AltUnitList) } },
            { "warehouse", new[] { nameof(WarehouseList) } },
            { "division", new[] { nameof(DivisionList) } },
            { "location", new[] { nameof(LocationList) } },
            { "mcat", new[] { nameof(MCatList) } },
            { "terminal", new[] { nameof(TerminalList) } }
        };

        private static readonly Dictionary<string, object> Lists = new Dictionary<string, object>();
        private static readonly List<WeakHandler> RepositoryHandlers = new List<WeakHandler>();

        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        /// <summary>
        /// Raised after Refresh. Handlers are held weakly (a screen that is closed is not kept
        /// alive by it), so subscribe with a method of a live object, not a lambda.
        /// </summary>
        public static event EventHandler RepositoryChanged
        {
            add { lock (RepositoryHandlers) RepositoryHandlers.Add(new WeakHandler(value)); }
            remove { lock (RepositoryHandlers) RepositoryHandlers.RemoveAll(x => x.Is(value)); }
        }

        public static List<TDivision> DivisionList => Get<TDivision>("SELECT * FROM DIVISION ORDER BY NAME");

        /// <summary>The warehouses of every division.</summary>
        public static List<TWarehouse> WarehouseList => Get<TWarehouse>("SELECT * FROM RMD_WAREHOUSE ORDER BY NAME");

        public static List<TAcList> AllAccountList => Get<TAcList>("SELECT * FROM RMD_ACLIST WHERE TYPE = 'A'" + accountActiveCondition + " ORDER BY ACNAME");
        public static List<TAcList> CustomerList => Get<TAcList>(PartyAccounts + " AND (PTYPE = 'C' OR COMMON = 1)" + accountActiveCondition + divisionWiseAccountCondition + " ORDER BY ACNAME");
        public static List<TAcList> SupplierList => Get<TAcList>(PartyAccounts + " AND (PTYPE = 'V' OR COMMON = 1)" + accountActiveCondition + divisionWiseAccountCondition + " ORDER BY ACNAME");
        public static List<TAcList> CashList => Get<TAcList>("SELECT * FROM RMD_ACLIST WHERE TYPE = 'A' AND MAPID = 'C'" + accountActiveCondition + " ORDER BY ACNAME");
        public static List<TAcList> BankList => Get<TAcList>("SELECT * FROM RMD_ACLIST WHERE TYPE = 'A' AND MAPID = 'B'" + accountActiveCondition + " ORDER BY ACNAME");

        /// <summary>The ledger (non-party) accounts a bill may be booked to as its sales or purchase account.</summary>
        public static List<TAcList> PurchaseAccountList => Get<TAcList>("SELECT * FROM RMD_ACLIST WHERE LEFT(ACID, 2) <> 'PA' AND TYPE = 'A'" + accountActiveCondition + " ORDER BY ACNAME");

        public static List<TCostCenter> CostcenterList => Get<TCostCenter>("SELECT * FROM COSTCENTER ORDER BY CostCenterName");
        public static List<TSettlementMode> SettlementModeList => Get<TSettlementMode>("SELECT * FROM SETTLEMENTMODE ORDER BY DESCRIPTION");
        public static List<TSubLedger> SubledgerList => Get<TSubLedger>("SELECT * FROM RMD_SUBLEDGER ORDER BY ACNAME");

        /// <summary>The products (MENUITEM rows that are not groups).</summary>
        public static List<TMenuitem> ProductList => Get<TMenuitem>("SELECT * FROM MENUITEM WHERE TYPE = 'A' ORDER BY DESCA");
        public static List<Item> ItemList => Get<Item>("SELECT * FROM MENUITEM WHERE TYPE = 'A' ORDER BY DESCA");

        /// <summary>Every product group, at any level.</summary>
        public static List<TMenuitem> ProductGroupList => Get<TMenuitem>(GroupItems + " ORDER BY DESCA");

        /// <summary>The main product groups: the groups right under the root group MI.</summary>
        public static List<TMenuitem> MGroupList => Get<TMenuitem>(GroupItems + " AND PARENT = 'MI' ORDER BY DESCA");

        public static List<Barcode> BarcodeList => Get<Barcode>("SELECT * FROM BARCODE");
        public static List<AlternateUnit> AltUnitList => Get<AlternateUnit>("SELECT * FROM MULTIALTUNIT");

        /// <summary>The detail columns of BARCODE_DETAIL (all but its keys BARCODE and MCODE), with no values.</summary>
        public static List<BarcodeDetail> BCodeDetails => Get<BarcodeDetail>("SELECT COLUMN_NAME, DATA_TYPE, ISNULL(CHARACTER_MAXIMUM_LENGTH, 0) COL_LENGTH FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'BARCODE_DETAIL' AND COLUMN_NAME NOT IN ('BARCODE', 'MCODE') ORDER BY ORDINAL_POSITION");

        /// <summary>The unit names: the products' base units and their alternate units, and the units added on their own (UNITS).</summary>
        public static List<string> Units => Get<string>(UnitNames);
        private const string UnitNames = "SELECT BASEUNIT FROM MENUITEM WHERE ISNULL(BASEUNIT, '') <> '' UNION SELECT ALTUNIT FROM MULTIALTUNIT WHERE ISNULL(ALTUNIT, '') <> '' UNION SELECT UNITNAME FROM UNITS";

        /// <summary>The kinds of product in use (the PTYPE codes of MENUITEM).</summary>
        public static List<ProductType> PTypeList => Get<ProductType>("SELECT DISTINCT ISNULL(PTYPE, 0) PTYPEID FROM MENUITEM ORDER BY PTYPEID");

        /// <summary>The item categories (MENUCAT) of MCAT.</summary>
        public static List<string> MCatList => Get<string>("SELECT MENUCAT FROM MCAT ORDER BY MENUCAT");

        /// <summary>The storage locations, racks and shelves (LOCATION).</summary>
        public static List<Location> LocationList => Get<Location>("SELECT * FROM LOCATION ORDER BY NAME");

        /// <summary>The sales terminals (counters) of every division.</summary>
        public static List<SalesTerminal> TerminalList => Get<SalesTerminal>("SELECT * FROM SALESTERMINAL ORDER BY NAME");

        /// <summary>The rates of the items by rate group and unit (ITEMRATE).</summary>
        public static List<ItemRate> IRateList => Get<ItemRate>("SELECT * FROM ITEMRATE");

        /// <summary>The brands items are sold under; screens that save a brand add it here.</summary>
        public static List<Brand> BrandList => Get<Brand>("SELECT * FROM BRAND ORDER BY BrandName");

        /// <summary>The models of the brands; screens that save a model add it here.</summary>
        public static List<Model> ModelList => Get<Model>("SELECT * FROM MODEL ORDER BY ModelName");

        /// <summary>The foreign currencies (FOREX).</summary>
        public static List<TForex> ForexList => Get<TForex>("SELECT * FROM FOREX");

        /// <summary>The groups one level below the main groups (read afresh on every call).</summary>
        public static List<TMenuitem> GetGroupListLevel2Async()
        {
            return Query<TMenuitem>(GroupItems + " AND PARENT IN (SELECT MCODE FROM MENUITEM WHERE TYPE = 'G' AND PARENT = 'MI') ORDER BY DESCA");
        }

        /// <summary>
        /// Drops the lists that name stands for ("account", "product", "unit", "warehouse",
        /// "division", "mcat", "location"; any other name drops every list), so they are read again when next
        /// asked for, and tells the screens.
        /// </summary>
        public static void Refresh(string name)
        {
            string[] names;
            lock (Lists)
            {
                names = RefreshGroups.TryGetValue(name ?? "", out string[] group) ? group : Lists.Keys.ToArray();
                foreach (string list in names)
                    Lists.Remove(list);
            }
            foreach (string list in names)
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(list));
            WeakHandler[] handlers;
            lock (RepositoryHandlers)
            {
                RepositoryHandlers.RemoveAll(x => !x.IsAlive);
                handlers = RepositoryHandlers.ToArray();
            }
            foreach (WeakHandler handler in handlers)
                handler.Invoke();
        }

        public static void RefreshAccountList()
        {
            Refresh("account");
        }

        public static void RefreshProductList()
        {
            Refresh("product");
        }

        public static void RefreshTerminalList()
        {
            Refresh("terminal");
        }

        public static void RefreshMCatList()
        {
            Refresh("mcat");
        }

        public static void RefreshLocationList()
        {
            Refresh("location");
        }

        private static List<T> Get<T>(string sql, [CallerMemberName] string name = null)
        {
            lock (Lists)
            {
                if (!Lists.TryGetValue(name, out object list))
                    Lists[name] = list = Query<T>(sql);
                return (List<T>)list;
            }
        }

        private static List<T> Query<T>(string sql)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                return conn.Query<T>(sql, new { DIVISION = GlobalClass.DIVISION }).ToList();
            }
        }

        /// <summary>An event handler that does not keep its target alive.</summary>
        private class WeakHandler
        {
            private readonly WeakReference target;
            private readonly MethodInfo method;

            public WeakHandler(EventHandler handler)
            {
                target = handler.Target == null ? null : new WeakReference(handler.Target);
                method = handler.Method;
            }

            public bool IsAlive => target == null || target.IsAlive;

            public bool Is(EventHandler handler)
            {
                return handler.Method == method && handler.Target == target?.Target;
            }

            public void Invoke()
            {
                object obj = target?.Target;
                if (target == null || obj != null)
                    method.Invoke(obj, new object[] { null, EventArgs.Empty });
            }
        }
    }
}
