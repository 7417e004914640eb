using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>
    /// Reads and writes the requisitions (REQUISITION and its lines, REQUISITION_DETAIL), works out
    /// reorder quantities from past sales and hands requisition lines on to the vouchers that serve
    /// them (stock issue, branch transfer out).
    /// </summary>
    public class RequisitionEntryDataAccess
    {
        public string ConnString { get; set; }

        private const string DetailColumns = "ReqId, SNo, Mcode, Bcode, Unit, Quantity, ApprovedQty, ApprovedUser, ApprovedDate, Status, PONumber, PINumber, IssueNumber";

        private SqlConnection Open()
        {
            var conn = new SqlConnection(ConnString);
            conn.Open();
            return conn;
        }

        /// <summary>Creates the two requisition tables where they do not exist yet.</summary>
        public void createReqTable()
        {
            using (var conn = Open())
                conn.Execute(@"IF OBJECT_ID('REQUISITION') IS NULL
CREATE TABLE REQUISITION (ReqId INT NOT NULL PRIMARY KEY, TDate DATETIME, Exp_DeliveryDate DATETIME, FromDivision VARCHAR(25), FromWarehouse VARCHAR(100),
    ToDivision VARCHAR(25), ToWarehouse VARCHAR(100), TUser VARCHAR(50), TRNTIME VARCHAR(20));
IF OBJECT_ID('REQUISITION_DETAIL') IS NULL
CREATE TABLE REQUISITION_DETAIL (ReqId INT NOT NULL, SNo INT, Mcode VARCHAR(25) NOT NULL, Bcode VARCHAR(50), Unit VARCHAR(25), Quantity NUMERIC(18, 4),
    ApprovedQty NUMERIC(18, 4), ApprovedUser VARCHAR(50), ApprovedDate DATETIME, Status TINYINT NOT NULL DEFAULT 0, PONumber VARCHAR(50), PINumber VARCHAR(50), IssueNumber VARCHAR(50));");
        }

        /// <summary>The next requisition number: one more than the highest so far.</summary>
        public int GetNewReqId()
        {
            using (var conn = Open())
                return conn.ExecuteScalar<int>("SELECT ISNULL(MAX(ReqId), 0) + 1 FROM REQUISITION");
        }

        /// <summary>The items (not groups) a requisition can ask for.</summary>
        public IEnumerable<Product> GetItemList()
        {
            using (var conn = Open())
                return conn.Query<Product>("SELECT * FROM MENUITEM WHERE TYPE = 'A' ORDER BY DESCA").ToList();
        }

        /// <summary>The requisitions to choose from, the newest first.</summary>
        public IEnumerable<Requisition> GetReqIdList()
        {
            using (var conn = Open())
                return conn.Query<Requisition>("SELECT * FROM REQUISITION ORDER BY ReqId DESC").ToList();
        }

        /// <summary>The header of the requisition (one row, or none).</summary>
        public IEnumerable<Requisition> GetRequisition(int reqId)
        {
            using (var conn = Open())
                return conn.Query<Requisition>("SELECT * FROM REQUISITION WHERE ReqId = @reqId", new { reqId }).ToList();
        }

        /// <summary>The lines of the requisition with their item's name and menu code, in order.</summary>
        public IEnumerable<Requisition_Detail> GetRequisitionDetails(int reqId)
        {
            using (var conn = Open())
                return conn.Query<Requisition_Detail>(@"SELECT D.*, M.DESCA Desca, M.MENUCODE MenuCode FROM REQUISITION_DETAIL D
LEFT JOIN MENUITEM M ON M.MCODE = D.Mcode WHERE D.ReqId = @reqId ORDER BY D.SNo", new { reqId }).ToList();
        }

        /// <summary>The item a barcode stands for (BCODE, UNIT, MCODE, MENUCODE, DESCA); null when unknown.</summary>
        public dynamic getItemFromBarcode(string barcode)
        {
            using (var conn = Open())
                return conn.QueryFirstOrDefault(@"SELECT B.BCODE, ISNULL(B.UNIT, M.BASEUNIT) UNIT, M.MCODE, M.MENUCODE, M.DESCA FROM BARCODE B
JOIN MENUITEM M ON M.MCODE = B.MCODE WHERE B.BCODE = @barcode", new { barcode });
        }

        /// <summary>Saves a new requisition with its lines in one transaction.</summary>
        public FunctionResponse InsertRequition(Requisition requisition)
        {
            return Try.InTransaction(ConnString, (conn, tran) =>
            {
                conn.Execute(@"INSERT INTO REQUISITION (ReqId, TDate, Exp_DeliveryDate, FromDivision, FromWarehouse, ToDivision, ToWarehouse, TUser, TRNTIME)
VALUES (@ReqId, @TDate, @Exp_DeliveryDate, @FromDivision, @FromWarehouse, @ToDivision, @ToWarehouse, @TUser, @TRNTIME)", requisition, tran);
                InsertDetails(conn, tran, requisition);
                return requisition.ReqId;
            });
        }

        /// <summary>Saves the changed header and replaces the lines of the requisition, in one transaction.</summary>
        public FunctionResponse UpdateRequition(Requisition requisition)
        {
            return Try.InTransaction(ConnString, (conn, tran) =>
            {
                conn.Execute(@"UPDATE REQUISITION SET TDate = @TDate, Exp_DeliveryDate = @Exp_DeliveryDate, FromDivision = @FromDivision, FromWarehouse = @FromWarehouse,
    ToDivision = @ToDivision, ToWarehouse = @ToWarehouse, TUser = @TUser, TRNTIME = @TRNTIME WHERE ReqId = @ReqId", requisition, tran);
                conn.Execute("DELETE FROM REQUISITION_DETAIL WHERE ReqId = @ReqId", new { requisition.ReqId }, tran);
                InsertDetails(conn, tran, requisition);
                return requisition.ReqId;
            });
        }

        private static void InsertDetails(SqlConnection conn, SqlTransaction tran, Requisition requisition)
        {
            conn.Execute("INSERT INTO REQUISITION_DETAIL (" + DetailColumns + ") VALUES (@" + DetailColumns.Replace(", ", ", @") + ")",
                requisition.Requisition_Details, tran);
        }

        /// <summary>Deletes the requisition and its lines.</summary>
        public FunctionResponse deleteRequitions(int reqId)
        {
            return Try.InTransaction(ConnString, (conn, tran) =>
                conn.Execute("DELETE FROM REQUISITION_DETAIL WHERE ReqId = @reqId; DELETE FROM REQUISITION WHERE ReqId = @reqId", new { reqId }, tran));
        }

        /// <summary>Closes every line of the requisition (Status 1), so no voucher serves it any more; the user is recorded as approver.</summary>
        public static void CloseRequisition(string reqId, string user)
        {
            using (var conn = new SqlConnection(GlobalClass.TConnectionString))
                conn.Execute("UPDATE REQUISITION_DETAIL SET Status = 1, ApprovedUser = @user WHERE ReqId = @reqId",
                    new { reqId = Convert.ToInt32(reqId), user });
        }

        /// <summary>
        /// The reorder quantity of each item: its average daily sale between the two dates (sales
        /// vouchers of the division) times the days to cover (coverage plus lead period), less the
        /// stock of the user's warehouse; only items that need more. "Perishable" items are those
        /// kept by batch (with expiry); any other type takes the rest.
        /// </summary>
        public IEnumerable<dynamic> GetCalculatedReOrderQuantity(DateTime date1, DateTime date2, string itemType, int coveragePeriod, int leadPeriod)
        {
            int days = Math.Max(1, (date2.Date - date1.Date).Days + 1);
            using (var conn = Open())
                return conn.Query(@"SELECT M.MCODE, M.MENUCODE, M.DESCA, M.BASEUNIT UNIT, ISNULL(S.SOLD, 0) SOLD, ISNULL(K.STOCK, 0) STOCK,
    CEILING(ISNULL(S.SOLD, 0) / @days * (@coveragePeriod + @leadPeriod) - ISNULL(K.STOCK, 0)) ROQTY
FROM MENUITEM M
OUTER APPLY (SELECT SUM(ISNULL(P.REALQTY, 0) - ISNULL(P.REALQTY_IN, 0)) SOLD FROM RMD_TRNPROD P JOIN RMD_TRNMAIN T ON T.VCHRNO = P.VCHRNO AND T.DIVISION = P.DIVISION AND T.PhiscalID = P.PhiscalID
    WHERE P.MCODE = M.MCODE AND P.DIVISION = @DIVISION AND LEFT(P.VCHRNO, 2) IN ('TI', 'SI') AND T.TRNDATE BETWEEN @date1 AND @date2) S
OUTER APPLY (SELECT SUM(ISNULL(REALQTY_IN, 0) - ISNULL(REALQTY, 0)) STOCK FROM RMD_TRNPROD
    WHERE MCODE = M.MCODE AND DIVISION = @DIVISION AND PhiscalID = @PhiscalID AND WAREHOUSE = @warehouse) K
WHERE M.TYPE = 'A' AND ISNULL(M.HASBATCH, 0) = @perishable
    AND CEILING(ISNULL(S.SOLD, 0) / @days * (@coveragePeriod + @leadPeriod) - ISNULL(K.STOCK, 0)) > 0
ORDER BY M.DESCA", new
                {
                    days = (decimal)days, coveragePeriod, leadPeriod, date1 = date1.Date, date2 = date2.Date,
                    GlobalClass.DIVISION, GlobalClass.CurFiscalYear.PhiscalID, warehouse = GlobalClass.CurWarehouse,
                    perishable = itemType == "Perishable" ? 1 : 0
                }).ToList();
        }

        /// <summary>The open requisitions addressed to this division: ReqId, TDate and the asking Division and Warehouse.</summary>
        public IEnumerable<object> GetRequisitionList()
        {
            using (var conn = Open())
                return conn.Query(@"SELECT R.ReqId, R.TDate, R.FromDivision Division, R.FromWarehouse Warehouse FROM REQUISITION R
WHERE R.ToDivision = @DIVISION AND EXISTS (SELECT 1 FROM REQUISITION_DETAIL D WHERE D.ReqId = R.ReqId AND D.Status = 0)
ORDER BY R.ReqId DESC", new { GlobalClass.DIVISION }).ToList();
        }

        /// <summary>The open lines of a requisition as voucher lines: the approved quantity asked for and issued, at the purchase rate.</summary>
        public IEnumerable<TrnProd> GetProductByRequisitionDetails(int reqId)
        {
            return RequisitionLines(reqId, false);
        }

        /// <summary>As GetProductByRequisitionDetails, with each line's stock in the user's warehouse.</summary>
        public IEnumerable<TrnProd> GetProductByRequisitionDetailsWithWarehouse(int reqId)
        {
            return RequisitionLines(reqId, true);
        }

        private IEnumerable<TrnProd> RequisitionLines(int reqId, bool withStock)
        {
            using (var conn = Open())
                return conn.Query<TrnProd>(@"SELECT D.Mcode MCODE, M.MENUCODE, M.DESCA ITEMDESC, ISNULL(D.Unit, M.BASEUNIT) UNIT, D.Bcode BC, ISNULL(M.PRATE_A, 0) RATE,
    D.ApprovedQty RequisitionQuantity, D.ApprovedQty Quantity, @warehouse WAREHOUSE,
    CASE WHEN @withStock = 1 THEN (SELECT ISNULL(SUM(ISNULL(REALQTY_IN, 0) - ISNULL(REALQTY, 0)), 0) FROM RMD_TRNPROD
        WHERE MCODE = D.Mcode AND DIVISION = @DIVISION AND PhiscalID = @PhiscalID AND WAREHOUSE = @warehouse) ELSE 0 END STOCK
FROM REQUISITION_DETAIL D JOIN MENUITEM M ON M.MCODE = D.Mcode
WHERE D.ReqId = @reqId AND D.Status = 0 ORDER BY D.SNo", new
                {
                    reqId, withStock = withStock ? 1 : 0, warehouse = GlobalClass.CurWarehouse,
                    GlobalClass.DIVISION, GlobalClass.CurFiscalYear.PhiscalID
                }).ToList();
        }
    }
}
