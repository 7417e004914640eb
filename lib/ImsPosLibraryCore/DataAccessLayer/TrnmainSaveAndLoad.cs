using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>
    /// Saves, loads, posts and deletes a voucher (TrnMain) and answers the stock, balance and
    /// batch questions the voucher screens ask. The head and the lines go to the tables of the
    /// voucher type (TransactionTableResolver), the account lines to RMD_TRNTRAN; the Do... flags
    /// choose what a save writes besides the head, and a save runs in one transaction.
    /// </summary>
    public class TrnmainSaveAndLoad
    {
        private const string TranTable = "RMD_TRNTRAN";
        private const string PendingTranTable = "TMPRMD_TRNTRAN";
        private const string SubLedgerTranTable = "RMD_SUBLEDGERTRAN";
        private const string StockAdjustmentTable = "STOCKADJUSTMENTPROD";

        /// <summary>The RMD_TRNMAIN columns a voucher head is saved to and loaded from.</summary>
        private const string MainColumns = "VCHRNO, CHALANNO, DIVISION, PhiscalID, TRNDATE, BSDATE, TRNTIME, TRN_DATE, EDATE, TRNUSER, EDITUSER, TERMINAL, " +
            "TRNAC, PARAC, RETTO, TRNMODE, BILLTO, BILLTOADD, REFBILL, REFORDBILL, REMARKS, ORDERS, CHEQUENO, CHEQUEDATE, COSTCENTER, MWAREHOUSE, " +
            "CONFIRMEDBY, POST, POSTUSER, TOTAMNT, DCAMNT, TAXABLE, NONTAXABLE, VATAMNT, ROUNDOFF, NETAMNT, TOTALFLATDISCOUNT, TENDER, CHANGE, VATBILL, INDDIS, guid, " +
            "EXRATE, FCURRENCY, EXPORT, VMODE, BILLTOPAN, BILLTOTEL, STATUS";

        /// <summary>The line columns a voucher line is loaded from (VoucherType, stored as its prefix, is left out).</summary>
        private const string ProdColumns = "P.VCHRNO, P.DIVISION, P.PhiscalID, P.SNO, P.MCODE, P.ITEMDESC, P.DESCRIPTION, P.UNIT, P.ALTUNIT, P.BATCH, P.BC, P.WAREHOUSE, " +
            "P.IDIS, P.REMARKS, P.INVOICENO, P.Quantity, P.REALQTY, P.ALTQTY, P.REALQTY_IN, P.ALTQTY_IN, P.RATE, P.ALTRATE, P.REALRATE, P.PRATE, P.CRATE, " +
            "P.SPRICE, P.AMOUNT, P.DISCOUNT, P.INDDISCOUNT, P.FLATDISCOUNT, P.TAXABLE, P.NONTAXABLE, P.NETAMOUNT, P.EXPDATE, P.MFGDATE, P.REFOPBILL, P.ADDTIONALROW";

        /// <summary>The account line columns loaded (VoucherType left out as above).</summary>
        private const string TranColumns = "VCHRNO, CHALANNO, DIVISION, PhiscalID, A_ACID, B_ACID, DRAMNT, CRAMNT, NARATION, TOACID, NARATION1, CHEQUENO, CHEQUEDATE, COSTCENTER";

        public TrnmainSaveAndLoad()
        {
        }

        public TrnmainSaveAndLoad(TrnMainBaseModel trnMain)
        {
            TrnMain = trnMain;
        }

        public string ConnString { get; set; } = GlobalClass.DataConnectionString;
        public TrnMainBaseModel TrnMain { get; set; }
        public IList<TBarcode> BcodeList { get; set; }
        public bool DoSaveProd { get; set; }
        public bool DoSaveTran { get; set; }
        public bool DoSavePurchaseInfoinMenuitem { get; set; }
        public bool DoSaveRateChangeInMenuitem { get; set; }
        public bool DoSaveDivisionWiseRate { get; set; }
        public bool DoSaveNonInventoryCost { get; set; }
        public bool DoSaveReceipe { get; set; }
        public bool DoSaveStockAdjustmentProd { get; set; }

        /// <summary>With more than one currency, account lines also keep their amount in the voucher's currency.</summary>
        public bool HasMultiCurrencyEnabled { get; set; }

        private string Prefix
        {
            get { return GlobalClass.GetVoucherDefaultPrefix(TrnMain.VoucherType); }
        }

        private string MainTable
        {
            get { return TransactionTableResolver.GetPrimaryMain(TrnMain.VoucherType); }
        }

        private string ProdTable
        {
            get { return TransactionTableResolver.GetPrimaryProd(TrnMain.VoucherType); }
        }

        private object Key
        {
            get { return new { TrnMain.VCHRNO, TrnMain.DIVISION, TrnMain.PhiscalID }; }
        }

        private SqlConnection Open()
        {
            var conn = new SqlConnection(ConnString);
            conn.Open();
            return conn;
        }

        #region Save, post and delete

        /// <summary>
        /// Saves the voucher in one transaction: a new voucher whose number is taken gets the next
        /// one, an edited voucher's rows are replaced, and beside the head go what the Do... flags
        /// ask for. Status "ok" with the voucher number as result, else "error" and the message.
        /// With mode "accountbase" only account lines are kept of an account-based voucher.
        /// </summary>
        public FunctionResponse SaveData(string mode = "")
        {
            return Try.Run(() =>
            {
                using (var conn = Open())
                {
                    if (TrnMain.Mode != "EDIT" && (string.IsNullOrEmpty(TrnMain.VCHRNO)
                        || conn.ExecuteScalar<int>("SELECT COUNT(*) FROM " + MainTable + " WHERE VCHRNO = @VCHRNO AND DIVISION = @DIVISION AND PhiscalID = @PhiscalID", Key) > 0))
                        GlobalClass.GetNextNumber(TrnMain, null);
                    using (var tran = conn.BeginTransaction())
                    {
                        DeleteRows(conn, tran);
                        Insert(conn, tran, MainTable, MainRow());
                        if (DoSaveProd && mode != "accountbase")
                            SaveProd(conn, tran);
                        if (DoSaveTran)
                            SaveTran(conn, tran);
                        SaveExtras(conn, tran);
                        tran.Commit();
                    }
                }
                return TrnMain.VCHRNO;
            });
        }

        /// <summary>
        /// Posts the voucher loaded on an order's screen (Post is offered on a loaded voucher only)
        /// as the Voucher Posting screen does, under its own number and by the user logged in.
        /// </summary>
        public FunctionResponse PostData()
        {
            return Try.Run(() =>
            {
                TrnMain.POSTUSER = GlobalClass.CurUser?.username;
                PostVoucher(TrnMain);
                return TrnMain.VCHRNO;
            });
        }

        /// <summary>
        /// Posts a voucher: its account lines waiting in TMPRMD_TRNTRAN move to RMD_TRNTRAN and
        /// the head is marked posted by POSTUSER. A voucher listed without its fiscal year (the
        /// Voucher Posting list) is one of the current fiscal year.
        /// </summary>
        public void PostVoucher(TrnMainBaseModel trnMain)
        {
            if (string.IsNullOrEmpty(trnMain.PhiscalID))
                trnMain.PhiscalID = GlobalClass.CurFiscalYear?.PhiscalID;
            var key = new { trnMain.VCHRNO, trnMain.DIVISION, trnMain.PhiscalID, trnMain.POSTUSER };
            string where = " WHERE VCHRNO = @VCHRNO AND DIVISION = @DIVISION AND PhiscalID = @PhiscalID";
            using (var conn = Open())
            using (var tran = conn.BeginTransaction())
            {
                conn.Execute("INSERT INTO " + TranTable + " (VoucherType, " + TranColumns + ") SELECT VoucherType, " + TranColumns + " FROM " + PendingTranTable + where, key, tran);
                conn.Execute("DELETE FROM " + PendingTranTable + where, key, tran);
                conn.Execute("UPDATE " + TransactionTableResolver.GetPrimaryMain(trnMain.VoucherType) + " SET POST = 1, POSTUSER = @POSTUSER" + where, key, tran);
                tran.Commit();
            }
            trnMain.POST = 1;
        }

        /// <summary>
        /// Deletes the voucher with its lines, account lines and the rows saved beside it. With
        /// mode "accountbase" the voucher has no product lines to delete.
        /// </summary>
        public FunctionResponse DeleteData(string mode = "")
        {
            return Try.Run(() =>
            {
                using (var conn = Open())
                using (var tran = conn.BeginTransaction())
                {
                    DeleteRows(conn, tran);
                    tran.Commit();
                }
                return TrnMain.VCHRNO;
            });
        }

        /// <summary>Deletes the transit-clear voucher saved for a branch transfer (the one whose REFBILL is the transfer).</summary>
        public void DeleteTransitClearVoucher()
        {
            var clear = new TrnMainBaseModel(VoucherTypeEnum.TransitReceiveClear) { DIVISION = TrnMain.DIVISION, PhiscalID = TrnMain.PhiscalID };
            using (var conn = Open())
                clear.VCHRNO = conn.ExecuteScalar<string>("SELECT VCHRNO FROM " + TransactionTableResolver.GetPrimaryMain(clear.VoucherType) +
                    " WHERE REFBILL = @REFBILL AND DIVISION = @DIVISION AND PhiscalID = @PhiscalID", new { REFBILL = TrnMain.VCHRNO, TrnMain.DIVISION, TrnMain.PhiscalID });
            if (!string.IsNullOrEmpty(clear.VCHRNO))
                new TrnmainSaveAndLoad(clear) { ConnString = ConnString }.DeleteData();
        }

        private void DeleteRows(SqlConnection conn, IDbTransaction tran)
        {
            EnsureTables(conn, tran);
            string where = " WHERE VCHRNO = @VCHRNO AND DIVISION = @DIVISION AND PhiscalID = @PhiscalID";
            foreach (string table in new[] { ProdTable, TranTable, PendingTranTable, SubLedgerTranTable, StockAdjustmentTable, "RMD_BILLTENDER", MainTable })
                conn.Execute("DELETE FROM " + table + where, Key, tran);
            conn.Execute("DELETE FROM BARCODE WHERE ISSUENO = @VCHRNO AND DIV = @DIVISION", Key, tran);
            if (TrnMain.ImportDetails != null)
                conn.Execute("DELETE FROM PURMAIN_IMPORTDETAIL WHERE VCHRNO = @VCHRNO", Key, tran);
            if (TrnMain.AdditionalCostJson != null)
                conn.Execute("DELETE FROM ADDITIONALCOST_JSON WHERE VCHRNO = @VCHRNO", Key, tran);
            if (TrnMain.ShippingAndLogistic != null)
                conn.Execute("DELETE FROM NSAL WHERE VCHRNO = @VCHRNO", Key, tran);
        }

        /// <summary>
        /// Creates the two tables this class keeps its own rows in where the database lacks them:
        /// the sub-ledger lines of account lines and the stock variance rows of a stock adjustment.
        /// </summary>
        private static void EnsureTables(SqlConnection conn, IDbTransaction tran)
        {
            conn.Execute(@"IF OBJECT_ID('" + SubLedgerTranTable + @"') IS NULL
    CREATE TABLE " + SubLedgerTranTable + @" (VCHRNO NVARCHAR(50) NOT NULL, CHALANNO NVARCHAR(50), DIVISION NVARCHAR(10) NOT NULL, PhiscalID NVARCHAR(20) NOT NULL,
        VoucherType NVARCHAR(10), A_ACID NVARCHAR(50) NOT NULL, B_ACID NVARCHAR(50), DRAMNT DECIMAL(18, 6), CRAMNT DECIMAL(18, 6), NARATION NVARCHAR(500));
IF OBJECT_ID('" + StockAdjustmentTable + @"') IS NULL
    CREATE TABLE " + StockAdjustmentTable + @" (VCHRNO NVARCHAR(50) NOT NULL, DIVISION NVARCHAR(10) NOT NULL, PhiscalID NVARCHAR(20) NOT NULL, SNO INT,
        MCODE NVARCHAR(50), DESCA NVARCHAR(200), BASEUNIT NVARCHAR(50), BC NVARCHAR(100), PRATE DECIMAL(18, 6), VARIANCE DECIMAL(18, 6));", transaction: tran);
        }

        /// <summary>Inserts a row whose property names are the columns.</summary>
        private static void Insert(SqlConnection conn, IDbTransaction tran, string table, object row)
        {
            var columns = row.GetType().GetProperties().Select(p => p.Name).ToList();
            conn.Execute("INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (@" + string.Join(", @", columns) + ")", row, tran);
        }

        private object MainRow()
        {
            var m = TrnMain;
            return new
            {
                m.VCHRNO, m.CHALANNO, m.DIVISION, m.PhiscalID, VoucherType = Prefix, m.TRNDATE, m.BSDATE, m.TRNTIME, m.TRN_DATE, m.EDATE, m.TRNUSER,
                EDITUSER = m.EditUser, m.TERMINAL, m.TRNAC, m.PARAC, m.RETTO, m.TRNMODE, m.BILLTO, m.BILLTOADD, m.REFBILL, m.REFORDBILL, m.REMARKS,
                m.ORDERS, m.CHEQUENO, m.CHEQUEDATE, m.COSTCENTER, m.MWAREHOUSE, m.CONFIRMEDBY, m.POST, m.POSTUSER, m.TOTAMNT, m.DCAMNT, m.TAXABLE,
                m.NONTAXABLE, m.VATAMNT, STAXVALUE = m.STAX, m.ROUNDOFF, m.NETAMNT, m.TOTALFLATDISCOUNT, m.TENDER, m.CHANGE, m.VATBILL, m.INDDIS, m.guid,
                m.EXRATE, FCURRENCY = m.FCurrency, m.EXPORT, m.VMODE, m.BILLTOPAN, m.BILLTOTEL, m.STATUS
            };
        }

        /// <summary>
        /// Writes the lines, the added lines after them, the recipe rows of items made of others
        /// and the updates of the item master the flags ask for.
        /// </summary>
        private void SaveProd(SqlConnection conn, IDbTransaction tran)
        {
            var lines = TrnMain.ProdList.Concat(TrnMain.AdditionProdList ?? Enumerable.Empty<TrnProd>()).ToList();
            int sno = 0;
            foreach (TrnProd p in lines)
            {
                p.SNO = ++sno;
                Insert(conn, tran, ProdTable, new
                {
                    TrnMain.VCHRNO, TrnMain.DIVISION, TrnMain.PhiscalID, VoucherType = Prefix, p.SNO, p.MCODE, p.ITEMDESC, p.DESCRIPTION, p.UNIT, p.ALTUNIT,
                    p.BATCH, p.BC, p.WAREHOUSE, p.IDIS, p.REMARKS, p.INVOICENO, p.Quantity, REALQTY = p.RealQty, ALTQTY = p.AltQty, p.REALQTY_IN, p.ALTQTY_IN,
                    p.RATE, p.ALTRATE, p.REALRATE, p.PRATE, p.CRATE, p.SPRICE, p.AMOUNT, p.DISCOUNT, p.INDDISCOUNT, p.FLATDISCOUNT, p.TAXABLE, p.NONTAXABLE,
                    p.VAT, p.NETAMOUNT, p.EXPDATE, p.MFGDATE, p.REFOPBILL, p.ADDTIONALROW
                });
                if (DoSaveReceipe)
                    conn.Execute(@"INSERT INTO " + ProdTable + @" (VCHRNO, DIVISION, PhiscalID, VoucherType, SNO, MCODE, ITEMDESC, UNIT, ALTUNIT, WAREHOUSE, Quantity, REALQTY, ALTQTY, REALQTY_IN, ALTQTY_IN, ADDTIONALROW)
SELECT @VCHRNO, @DIVISION, @PhiscalID, @VoucherType, @SNO, RP.RMCODE, MI.DESCA, MI.BASEUNIT, MI.BASEUNIT, @WAREHOUSE,
    RP.QTY * @Quantity / F.FACTOR, RP.QTY * @RealQty / F.FACTOR, RP.QTY * @RealQty / F.FACTOR, RP.QTY * @REALQTY_IN / F.FACTOR, RP.QTY * @REALQTY_IN / F.FACTOR, 1
FROM RECEIPEMAIN RM JOIN RECEIPEPROD RP ON RM.ENO = RP.ENO JOIN MENUITEM MI ON MI.MCODE = RP.RMCODE
CROSS APPLY (SELECT ISNULL(NULLIF(RM.FACTOR, 0), 1) FACTOR) F
WHERE RM.MCODE = @MCODE",
                        new { TrnMain.VCHRNO, TrnMain.DIVISION, TrnMain.PhiscalID, VoucherType = Prefix, p.SNO, p.MCODE, p.WAREHOUSE, p.Quantity, p.RealQty, p.REALQTY_IN }, tran);
                SaveItemMaster(conn, tran, p);
            }
            foreach (TBarcode bc in BcodeList ?? new List<TBarcode>())
                Insert(conn, tran, "BARCODE", new { bc.BCODE, bc.MCODE, bc.UNIT, bc.DIV, bc.ISSUENO, bc.SUPCODE, bc.FYEAR, bc.EXPIRY, bc.EDATE });
        }

        private void SaveItemMaster(SqlConnection conn, IDbTransaction tran, TrnProd p)
        {
            if (DoSavePurchaseInfoinMenuitem)
                conn.Execute("UPDATE MENUITEM SET SUPCODE = @PARAC WHERE MCODE = @MCODE", new { TrnMain.PARAC, p.MCODE }, tran);
            if (DoSaveRateChangeInMenuitem && p.Quantity != 0)
            {
                conn.Execute("UPDATE MENUITEM SET PRATE_A = @REALRATE, CRATE = @CRATE WHERE MCODE = @MCODE",
                    new { p.REALRATE, CRATE = (p.TAXABLE + p.NONTAXABLE) / p.Quantity, p.MCODE }, tran);
                conn.Execute("UPDATE MULTIALTUNIT SET PRATE = @ALTRATE WHERE MCODE = @MCODE AND ALTUNIT = @ALTUNIT", new { p.ALTRATE, p.MCODE, p.ALTUNIT }, tran);
            }
            if (DoSaveDivisionWiseRate && p.BatchDetails != null && p.BatchDetails.SELLRATEBEFORETAX > 0)
                conn.Execute(@"UPDATE MENUITEM_DIVISIONWISE_RATE SET RATE_A = @RATE_A WHERE MCODE = @MCODE AND DIVISION = @DIVISION;
IF @@ROWCOUNT = 0 INSERT INTO MENUITEM_DIVISIONWISE_RATE (MCODE, DIVISION, RATE_A) VALUES (@MCODE, @DIVISION, @RATE_A)",
                    new { p.MCODE, TrnMain.DIVISION, RATE_A = p.BatchDetails.SELLRATEBEFORETAX }, tran);
            if (DoSaveNonInventoryCost && p.Quantity != 0)
                conn.Execute("UPDATE MENUITEM SET CRATE = @CRATE WHERE MCODE = @MCODE AND PTYPE >= 10",
                    new { CRATE = (p.TAXABLE + p.NONTAXABLE) / p.Quantity, p.MCODE }, tran);
        }

        /// <summary>
        /// The voucher types that go through posting (the Voucher Posting screen offers them): one
        /// saved unposted (POST 0) leaves its account lines in TMPRMD_TRNTRAN until PostVoucher.
        /// </summary>
        public static readonly VoucherTypeEnum[] PostedVoucherTypes =
        {
            VoucherTypeEnum.Sales, VoucherTypeEnum.SalesExchange, VoucherTypeEnum.SalesReturn, VoucherTypeEnum.Purchases,
            VoucherTypeEnum.PurchaseReturn, VoucherTypeEnum.CreditNote, VoucherTypeEnum.PurchaseOrder, VoucherTypeEnum.SalesOrder
        };

        /// <summary>Whether the voucher's account lines wait for posting: a type that is posted (by its prefix), not posted yet.</summary>
        public static bool WaitsForPosting(TrnMainBaseModel trnMain)
        {
            string prefix = GlobalClass.GetVoucherDefaultPrefix(trnMain.VoucherType);
            return trnMain.POST == 0 && PostedVoucherTypes.Any(t => GlobalClass.GetVoucherDefaultPrefix(t) == prefix);
        }

        /// <summary>Writes the account lines with their sub-ledger lines; those of a voucher waiting for posting go to TMPRMD_TRNTRAN.</summary>
        private void SaveTran(SqlConnection conn, IDbTransaction tran)
        {
            decimal rate = TrnMain.EXRATE == 0 ? 1 : TrnMain.EXRATE;
            string table = WaitsForPosting(TrnMain) ? PendingTranTable : TranTable;
            foreach (TrnTran t in TrnMain.TrntranList)
            {
                Insert(conn, tran, table, new
                {
                    TrnMain.VCHRNO, TrnMain.CHALANNO, TrnMain.DIVISION, TrnMain.PhiscalID, VoucherType = Prefix, A_ACID = t.A_ACID ?? t.AccountItem?.ACID,
                    t.B_ACID, t.DRAMNT, t.CRAMNT, t.NARATION, t.TOACID, t.NARATION1, CHEQUENO = t.ChequeNo, CHEQUEDATE = t.ChequeDate, COSTCENTER = t.CostCenter,
                    FCURRENCY = HasMultiCurrencyEnabled ? TrnMain.FCurrency : null, FCURAMOUNT = HasMultiCurrencyEnabled ? (t.DRAMNT + t.CRAMNT) / rate : 0
                });
                foreach (TSubLedgerTran s in t.SubledgerTranList ?? new ObservableCollection<TSubLedgerTran>())
                    Insert(conn, tran, SubLedgerTranTable, new
                    {
                        TrnMain.VCHRNO, TrnMain.CHALANNO, TrnMain.DIVISION, TrnMain.PhiscalID, VoucherType = Prefix, A_ACID = s.A_ACID ?? s.SubledgerItem?.ACID,
                        B_ACID = t.A_ACID ?? t.AccountItem?.ACID, s.DRAMNT, s.CRAMNT, s.NARATION
                    });
            }
        }

        /// <summary>The tender, stock adjustment, import, additional cost and shipping rows of the voucher.</summary>
        private void SaveExtras(SqlConnection conn, IDbTransaction tran)
        {
            foreach (TBillTender t in TrnMain.TenderList ?? new ObservableCollection<TBillTender>())
                Insert(conn, tran, "RMD_BILLTENDER", new { TrnMain.VCHRNO, TrnMain.DIVISION, TrnMain.PhiscalID, t.ACCOUNT, t.TRNMODE, t.AMOUNT, t.CHANGE, t.AccAmount, t.guid });
            if (DoSaveStockAdjustmentProd)
                foreach (StockVariance v in TrnMain.StockAdjustmentProd ?? new List<StockVariance>())
                    Insert(conn, tran, StockAdjustmentTable, new { TrnMain.VCHRNO, TrnMain.DIVISION, TrnMain.PhiscalID, v.SNO, v.MCODE, v.DESCA, v.BASEUNIT, v.BC, v.PRATE, v.VARIANCE });
            foreach (ImportDetailsItem d in TrnMain.ImportDetails ?? new ObservableCollection<ImportDetailsItem>())
            {
                d.VCHRNO = TrnMain.VCHRNO;
                Insert(conn, tran, "PURMAIN_IMPORTDETAIL", d);
            }
            if (TrnMain.AdditionalCostJson != null)
                Insert(conn, tran, "ADDITIONALCOST_JSON", new { TrnMain.VCHRNO, PIVCHRNO = TrnMain.REFBILL, JSONDATA = TrnMain.AdditionalCostJson, UNITCOST = TrnMain.SaveUnitCost });
            if (TrnMain.ShippingAndLogistic != null)
            {
                TrnMain.ShippingAndLogistic.VCHRNO = TrnMain.VCHRNO;
                Insert(conn, tran, "NSAL", TrnMain.ShippingAndLogistic);
            }
        }

        #endregion

        #region Load

        /// <summary>
        /// Loads a voucher of a type from the type's tables: the given number, division and fiscal
        /// year, or TrnMain's where they are empty. Null when there is no such voucher.
        /// </summary>
        public TrnMainBaseModel LoadVoucher(VoucherTypeEnum voucherType, string vchrno, string division, string phiscalId)
        {
            return Load(vchrno, division, phiscalId, TransactionTableResolver.GetPrimaryMain(voucherType), TransactionTableResolver.GetPrimaryProd(voucherType), TranTable, voucherType);
        }

        /// <summary>
        /// The type a loaded voucher takes: the type it was asked for when that type is stored under
        /// the prefix read (several types share a prefix), else the type the prefix stands for.
        /// </summary>
        public static VoucherTypeEnum LoadedType(VoucherTypeEnum asked, string storedPrefix)
        {
            return string.Equals(GlobalClass.GetVoucherDefaultPrefix(asked), (storedPrefix ?? "").Trim(), StringComparison.OrdinalIgnoreCase)
                ? asked : GlobalClass.GetVoucherType(storedPrefix);
        }

        /// <summary>
        /// Puts the rows read into the voucher: the lines into ProdList, the extra rows a save adds
        /// beside them (ADDTIONALROW 1) into AdditionProdList, so they are not shown or saved as lines.
        /// </summary>
        public static void SetLines(TrnMainBaseModel main, IEnumerable<TrnProd> rows)
        {
            var all = rows.ToList();
            main.ProdList = new ObservableCollection<TrnProd>(all.Where(p => p.ADDTIONALROW == 0));
            main.AdditionProdList = new ObservableCollection<TrnProd>(all.Where(p => p.ADDTIONALROW != 0));
        }

        /// <summary>Loads a voucher from the tables named; empty names take RMD_TRNMAIN, RMD_TRNPROD and RMD_TRNTRAN.</summary>
        public TrnMainBaseModel LoadVoucher(string vchrno, string division, string phiscalId, string mainTable, string prodTable, string tranTable)
        {
            return Load(vchrno, division, phiscalId, Or(mainTable, "RMD_TRNMAIN"), Or(prodTable, "RMD_TRNPROD"), Or(tranTable, TranTable));
        }

        private static string Or(string value, string fallback)
        {
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        private TrnMainBaseModel Load(string vchrno, string division, string phiscalId, string mainTable, string prodTable, string tranTable,
            VoucherTypeEnum asked = VoucherTypeEnum.None)
        {
            var key = new { VCHRNO = Or(vchrno, TrnMain?.VCHRNO), DIVISION = Or(division, TrnMain?.DIVISION), PhiscalID = Or(phiscalId, TrnMain?.PhiscalID) };
            using (var conn = Open())
            {
                var main = conn.QueryFirstOrDefault<TrnMainBaseModel>("SELECT " + MainColumns + ", STAXVALUE STAX, VoucherType VoucherAbbName FROM " + mainTable +
                    " WHERE VCHRNO = @VCHRNO AND DIVISION = @DIVISION AND PhiscalID = @PhiscalID", key);
                if (main == null) return null;
                main.VoucherType = LoadedType(asked, main.VoucherAbbName);
                main.VoucherPrefix = main.VoucherAbbName;
                main.Mode = "EDIT";
                SetLines(main, ReadLines(conn, prodTable, key));
                foreach (TrnProd p in main.ProdList.Concat(main.AdditionProdList))
                    p.VoucherType = main.VoucherType;
                // An unposted voucher's account lines are read from where they wait for posting.
                string trans = tranTable != TranTable ? tranTable
                    : "(SELECT " + TranColumns + " FROM " + TranTable + " UNION ALL SELECT " + TranColumns + " FROM " + PendingTranTable + ")";
                main.TrntranList = new ObservableCollection<TrnTran>(conn.Query<TrnTran, TAcList, TrnTran>(
                    "SELECT T." + TranColumns.Replace(", ", ", T.") + ", A.ACID, A.ACNAME, A.ACCODE FROM " + trans + " T LEFT JOIN RMD_ACLIST A ON T.A_ACID = A.ACID" +
                    " WHERE T.VCHRNO = @VCHRNO AND T.DIVISION = @DIVISION AND T.PhiscalID = @PhiscalID",
                    (t, a) => { t.AccountItem = a; t.ACNAME = a?.ACNAME; t.ACCODE = a?.ACCODE; t.VoucherType = main.VoucherType; return t; }, key, splitOn: "ACID"));
                EnsureTables(conn, null);
                var subs = conn.Query<TSubLedgerTran, TSubLedger, TSubLedgerTran>("SELECT S.A_ACID, S.B_ACID, S.DRAMNT, S.CRAMNT, S.NARATION, L.SERIAL, L.ACID, L.ACNAME FROM " +
                    SubLedgerTranTable + " S LEFT JOIN RMD_SUBLEDGER L ON S.A_ACID = L.ACID WHERE S.VCHRNO = @VCHRNO AND S.DIVISION = @DIVISION AND S.PhiscalID = @PhiscalID",
                    (s, l) => { s.SubledgerItem = l; s.ACNAME = l?.ACNAME; s.Amount = s.DRAMNT + s.CRAMNT; return s; }, key, splitOn: "SERIAL").ToList();
                foreach (TrnTran t in main.TrntranList)
                    t.SubledgerTranList = new ObservableCollection<TSubLedgerTran>(subs.Where(x => x.B_ACID == t.A_ACID));
                main.TenderList = new ObservableCollection<TBillTender>(conn.Query<TBillTender>("SELECT * FROM RMD_BILLTENDER WHERE VCHRNO = @VCHRNO AND DIVISION = @DIVISION AND PhiscalID = @PhiscalID", key));
                main.AdditionalCostJson = conn.ExecuteScalar<string>("SELECT JSONDATA FROM ADDITIONALCOST_JSON WHERE VCHRNO = @VCHRNO", key);
                // The import details of a purchase and the shipping details of a sale, read by the key their save writes.
                if (mainTable == "PURMAIN")
                    main.ImportDetails = new ObservableCollection<ImportDetailsItem>(conn.Query<ImportDetailsItem>("SELECT * FROM PURMAIN_IMPORTDETAIL WHERE VCHRNO = @VCHRNO", key));
                if (mainTable == "TRNMAIN")
                    main.ShippingAndLogistic = conn.QueryFirstOrDefault<ShippingAndLogistic>("SELECT * FROM NSAL WHERE VCHRNO = @VCHRNO", key);
                return main;
            }
        }

        /// <summary>The lines of a voucher with the item's code, VAT flag and the unit's conversion factor.</summary>
        private static IEnumerable<TrnProd> ReadLines(SqlConnection conn, string prodTable, object key)
        {
            return conn.Query<TrnProd>("SELECT " + ProdColumns + ", MI.MENUCODE, MI.VAT ISVAT, MI.HASSERVICECHARGE ISSERVICECHARGE, ISNULL(U.CONFACTOR, 1) CONFACTOR FROM " + prodTable +
                " P LEFT JOIN MENUITEM MI ON P.MCODE = MI.MCODE LEFT JOIN MULTIALTUNIT U ON P.MCODE = U.MCODE AND P.ALTUNIT = U.ALTUNIT" +
                " WHERE P.VCHRNO = @VCHRNO AND P.DIVISION = @DIVISION AND P.PhiscalID = @PhiscalID ORDER BY P.SNO", key);
        }

        /// <summary>The account lines of a voucher of the type, numbered, with their account.</summary>
        public List<TrnTran> GetTranList(VoucherTypeEnum voucherType)
        {
            var voucher = LoadVoucher(voucherType, "", "", "");
            var lines = voucher?.TrntranList.ToList() ?? new List<TrnTran>();
            return lines;
        }

        /// <summary>The shipping and logistic details saved with the voucher, or null.</summary>
        public ShippingAndLogistic LoadShipping()
        {
            using (var conn = Open())
                return conn.QueryFirstOrDefault<ShippingAndLogistic>("SELECT * FROM NSAL WHERE VCHRNO = @VCHRNO", Key);
        }

        /// <summary>The stock variance rows saved with a stock adjustment voucher.</summary>
        public List<StockVariance> GetAdjustmentProd()
        {
            using (var conn = Open())
                return conn.Query<StockVariance>("SELECT * FROM " + StockAdjustmentTable + " WHERE VCHRNO = @VCHRNO AND DIVISION = @DIVISION AND PhiscalID = @PhiscalID ORDER BY SNO", Key).ToList();
        }

        /// <summary>
        /// The batch lines a bill sold or bought, from the RMD_TRNPROD rows of the voucher in the
        /// fiscal year; with withBatch only the lines that carry a batch. Result: List of TrnProd.
        /// </summary>
        public FunctionResponse GetVoucherWiseTrnProd(string vchrno, string phiscalId, bool withBatch)
        {
            return Try.Run(() =>
            {
                using (var conn = Open())
                    return conn.Query<TrnProd>("SELECT " + ProdColumns + ", MI.MENUCODE, MI.VAT ISVAT, ISNULL(U.CONFACTOR, 1) CONFACTOR FROM RMD_TRNPROD P" +
                        " LEFT JOIN MENUITEM MI ON P.MCODE = MI.MCODE LEFT JOIN MULTIALTUNIT U ON P.MCODE = U.MCODE AND P.ALTUNIT = U.ALTUNIT" +
                        " WHERE P.VCHRNO = @vchrno AND P.PhiscalID = @phiscalId AND (@withBatch = 0 OR ISNULL(P.BATCH, '') <> '') ORDER BY P.SNO",
                        new { vchrno, phiscalId, withBatch }).ToList();
            });
        }

        /// <summary>The voucher number stored for a voucher number (null when there is none), so a screen can tell it exists.</summary>
        public string GetVoucherByvchrNo(string vchrno)
        {
            using (var conn = Open())
                return conn.ExecuteScalar<string>("SELECT TOP 1 VCHRNO FROM RMD_TRNMAIN WHERE VCHRNO = @vchrno", new { vchrno });
        }

        /// <summary>
        /// True while no other voucher refers to this one (REFBILL), i.e. its items have not been
        /// taken on, so it may still be changed.
        /// </summary>
        public bool CheckTranByRefBill()
        {
            if (string.IsNullOrEmpty(TrnMain?.VCHRNO)) return true;
            using (var conn = Open())
                return conn.ExecuteScalar<int>("SELECT COUNT(*) FROM RMD_TRNMAIN WHERE REFBILL = @VCHRNO AND VCHRNO <> @VCHRNO", Key) == 0;
        }

        #endregion

        #region Stock, rates and balances

        /// <summary>
        /// Checks the line's item has stock for it in its warehouse: status "ok", or "error" with
        /// a message naming the stock left when the line would take it below zero.
        /// </summary>
        public FunctionResponse checkStock(TrnProd prod, string prodTable)
        {
            double stock = StockOf(prod, prodTable, prod.WAREHOUSE);
            decimal after = (decimal)stock - prod.RealQty + prod.REALQTY_IN;
            return after < 0
                ? new FunctionResponse { status = "error", result = "Stock of " + prod.ITEMDESC + " in " + prod.WAREHOUSE + " is " + stock + "." }
                : new FunctionResponse { status = "ok", result = stock };
        }

        /// <summary>The stock of the line's item in its warehouse, division and fiscal year (base units).</summary>
        public Task<double> getStock(TrnProd prod, string prodTable)
        {
            return Task.Run(() => StockOf(prod, prodTable, prod.WAREHOUSE));
        }

        /// <summary>The stock of the line's item in all warehouses matching its WAREHOUSE ("%" for every one).</summary>
        public Task<double> getStockForAllWarehouse(TrnProd prod, string prodTable)
        {
            return Task.Run(() => StockOf(prod, prodTable, string.IsNullOrEmpty(prod.WAREHOUSE) ? "%" : prod.WAREHOUSE));
        }

        private double StockOf(TrnProd prod, string prodTable, string warehouse)
        {
            using (var conn = Open())
                return conn.ExecuteScalar<double?>("SELECT SUM(ISNULL(REALQTY_IN, 0) - ISNULL(REALQTY, 0)) FROM " + Or(prodTable, "RMD_TRNPROD") +
                    " WHERE MCODE = @MCODE AND DIVISION = @DIVISION AND PhiscalID = @PhiscalID AND WAREHOUSE LIKE @warehouse",
                    new { prod.MCODE, prod.DIVISION, prod.PhiscalID, warehouse }) ?? 0;
        }

        /// <summary>The batches of an item in stock in a warehouse, the earliest expiry first; Quantity is the stock in base units.</summary>
        internal List<TTrnProd> GetBatchStock(string mcode, string warehouse, string division, string phiscalId)
        {
            using (var conn = Open())
                return conn.Query<TTrnProd>(@"SELECT BATCH, MIN(EXPDATE) EXPDATE, MIN(MFGDATE) MFGDATE, SUM(ISNULL(REALQTY_IN, 0) - ISNULL(REALQTY, 0)) Quantity
FROM RMD_TRNPROD WHERE MCODE = @mcode AND WAREHOUSE = @warehouse AND DIVISION = @division AND PhiscalID = @phiscalId AND ISNULL(BATCH, '') <> ''
GROUP BY BATCH HAVING SUM(ISNULL(REALQTY_IN, 0) - ISNULL(REALQTY, 0)) > 0 ORDER BY MIN(EXPDATE), BATCH", new { mcode, warehouse, division, phiscalId }).ToList();
        }

        /// <summary>A batch of an item with its prices and its stock in the warehouse; null when the batch is unknown.</summary>
        public TBatch GetBatchDetails(string mcode, string batchCode, string warehouse)
        {
            using (var conn = Open())
                return conn.QueryFirstOrDefault<TBatch>(@"SELECT B.*, ISNULL(S.STOCK, 0) STOCK FROM BATCHPRICE_MASTER B
OUTER APPLY (SELECT SUM(ISNULL(REALQTY_IN, 0) - ISNULL(REALQTY, 0)) STOCK FROM RMD_TRNPROD P
    WHERE P.MCODE = B.MCODE AND P.BATCH = B.BATCHCODE AND P.WAREHOUSE = @warehouse AND P.DIVISION = @DIVISION AND P.PhiscalID = @PhiscalID) S
WHERE B.MCODE = @mcode AND B.BATCHCODE = @batchCode", new { mcode, batchCode, warehouse, GlobalClass.DIVISION, GlobalClass.CurFiscalYear?.PhiscalID });
        }

        /// <summary>The batches of an item with stock in a warehouse, with their prices and stock, the earliest expiry first.</summary>
        public List<TBatch> GetBatchList(string mcode, string warehouse)
        {
            using (var conn = Open())
                return conn.Query<TBatch>(@"SELECT B.*, S.STOCK FROM BATCHPRICE_MASTER B
CROSS APPLY (SELECT SUM(ISNULL(REALQTY_IN, 0) - ISNULL(REALQTY, 0)) STOCK FROM RMD_TRNPROD P
    WHERE P.MCODE = B.MCODE AND P.BATCH = B.BATCHCODE AND P.WAREHOUSE = @warehouse AND P.DIVISION = @DIVISION AND P.PhiscalID = @PhiscalID) S
WHERE B.MCODE = @mcode AND S.STOCK > 0 ORDER BY B.EXPDATE, B.BATCHCODE", new { mcode, warehouse, GlobalClass.DIVISION, GlobalClass.CurFiscalYear?.PhiscalID }).ToList();
        }

        /// <summary>
        /// The average cost of an item's stock in the division and fiscal year: what the stock
        /// that came in cost over the quantity that came in; 0 when nothing came in.
        /// </summary>
        public Task<decimal> getItemValuationRate(string mcode, string phiscalId, string division)
        {
            return Task.Run(() =>
            {
                using (var conn = Open())
                    return conn.ExecuteScalar<decimal?>(@"SELECT SUM(ISNULL(REALQTY_IN, 0) * ISNULL(REALRATE, 0)) / NULLIF(SUM(ISNULL(REALQTY_IN, 0)), 0)
FROM RMD_TRNPROD WHERE MCODE = @mcode AND PhiscalID = @phiscalId AND DIVISION = @division", new { mcode, phiscalId, division }) ?? 0;
            });
        }

        /// <summary>The balance of an account (debits less credits) in the division and fiscal year.</summary>
        public Task<decimal> getAccountBalance(string acid, string phiscalId, string division)
        {
            return Task.Run(() =>
            {
                using (var conn = Open())
                    return conn.ExecuteScalar<decimal?>("SELECT SUM(ISNULL(DRAMNT, 0) - ISNULL(CRAMNT, 0)) FROM " + TranTable +
                        " WHERE A_ACID = @acid AND PhiscalID = @phiscalId AND DIVISION = @division", new { acid, phiscalId, division }) ?? 0;
            });
        }

        /// <summary>
        /// The stored prices of items in each of their units: code, unit, menu code, purchase rate
        /// (PRATE_A, of the unit) and cost rate (CRATE, of the unit), for items listed as quoted
        /// codes ("'A','B'").
        /// </summary>
        public List<UnitPrice> GetUnitPriceList(string quotedCodes)
        {
            var codes = quotedCodes.Split(',').Select(x => x.Trim().Trim('\'').Replace("''", "'")).ToArray();
            using (var conn = Open())
                return conn.Query<UnitPrice>(@"SELECT MI.MCODE, MI.BASEUNIT ALTUNIT, MI.MENUCODE, MI.PRATE_A, MI.CRATE FROM MENUITEM MI WHERE MI.MCODE IN @codes
UNION ALL SELECT U.MCODE, U.ALTUNIT, MI.MENUCODE, U.PRATE, MI.CRATE * U.CONFACTOR FROM MULTIALTUNIT U JOIN MENUITEM MI ON MI.MCODE = U.MCODE WHERE U.MCODE IN @codes", new { codes }).ToList();
        }

        #endregion
    }
}
