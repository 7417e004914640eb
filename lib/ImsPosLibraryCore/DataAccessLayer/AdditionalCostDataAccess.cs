using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Reads the purchase invoices that additional costs are put on.</summary>
    public class AdditionalCostDataAccess
    {
        /// <summary>The one instance the screens share; it reads the company's data database.</summary>
        public static AdditionalCostDataAccess Instance { get; } = new AdditionalCostDataAccess();

        /// <summary>
        /// The lines of a purchase invoice (VCHRNO, e.g. "PI12-MMX-79/80") in their order, in the
        /// units and rates they were bought in; an empty division or fiscal year matches any.
        /// </summary>
        public List<AddtionCostItem> GetImportPurchaseItems(string vchrno, string division, string phiscalId)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                return conn.Query<AddtionCostItem>(@"SELECT P.SNO Sno, P.MCODE Mcode, M.MENUCODE Code, ISNULL(M.DESCA, P.ITEMDESC) Description, ISNULL(P.ALTUNIT, P.UNIT) Unit,
    ISNULL(P.EXRATE, 1) ExRate, ISNULL(P.ALTRATE, P.RATE) Rate, ISNULL(P.ALTQTY_IN, P.REALQTY_IN) Quantity, P.AMOUNT Amount
FROM RMD_TRNPROD P LEFT JOIN MENUITEM M ON M.MCODE = P.MCODE
WHERE P.VCHRNO = @vchrno AND (@division = '' OR P.DIVISION = @division) AND (@phiscalId = '' OR P.PhiscalID = @phiscalId)
ORDER BY P.SNO", new { vchrno, division = division ?? "", phiscalId = phiscalId ?? "" }).ToList();
        }
    }
}
