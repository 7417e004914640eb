using Dapper;
using ImsPosLibraryCore.Helper;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>The print formats (PRINTFORMAT rows) saved for a voucher series or voucher type.</summary>
    public class RdlPrintFormatDataAccess
    {
        public static RdlPrintFormatDataAccess Instance { get; } = new RdlPrintFormatDataAccess();

        /// <summary>
        /// The names of the print formats saved under the voucher prefix or the voucher type's
        /// name; empty when the voucher prints with its built-in layout.
        /// </summary>
        public List<string> GetPrintFormat(string voucherPrefix, string voucherType)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                return conn.Query<string>("SELECT VNAME FROM PRINTFORMAT WHERE VNAME IN (@voucherPrefix, @voucherType)", new { voucherPrefix, voucherType }).ToList();
        }
    }
}
