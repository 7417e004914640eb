using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>The recipe (RECEIPEMAIN/RECEIPEPROD) an item is made by.</summary>
    public class ReceipeDataAccess
    {
        /// <summary>
        /// The raw items of the item's recipe that are (1) or are not (0) take-away items, QTY being
        /// what one unit of the item takes (the recipe's quantity over its yield factor), with each
        /// raw item's name, menu code, base unit and cost rate.
        /// </summary>
        public IEnumerable<ReceipeProd> GetReceipe(string mcode, byte isTakeAwayItem)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                return conn.Query<ReceipeProd>(@"SELECT RP.ENO, RP.SNO, RP.RMCODE, MI.MENUCODE, MI.DESCA, MI.BASEUNIT, RP.QTY / ISNULL(NULLIF(RM.FACTOR, 0), 1) QTY,
    CASE WHEN ISNULL(MI.CRATE, 0) = 0 THEN MI.PRATE_A ELSE MI.CRATE END RATE, RP.IsTakeAwayItem, RP.IsChoiceItem, RP.ChoiceCount
FROM RECEIPEMAIN RM JOIN RECEIPEPROD RP ON RP.ENO = RM.ENO JOIN MENUITEM MI ON MI.MCODE = RP.RMCODE
WHERE RM.MCODE = @mcode AND ISNULL(RP.IsTakeAwayItem, 0) = @isTakeAwayItem ORDER BY RP.SNO", new { mcode, isTakeAwayItem }).ToList();
        }
    }
}
