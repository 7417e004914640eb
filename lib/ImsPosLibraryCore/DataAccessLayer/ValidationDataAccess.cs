using Dapper;
using ImsPosLibraryCore.Helper;
using System.Data.SqlClient;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Checks made against saved vouchers before a voucher is saved.</summary>
    public static class ValidationDataAccess
    {
        /// <summary>
        /// The purchase voucher of the fiscal year, other than <paramref name="vchrno"/>, that already
        /// holds the supplier's bill number; null when there is none.
        /// </summary>
        public static string CheckDuplicateSupplierBill(string vchrno, string supplierBillNo, string supplier, string phiscalId)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                return conn.ExecuteScalar<string>("SELECT TOP 1 VCHRNO FROM PURMAIN WHERE CHALANNO = @supplierBillNo AND PARAC = @supplier " +
                    "AND PhiscalID = @phiscalId AND VCHRNO <> @vchrno AND LEFT(VCHRNO, 2) IN ('PI', 'CP')", new { vchrno, supplierBillNo, supplier, phiscalId });
        }
    }
}
