using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>
    /// Reads and writes the item master: the MENUITEM row of a product or group (product) and
    /// what is saved with it: alternate units (MULTIALTUNIT), barcodes (BARCODE, with their
    /// details in BARCODE_DETAIL), rate-group rates, brands and models, yields (MENUITEM_YIELD),
    /// further retail prices and stock levels per warehouse. A save runs in one transaction.
    /// </summary>
    public class ProductSaveAndUpdate
    {
        private const string ItemRateTable = "ITEMRATE";
        private const string BrandTable = "BRAND";
        private const string ModelTable = "MODEL";
        private const string ItemBrandModelTable = "ITEM_BRANDMODEL";
        private const string RetailPriceTable = "MULTIPLE_RETAIL_PRICE";
        private const string StockLevelTable = "MULTISTOCKLEVEL";

        /// <summary>The MENUITEM columns a product is saved to.</summary>
        private static readonly string[] ItemColumns =
        {
            "MCODE", "MENUCODE", "DESCA", "DESCB", "BARCODE", "BASEUNIT", "MCAT", "MCAT1", "MGROUP", "PARENT", "PATH", "TYPE", "LEVELS", "PTYPE", "VAT",
            "FCODE", "CRATE", "PRATE_A", "RATE_A", "RATE_B", "RATE_C", "RECRATE", "RECWRATE", "DISRATE", "DISAMOUNT", "DISMODE", "HASBATCH",
            "HASSERVICECHARGE", "BRAND", "MODEL", "SUPCODE", "GENERIC", "PAC", "PRAC", "SAC", "SRAC", "MINLEVEL", "ROLEVEL", "MAXLEVEL",
            "MINWARN", "ROWARN", "MAXWARN", "REQEXPDATE", "SHELFLIFE", "DIVISIONS"
        };

        private readonly IEnumerable<MultiStockLevel> stockLevels;
        private readonly IEnumerable<TDivision> divisions;
        private readonly IEnumerable<string> units;
        private readonly IEnumerable<Barcode> barcodes;
        private readonly IEnumerable<ItemRate> itemRates;
        private readonly IEnumerable<AlternateUnit> alternateUnits;
        private readonly IEnumerable<BrandModel> brandModels;
        private readonly IEnumerable<YieldDetail> yieldDetails;
        private readonly IEnumerable<MultipleRetailPrice> retailPrices;

        public ProductSaveAndUpdate()
        {
        }

        /// <summary>
        /// A product with what is saved beside it; a list left null is not touched by a save,
        /// except that stock levels and divisions then come from the product itself, and units
        /// are new unit names to register.
        /// </summary>
        public ProductSaveAndUpdate(Product product = null, IEnumerable<MultiStockLevel> stockLevels = null, IEnumerable<TDivision> divisions = null,
            IEnumerable<string> units = null, IEnumerable<Barcode> barcodes = null, IEnumerable<ItemRate> itemRates = null,
            IEnumerable<AlternateUnit> alternateUnits = null, IEnumerable<BrandModel> brandModels = null, IEnumerable<YieldDetail> yieldDetails = null,
            IEnumerable<MultipleRetailPrice> retailPrices = null)
        {
            this.product = product;
            this.stockLevels = stockLevels;
            this.divisions = divisions;
            this.units = units;
            this.barcodes = barcodes;
            this.itemRates = itemRates;
            this.alternateUnits = alternateUnits;
            this.brandModels = brandModels;
            this.yieldDetails = yieldDetails;
            this.retailPrices = retailPrices;
        }

        /// <summary>A product with its barcodes and alternate units.</summary>
        public ProductSaveAndUpdate(Product product, IEnumerable<Barcode> Barcodes, IEnumerable<AlternateUnit> AlternateUnits)
            : this(product, null, null, null, Barcodes, null, AlternateUnits)
        {
        }

        public string ConnString { get; set; } = GlobalClass.DataConnectionString;

        /// <summary>The product or group saved, updated or deleted.</summary>
        public Product product { get; set; }

        /// <summary>Keeps the product's own MCODE on saving instead of taking the next one.</summary>
        public bool ManualMcode { get; set; }

        private SqlConnection Open()
        {
            var conn = new SqlConnection(ConnString);
            conn.Open();
            return conn;
        }

        private T Read<T>(Func<SqlConnection, T> query)
        {
            using (var conn = Open())
                return query(conn);
        }

        private FunctionResponse InTransaction(Action<SqlConnection, IDbTransaction> work)
        {
            return Try.Run(() =>
            {
                using (var conn = Open())
                using (var tran = conn.BeginTransaction())
                {
                    EnsureTables(conn, tran);
                    work(conn, tran);
                    tran.Commit();
                }
                return product?.MCODE;
            });
        }

        #region Save, update and delete

        /// <summary>
        /// Saves a new product: it takes the next item code ("M" and the ITEM sequence) unless
        /// ManualMcode, its menu code is the item code when none is given, and its lists and units
        /// are saved with it. Result: the MCODE.
        /// </summary>
        public FunctionResponse SaveAll()
        {
            return InTransaction((conn, tran) =>
            {
                if (!ManualMcode || string.IsNullOrEmpty(product.MCODE))
                    product.MCODE = NextMcode(conn, tran);
                if (string.IsNullOrEmpty(product.MENUCODE))
                    product.MENUCODE = product.MCODE;
                // A main group (right under the root MI) is its own MGROUP, as ChangeProductGroup sets it.
                if (product.PARENT == "MI")
                    product.MGROUP = product.MCODE;
                var row = ItemRow(product, true);
                conn.Execute(row.sql, row.values, tran);
                SaveLists(conn, tran);
            });
        }

        /// <summary>Saves the changes of an existing product and replaces the lists given with it.</summary>
        public FunctionResponse UpdateAll()
        {
            return InTransaction((conn, tran) =>
            {
                var row = ItemRow(product, false);
                conn.Execute(row.sql, row.values, tran);
                SaveLists(conn, tran);
            });
        }

        /// <summary>
        /// The statement and values that write a product's MENUITEM row: a new product's insert
        /// records the day it is created in CRDATE, by which the New Item Log lists it; an update
        /// leaves CRDATE as it is.
        /// </summary>
        private static (string sql, DynamicParameters values) ItemRow(Product product, bool isNew)
        {
            var values = ItemParams(product);
            if (!isNew)
                return ("UPDATE MENUITEM SET " + string.Join(", ", ItemColumns.Skip(1).Select(c => c + " = @" + c)) + " WHERE MCODE = @MCODE", values);
            values.Add("CRDATE", DateTime.Today);
            return ("INSERT INTO MENUITEM (" + string.Join(", ", ItemColumns) + ", CRDATE) VALUES (@" + string.Join(", @", ItemColumns) + ", @CRDATE)", values);
        }

        /// <summary>
        /// The product's values of the MENUITEM columns, by their own names: Dapper matches names
        /// without regard to case, so the product itself would also hand its tree node Parent to @PARENT.
        /// </summary>
        private static DynamicParameters ItemParams(Product product)
        {
            var p = new DynamicParameters();
            foreach (string column in ItemColumns)
                p.Add(column, typeof(Product).GetProperty(column).GetValue(product));
            return p;
        }

        /// <summary>Deletes a product that no voucher uses, or a group with nothing under it, with what is saved beside it.</summary>
        public FunctionResponse DeleteProduct()
        {
            if (HasTransaction())
                return new FunctionResponse { status = "error", result = "The product is used in transactions and cannot be deleted." };
            if (Read(conn => conn.ExecuteScalar<int>("SELECT COUNT(*) FROM MENUITEM WHERE PARENT = @MCODE", product)) > 0)
                return new FunctionResponse { status = "error", result = "The group has products under it and cannot be deleted." };
            return InTransaction((conn, tran) =>
            {
                foreach (string table in new[] { "MULTIALTUNIT", "BARCODE", "BARCODE_DETAIL", "MENUITEM_YIELD", ItemRateTable, ItemBrandModelTable, RetailPriceTable, StockLevelTable, "MENUITEM" })
                    conn.Execute("DELETE FROM " + table + " WHERE MCODE = @MCODE", product, tran);
            });
        }

        /// <summary>The next item code: "M" and the ITEM sequence, moved past codes already taken.</summary>
        private static string NextMcode(SqlConnection conn, IDbTransaction tran)
        {
            conn.Execute("IF NOT EXISTS (SELECT * FROM TBLMASTERSEQUENCES WHERE VNAME = 'ITEM') INSERT INTO TBLMASTERSEQUENCES (VNAME, CurNo) VALUES ('ITEM', 1)", transaction: tran);
            string mcode;
            do
                mcode = "M" + conn.ExecuteScalar<int>("UPDATE TBLMASTERSEQUENCES SET CurNo = CurNo + 1 OUTPUT DELETED.CurNo WHERE VNAME = 'ITEM'", transaction: tran);
            while (conn.ExecuteScalar<int>("SELECT COUNT(*) FROM MENUITEM WHERE MCODE = @mcode", new { mcode }, tran) > 0);
            return mcode;
        }

        private void SaveLists(SqlConnection conn, IDbTransaction tran)
        {
            string mcode = product.MCODE;
            if (alternateUnits != null)
                Replace(conn, tran, "MULTIALTUNIT", mcode, alternateUnits.Select(u => new
                {
                    MCODE = mcode, u.ALTUNIT, u.CONFACTOR, u.RATE, u.RATE_B, u.PRATE, u.BRCODE, u.ISDEFAULT, u.ISDEFAULTPRATE, u.ISDISCONTINUE,
                    u.SRATE_DISCOUNT, u.WSRATE_DISCOUNT
                }));
            if (barcodes != null)
                SaveBarcodes(conn, tran, mcode);
            if (itemRates != null)
                Replace(conn, tran, ItemRateTable, mcode, itemRates.Where(r => r.RATEID > 0).Select(r => new { MCODE = mcode, r.RATEID, r.RATETYPE, r.UNIT, r.RATE }));
            if (brandModels != null)
                Replace(conn, tran, ItemBrandModelTable, mcode, brandModels.Select(b => new { MCODE = mcode, b.BrandId, b.ModelId }));
            if (yieldDetails != null)
                Replace(conn, tran, "MENUITEM_YIELD", mcode, yieldDetails.Select(y => new { MCODE = mcode, y.SubItem, y.Yield, ISACTIVE = 1 }));
            if (retailPrices != null)
                Replace(conn, tran, RetailPriceTable, mcode, retailPrices.Select(r => new { MCODE = mcode, r.RATE, r.EXPDATE }));
            Replace(conn, tran, StockLevelTable, mcode, (stockLevels ?? product.MultiStockLevels).Select(s => new { MCODE = mcode, s.WAREHOUSE, s.MINLEVEL, s.ROLEVEL, s.MAXLEVEL }));
            if (divisions != null || product.MultiDivisions.Count > 0)
                conn.Execute("UPDATE MENUITEM SET DIVISIONS = @DIVISIONS WHERE MCODE = @mcode",
                    new { DIVISIONS = string.Join(",", (divisions ?? product.MultiDivisions).Select(d => d.INITIAL)), mcode }, tran);
            foreach (string unit in (units ?? Enumerable.Empty<string>()).Concat(new[] { product.BASEUNIT }).Concat((alternateUnits ?? Enumerable.Empty<AlternateUnit>()).Select(u => u.ALTUNIT)))
                AddUnit(conn, tran, unit);
        }

        /// <summary>Replaces an item's rows in a table with the rows given (property names are the columns).</summary>
        private static void Replace(SqlConnection conn, IDbTransaction tran, string table, string mcode, IEnumerable<object> rows)
        {
            conn.Execute("DELETE FROM " + table + " WHERE MCODE = @mcode", new { mcode }, tran);
            foreach (object row in rows)
            {
                var columns = row.GetType().GetProperties().Select(p => p.Name).ToList();
                conn.Execute("INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (@" + string.Join(", @", columns) + ")", row, tran);
            }
        }

        /// <summary>
        /// Replaces the item's barcodes, each with the voucher and id it was loaded with; each
        /// barcode's details go to the BARCODE_DETAIL columns they name (a detail value may come
        /// quoted as an SQL text, 'like this').
        /// </summary>
        private void SaveBarcodes(SqlConnection conn, IDbTransaction tran, string mcode)
        {
            conn.Execute("DELETE FROM BARCODE_DETAIL WHERE MCODE = @mcode AND BARCODE NOT IN @codes", new { mcode, codes = barcodes.Select(b => b.BCODE).DefaultIfEmpty("").ToList() }, tran);
            Replace(conn, tran, "BARCODE", mcode, barcodes.Select(b => new { b.BCODE, MCODE = mcode, b.UNIT, b.SRATE, b.SUPCODE, b.DIV, b.BATCHNO, b.INVNO, b.EXPIRY, b.REMARKS,
                b.ISSUENO, b.EDATE, b.FYEAR, b.BCODEID }));
            foreach (Barcode b in barcodes.Where(x => x.BCodeDetails != null && x.BCodeDetails.Count > 0))
            {
                var details = b.BCodeDetails.Where(d => Regex.IsMatch(d.COLUMN_NAME ?? "", "^[A-Za-z_][A-Za-z0-9_]*$")).ToList();
                var values = new DynamicParameters(new { MCODE = mcode, BARCODE = b.BCODE });
                for (int i = 0; i < details.Count; i++)
                    values.Add("v" + i, Unquote(details[i].VALUE));
                string sets = string.Join(", ", details.Select((d, i) => d.COLUMN_NAME + " = @v" + i));
                conn.Execute("UPDATE BARCODE_DETAIL SET " + (sets.Length > 0 ? sets : "MCODE = @MCODE") + " WHERE MCODE = @MCODE AND BARCODE = @BARCODE;" +
                    " IF @@ROWCOUNT = 0 INSERT INTO BARCODE_DETAIL (MCODE, BARCODE" + string.Concat(details.Select(d => ", " + d.COLUMN_NAME)) +
                    ") VALUES (@MCODE, @BARCODE" + string.Concat(details.Select((d, i) => ", @v" + i)) + ")", values, tran);
            }
        }

        /// <summary>A detail value without the SQL quotes it may come in: 'O''Neil' gives O'Neil.</summary>
        private static string Unquote(string value)
        {
            if (value != null && value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
                return value.Substring(1, value.Length - 2).Replace("''", "'");
            return value;
        }

        /// <summary>Saves new groups together.</summary>
        public void SaveGroupBulk(List<TMenuitem> groups)
        {
            using (var conn = Open())
            using (var tran = conn.BeginTransaction())
            {
                var columns = new[] { "MCODE", "MENUCODE", "DESCA", "MGROUP", "PARENT", "PATH", "TYPE", "LEVELS", "PTYPE" };
                conn.Execute("INSERT INTO MENUITEM (" + string.Join(", ", columns) + ") VALUES (@" + string.Join(", @", columns) + ")", groups, tran);
                tran.Commit();
            }
        }

        /// <summary>Adds a product category (the name of the dynamic object given) to MCAT when it is new.</summary>
        public void SaveMCat(dynamic category)
        {
            string name = category.name;
            if (string.IsNullOrWhiteSpace(name)) return;
            using (var conn = Open())
                conn.Execute("IF NOT EXISTS (SELECT * FROM MCAT WHERE MENUCAT = @name) INSERT INTO MCAT (MENUCAT) VALUES (@name)", new { name });
        }

        /// <summary>Registers a unit name so that the unit lists offer it.</summary>
        public void SaveNewUnit(string unit)
        {
            using (var conn = Open())
                AddUnit(conn, null, unit);
        }

        private static void AddUnit(SqlConnection conn, IDbTransaction tran, string unit)
        {
            if (string.IsNullOrWhiteSpace(unit)) return;
            conn.Execute("IF NOT EXISTS (SELECT * FROM UNITS WHERE UNITNAME = @unit) INSERT INTO UNITS (UNITNAME) VALUES (@unit)", new { unit = unit.Trim() }, tran);
        }

        /// <summary>True when a unit of that name is registered already.</summary>
        public bool checkDuplicateUnit(string unit)
        {
            return Read(conn => conn.ExecuteScalar<int>("SELECT COUNT(*) FROM UNITS WHERE UNITNAME = @unit", new { unit = (unit ?? "").Trim() })) > 0;
        }

        /// <summary>Moves a product or group under another group, one level below it.</summary>
        public FunctionResponse ChangeProductGroup(string mcode, string newParent)
        {
            return Try.Run(() => Read(conn => conn.Execute(@"UPDATE M SET PARENT = P.MCODE, LEVELS = P.LEVELS + 1, MGROUP = CASE WHEN P.PARENT = 'MI' THEN P.MCODE ELSE P.MGROUP END
FROM MENUITEM M CROSS JOIN (SELECT MCODE, LEVELS, PARENT, MGROUP FROM MENUITEM WHERE MCODE = @newParent) P WHERE M.MCODE = @mcode", new { mcode, newParent })));
        }

        /// <summary>Saves a brand, or renames it when it has an id; gives it back with its id.</summary>
        public Brand SaveBrand(Brand brand)
        {
            return Read(conn =>
            {
                EnsureTables(conn, null);
                brand.BrandId = brand.BrandId > 0
                    ? conn.ExecuteScalar<int>("UPDATE " + BrandTable + " SET BrandName = @BrandName WHERE BrandId = @BrandId; SELECT @BrandId", brand)
                    : conn.ExecuteScalar<int>("INSERT INTO " + BrandTable + " (BrandName) OUTPUT INSERTED.BrandId VALUES (@BrandName)", brand);
                return brand;
            });
        }

        /// <summary>Saves a model of a brand, or renames it when it has an id; gives it back with its id.</summary>
        public Model SaveModel(Model model)
        {
            return Read(conn =>
            {
                EnsureTables(conn, null);
                model.ModelId = model.ModelId > 0
                    ? conn.ExecuteScalar<int>("UPDATE " + ModelTable + " SET ModelName = @ModelName, BrandId = @BrandId WHERE ModelId = @ModelId; SELECT @ModelId", model)
                    : conn.ExecuteScalar<int>("INSERT INTO " + ModelTable + " (ModelName, BrandId) OUTPUT INSERTED.ModelId VALUES (@ModelName, @BrandId)", model);
                return model;
            });
        }

        /// <summary>
        /// Creates the tables of the lists saved with a product that the database may lack: rate
        /// group rates, brands, models, items' brands and models, retail prices, stock levels and
        /// units. The login (GlobalClass.UpdateDatabase) runs it, so the lists read them from the start.
        /// </summary>
        internal static void EnsureTables(SqlConnection conn, IDbTransaction tran)
        {
            conn.Execute(@"
IF OBJECT_ID('" + ItemRateTable + @"') IS NULL CREATE TABLE " + ItemRateTable + @" (MCODE NVARCHAR(50) NOT NULL, RATEID INT NOT NULL, RATETYPE NVARCHAR(50), UNIT NVARCHAR(50), RATE DECIMAL(18, 6));
IF OBJECT_ID('" + BrandTable + @"') IS NULL CREATE TABLE " + BrandTable + @" (BrandId INT IDENTITY PRIMARY KEY, BrandName NVARCHAR(100) NOT NULL);
IF OBJECT_ID('" + ModelTable + @"') IS NULL CREATE TABLE " + ModelTable + @" (ModelId INT IDENTITY PRIMARY KEY, ModelName NVARCHAR(100) NOT NULL, BrandId INT);
IF OBJECT_ID('" + ItemBrandModelTable + @"') IS NULL CREATE TABLE " + ItemBrandModelTable + @" (MCODE NVARCHAR(50) NOT NULL, BrandId INT, ModelId INT);
IF OBJECT_ID('" + RetailPriceTable + @"') IS NULL CREATE TABLE " + RetailPriceTable + @" (MCODE NVARCHAR(50) NOT NULL, RATE DECIMAL(18, 6), EXPDATE DATETIME);
IF OBJECT_ID('" + StockLevelTable + @"') IS NULL CREATE TABLE " + StockLevelTable + @" (MCODE NVARCHAR(50) NOT NULL, WAREHOUSE NVARCHAR(100), MINLEVEL DECIMAL(18, 6), ROLEVEL DECIMAL(18, 6), MAXLEVEL DECIMAL(18, 6));
IF OBJECT_ID('UNITS') IS NULL CREATE TABLE UNITS (UNITNAME NVARCHAR(50) PRIMARY KEY);", transaction: tran);
        }

        #endregion

        #region Checks

        /// <summary>True while no other item has the product's name; a new product is checked against every item.</summary>
        public bool CheckDuplicateItemName(string action)
        {
            return Read(conn => conn.ExecuteScalar<int>("SELECT COUNT(*) FROM MENUITEM WHERE TYPE = 'A' AND DESCA = @DESCA AND (@isNew = 1 OR MCODE <> @MCODE)",
                new { product.DESCA, product.MCODE, isNew = action == "New" ? 1 : 0 })) == 0;
        }

        /// <summary>True while no other product or group under the same group has the name.</summary>
        public bool CheckDuplicateName()
        {
            return Read(conn => conn.ExecuteScalar<int>("SELECT COUNT(*) FROM MENUITEM WHERE PARENT = @PARENT AND DESCA = @DESCA AND MCODE <> ISNULL(@MCODE, '')", new { product.PARENT, product.DESCA, product.MCODE })) == 0;
        }

        /// <summary>True while no other group has the group's code (FCODE); items are not checked.</summary>
        public bool CheckDuplicateMGroupCode()
        {
            return product.TYPE != "G" || Read(conn => conn.ExecuteScalar<int>("SELECT COUNT(*) FROM MENUITEM WHERE TYPE = 'G' AND FCODE = @FCODE AND MCODE <> ISNULL(@MCODE, '')", product)) == 0;
        }

        /// <summary>True while no other item has the product's menu code.</summary>
        public bool CheckDuplicateMenuCode()
        {
            return Read(conn => conn.ExecuteScalar<int>("SELECT COUNT(*) FROM MENUITEM WHERE MENUCODE = @MENUCODE AND MCODE <> ISNULL(@MCODE, '')", product)) == 0;
        }

        /// <summary>True when a voucher line uses the product.</summary>
        public bool HasTransaction()
        {
            return Read(conn => conn.ExecuteScalar<int>("SELECT COUNT(*) FROM RMD_TRNPROD WHERE MCODE = @MCODE", product)) > 0;
        }

        /// <summary>True when a voucher line uses the item in that unit.</summary>
        public bool AltUnitHasTransaction(string mcode, string altUnit)
        {
            return Read(conn => conn.ExecuteScalar<int>("SELECT COUNT(*) FROM RMD_TRNPROD WHERE MCODE = @mcode AND ALTUNIT = @altUnit", new { mcode, altUnit })) > 0;
        }

        /// <summary>True while no voucher line uses the barcode of the item, so it may still be changed.</summary>
        public bool CheckBarcodeTransaction(string mcode, string bcode)
        {
            return Read(conn => conn.ExecuteScalar<int>("SELECT COUNT(*) FROM RMD_TRNPROD WHERE MCODE = @mcode AND BC = @bcode", new { mcode, bcode })) == 0;
        }

        #endregion

        #region Reads

        /// <summary>The MENUITEM row of an item; null when there is none.</summary>
        internal Product GetMenuItem(string mcode)
        {
            return Read(conn => conn.QueryFirstOrDefault<Product>("SELECT * FROM MENUITEM WHERE MCODE = @mcode", new { mcode }));
        }

        /// <summary>A product with its stock levels and divisions, which becomes the product checked and saved here. Result: the Product.</summary>
        public Task<FunctionResponse> GetProductByMCode(string mcode)
        {
            return Task.Run(() => Try.Run(() =>
            {
                var found = new Product(mcode);
                if (string.IsNullOrEmpty(found.MCODE)) throw new InvalidOperationException("Product " + mcode + " was not found.");
                Read(conn =>
                {
                    EnsureTables(conn, null);
                    found.MultiStockLevels = conn.Query<MultiStockLevel>("SELECT * FROM " + StockLevelTable + " WHERE MCODE = @mcode", new { mcode }).ToObservableCollection();
                    return found;
                });
                found.MultiDivisions = StaticCollection.DivisionList.Where(d => ("," + found.DIVISIONS + ",").Contains("," + d.INITIAL + ",")).ToObservableCollection();
                product = found;
                return found;
            }));
        }

        /// <summary>The item's units: the base unit (factor 1, the item's rates) and its alternate units, the default first.</summary>
        public List<AlternateUnit> GetItemAltUnits(string mcode)
        {
            return Read(conn => conn.Query<AlternateUnit>(@"SELECT MCODE, BASEUNIT ALTUNIT, 1 CONFACTOR, RATE_A RATE, RATE_B, PRATE_A PRATE,
    CAST(CASE WHEN EXISTS (SELECT * FROM MULTIALTUNIT WHERE MCODE = @mcode AND ISDEFAULT = 1) THEN 0 ELSE 1 END AS TINYINT) ISDEFAULT
FROM MENUITEM WHERE MCODE = @mcode AND ISNULL(BASEUNIT, '') <> ''
UNION ALL
SELECT U.MCODE, U.ALTUNIT, U.CONFACTOR, U.RATE, U.RATE_B, U.PRATE, ISNULL(U.ISDEFAULT, 0) FROM MULTIALTUNIT U JOIN MENUITEM M ON M.MCODE = U.MCODE
WHERE U.MCODE = @mcode AND U.ALTUNIT <> ISNULL(M.BASEUNIT, '') AND ISNULL(U.ISDISCONTINUE, 0) = 0
ORDER BY ISDEFAULT DESC, CONFACTOR", new { mcode }).ToList());
        }

        /// <summary>The item's barcodes. Result: a list of Barcode.</summary>
        public Task<FunctionResponse> GetProductBarcodeByMCode(string mcode)
        {
            return Task.Run(() => Try.Run(() => Read(conn => conn.Query<Barcode>("SELECT * FROM BARCODE WHERE MCODE = @mcode", new { mcode }).ToList())));
        }

        /// <summary>The details of a barcode: one for each column of BARCODE_DETAIL, with the value stored for the barcode.</summary>
        public List<BarcodeDetail> GetBarcodeDetails(string mcode, string bcode)
        {
            var row = Read(conn => conn.QueryFirstOrDefault("SELECT * FROM BARCODE_DETAIL WHERE MCODE = @mcode AND BARCODE = @bcode", new { mcode, bcode }) as IDictionary<string, object>);
            return StaticCollection.BCodeDetails.Select(d => new BarcodeDetail
            {
                COLUMN_NAME = d.COLUMN_NAME,
                DATA_TYPE = d.DATA_TYPE,
                COL_LENGTH = d.COL_LENGTH,
                VALUE = row != null && row.TryGetValue(d.COLUMN_NAME, out object value) ? Convert.ToString(value) : null
            }).ToList();
        }

        /// <summary>The item's brands and models. Result: a list of BrandModel.</summary>
        public Task<FunctionResponse> GetMultiBrandModeByMCode(string mcode)
        {
            return Task.Run(() => Try.Run(() => Read(conn =>
            {
                EnsureTables(conn, null);
                return conn.Query<BrandModel>("SELECT I.MCODE, B.BrandId, B.BrandName, M.ModelId, M.ModelName FROM " + ItemBrandModelTable + " I LEFT JOIN " + BrandTable +
                    " B ON B.BrandId = I.BrandId LEFT JOIN " + ModelTable + " M ON M.ModelId = I.ModelId WHERE I.MCODE = @mcode", new { mcode }).ToList();
            })));
        }

        /// <summary>The item's sub-items and yields. Result: a list of YieldDetail.</summary>
        public Task<FunctionResponse> GetProductYieldByMCode(string mcode)
        {
            return Task.Run(() => Try.Run(() => Read(conn => conn.Query<YieldDetail>("SELECT MCODE, SubItem, Yield FROM MENUITEM_YIELD WHERE MCODE = @mcode AND ISACTIVE = 1", new { mcode }).ToList())));
        }

        /// <summary>The further retail prices of an item.</summary>
        public Task<List<MultipleRetailPrice>> getMultipleRetailPriceByMCode(string mcode)
        {
            return Task.Run(() => Read(conn =>
            {
                EnsureTables(conn, null);
                return conn.Query<MultipleRetailPrice>("SELECT * FROM " + RetailPriceTable + " WHERE MCODE = @mcode ORDER BY EXPDATE", new { mcode }).ToList();
            }));
        }

        /// <summary>
        /// The rate of an item in the current division's rate group, or the rate given when the
        /// group sets none for it.
        /// </summary>
        public decimal GetRateGroupRate(string mcode, decimal rate)
        {
            return Read(conn =>
            {
                EnsureTables(conn, null);
                return conn.ExecuteScalar<decimal?>("SELECT TOP 1 RATE FROM " + ItemRateTable + " WHERE MCODE = @mcode AND RATEID = @rateGroup",
                    new { mcode, rateGroup = GlobalClass.CurDivision?.RATEGROUPID }) ?? rate;
            });
        }

        /// <summary>Gives a new product the next free menu code of its kind (items and groups are counted apart).</summary>
        public void GetMenuCode()
        {
            product.MENUCODE = Read(conn => conn.ExecuteScalar<int>("SELECT ISNULL(MAX(TRY_CONVERT(INT, MENUCODE)), 0) + 1 FROM MENUITEM WHERE TYPE = @TYPE", product)).ToString();
        }

        /// <summary>The next group code: one past the highest FCODE of the groups.</summary>
        public decimal GetMaxGroupCode()
        {
            return Read(conn => conn.ExecuteScalar<decimal>("SELECT ISNULL(MAX(FCODE), 0) + 1 FROM MENUITEM WHERE TYPE = 'G'"));
        }

        /// <summary>The items with their menu codes.</summary>
        public List<TMenuitem> GetMenuCodeList()
        {
            return Read(conn => conn.Query<TMenuitem>("SELECT * FROM MENUITEM WHERE TYPE = 'A'").ToList());
        }

        /// <summary>The groups among the codes given.</summary>
        public List<TMenuitem> GetProductGroups(List<string> codes)
        {
            return Read(conn => conn.Query<TMenuitem>("SELECT * FROM MENUITEM WHERE TYPE = 'G' AND MCODE IN @codes", new { codes }).ToList());
        }

        /// <summary>The items among the codes given.</summary>
        public List<TMenuitem> GetProductsFromDatabase(List<string> codes)
        {
            return Read(conn => conn.Query<TMenuitem>("SELECT * FROM MENUITEM WHERE TYPE = 'A' AND MCODE IN @codes", new { codes }).ToList());
        }

        /// <summary>The items listed as brands in the advertisement mode: every item, by code and name.</summary>
        public List<SplashNodeBrand> GetSplashNodeBrands()
        {
            return Read(conn => conn.Query<SplashNodeBrand>("SELECT MCODE, MENUCODE BrandCode, DESCA BrandName FROM MENUITEM WHERE TYPE = 'A' ORDER BY DESCA").ToList());
        }

        #endregion
    }
}
