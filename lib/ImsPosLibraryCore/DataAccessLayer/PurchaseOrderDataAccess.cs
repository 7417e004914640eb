using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>
    /// Purchase and sales orders (RMD_ORDERMAIN/RMD_ORDERPROD): their list, deletion, the link to
    /// the vouchers made from them, and the item lists the order popup offers for a supplier.
    /// </summary>
    public class PurchaseOrderDataAccess
    {
        /// <summary>An item as an order line: its code, name, unit, purchase rate, group and category.</summary>
        private const string ItemLine = "M.MCODE, M.MENUCODE, M.DESCA ITEMDESC, M.BASEUNIT UNIT, M.BASEUNIT ALTUNIT, M.PRATE_A RATE, M.PRATE_A ALTRATE, " +
            "M.PRATE_A REALRATE, M.MGROUP, M.MCAT Mcat";

        public string ConnString { get; set; }

        /// <summary>
        /// The orders of the voucher type in the current division and fiscal year, newest first,
        /// each with VNO (its number as text), INITIAL (its division) and POST, which the screen's
        /// Load reads as it does of ListOfVouchers' rows.
        /// </summary>
        public IEnumerable<object> GetVoucherList(VoucherTypeEnum voucherType)
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.Query("SELECT VCHRNO, SUBSTRING(VCHRNO, LEN(@prefix) + 1, CHARINDEX('-', VCHRNO + '-') - LEN(@prefix) - 1) VNO, DIVISION INITIAL, POST, CHALANNO, TRNDATE, BSDATE, TRNAC, BILLTO, NETAMNT FROM RMD_ORDERMAIN WHERE LEFT(VCHRNO, 2) = @prefix " +
                    "AND DIVISION = @DIVISION AND PhiscalID = @PhiscalID ORDER BY TRNDATE DESC, VCHRNO DESC",
                    new { prefix = GlobalClass.GetVoucherDefaultPrefix(voucherType), GlobalClass.DIVISION, GlobalClass.CurFiscalYear.PhiscalID }).ToList();
        }

        /// <summary>
        /// Deletes an order: 1 when deleted, 2 when a voucher refers to it (REFORDBILL) and it stays.
        /// The deletion is logged under the voucher's name.
        /// </summary>
        public int DeleteOrder(string vchrno, string division, string phiscalId, string voucherName)
        {
            using (var conn = new SqlConnection(ConnString))
            {
                conn.Open();
                var key = new { vchrno, division, phiscalId };
                if (IsLinked(conn, vchrno))
                    return 2;
                using (var tran = conn.BeginTransaction())
                {
                    conn.Execute("DELETE FROM RMD_ORDERPROD WHERE VCHRNO = @vchrno AND DIVISION = @division AND PhiscalID = @phiscalId; " +
                        "DELETE FROM RMD_ORDERMAIN WHERE VCHRNO = @vchrno AND DIVISION = @division AND PhiscalID = @phiscalId", key, tran);
                    ActivityLog.LogTransaction(GlobalClass.CurUser.UNAME, "RMD_ORDERMAIN", ActivityLog.LogActionType.Delete, voucherName + " " + vchrno, tran);
                    tran.Commit();
                }
                return 1;
            }
        }

        /// <summary>Whether the order may still be changed: no purchase or sales voucher refers to it yet.</summary>
        public bool CheckSalesStatus(string vchrno)
        {
            using (var conn = new SqlConnection(ConnString))
                return !IsLinked(conn, vchrno);
        }

        private static bool IsLinked(SqlConnection conn, string vchrno)
        {
            return conn.ExecuteScalar<int>("SELECT CASE WHEN EXISTS (SELECT 1 FROM PURMAIN WHERE REFORDBILL = @vchrno) " +
                "OR EXISTS (SELECT 1 FROM RMD_TRNMAIN WHERE REFORDBILL = @vchrno) THEN 1 ELSE 0 END", new { vchrno }) == 1;
        }

        /// <summary>The item groups, for the popup's group filter.</summary>
        public IEnumerable<TMenuitem> getItemGroupWiseComboboxList()
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.Query<TMenuitem>("SELECT MCODE, MENUCODE, DESCA FROM MENUITEM WHERE TYPE = 'G' ORDER BY DESCA").ToList();
        }

        /// <summary>The item categories, for the popup's category filter.</summary>
        public IEnumerable<TCategory> getCatagoryWiseComboboxList()
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.Query<TCategory>("SELECT MENUCAT CATNAME FROM MCAT ORDER BY MENUCAT").ToList();
        }

        /// <summary>The items the supplier supplies (MENUITEM.SUPCODE), one line each.</summary>
        public IEnumerable<TrnProd> getSupplierWiseItemSelectionListForNone(string supcode)
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.Query<TrnProd>("SELECT " + ItemLine + " FROM MENUITEM M WHERE M.TYPE = 'A' AND M.SUPCODE = @supcode ORDER BY M.DESCA", new { supcode }).ToList();
        }

        /// <summary>The supplier's items on open requisition lines (Status 0), with the quantity asked for (RequisitionQuantity).</summary>
        public IEnumerable<TrnProd> getSupplierWiseItemSelectionListForRequisition(string supcode)
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.Query<TrnProd>("SELECT " + ItemLine + ", SUM(D.Quantity) RequisitionQuantity FROM REQUISITION_DETAIL D JOIN MENUITEM M ON M.MCODE = D.Mcode " +
                    "WHERE D.Status = 0 AND M.SUPCODE = @supcode GROUP BY M.MCODE, M.MENUCODE, M.DESCA, M.BASEUNIT, M.PRATE_A, M.MGROUP, M.MCAT ORDER BY M.DESCA",
                    new { supcode }).ToList();
        }
    }
}
