using Dapper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>The data access of the discount settings.</summary>
    public class DiscountSettingDataAccessLayer
    {
        internal static readonly string[] Schemes = { "SCHEME_A", "SCHEME_B", "SCHEME_C", "SCHEME_D" };

        public string ConnString { get; set; }

        /// <summary>
        /// Writes the items' member-scheme rates to MENUITEM: the scheme column that scheme names
        /// ("Scheme_A" to "Scheme_D"; any other name writes none of them) and SCHEME_E, which is
        /// always written.
        /// </summary>
        public void SaveSchemeMember(IEnumerable<Product> items, string scheme)
        {
            string column = Schemes.FirstOrDefault(x => x == (scheme ?? "").ToUpperInvariant());
            string sql = "UPDATE MENUITEM SET " + (column == null ? "" : column + " = @" + column + ", ") + "SCHEME_E = @SCHEME_E WHERE MCODE = @MCODE";
            using (var conn = new SqlConnection(ConnString))
                conn.Execute(sql, items.Select(x => new { x.MCODE, x.SCHEME_A, x.SCHEME_B, x.SCHEME_C, x.SCHEME_D, x.SCHEME_E }));
        }

        /// <summary>
        /// Writes the items' discount (DISMODE, DISRATE, DISAMOUNT) and scheme (SCHEME_E) to
        /// MENUITEM in one transaction; throws when it fails, so the caller's save stops.
        /// </summary>
        public void SaveDiscountSetting(IEnumerable<Product> items)
        {
            FunctionResponse r = Try.InTransaction(ConnString, (conn, tran) =>
                conn.Execute("UPDATE MENUITEM SET DISMODE = @DISMODE, DISRATE = @DISRATE, DISAMOUNT = @DISAMOUNT, SCHEME_E = @SCHEME_E WHERE MCODE = @MCODE",
                    items.Select(x => new { x.MCODE, x.DISMODE, x.DISRATE, x.DISAMOUNT, x.SCHEME_E }), tran));
            if (r.status != "ok")
                throw new Exception(r.result.ToString());
        }
    }
}
