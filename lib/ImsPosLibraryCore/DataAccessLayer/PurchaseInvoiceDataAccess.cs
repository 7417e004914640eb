using Dapper;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>What a purchase invoice reads from the order it is made from.</summary>
    public class PurchaseInvoiceDataAccess
    {
        public string ConnString { get; set; }

        /// <summary>
        /// The lines of the purchase order an invoice refers to (REFORDBILL) in the division, each
        /// with its item's menu code and VAT flag, in line order.
        /// </summary>
        public IEnumerable<object> getOrderrefList(string refOrdBill, string division)
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.Query(@"SELECT P.MCODE, M.MENUCODE, P.ITEMDESC, P.UNIT, P.ALTUNIT, P.RATE, P.REALRATE, P.Quantity, P.REALQTY_IN, P.ALTQTY_IN,
    P.AMOUNT, P.DISCOUNT, ISNULL(M.VAT, 0) ISVAT
FROM RMD_ORDERPROD P JOIN MENUITEM M ON M.MCODE = P.MCODE
WHERE P.VCHRNO = @refOrdBill AND P.DIVISION = @division ORDER BY P.SNO", new { refOrdBill, division }).ToList();
        }
    }
}
