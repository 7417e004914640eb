/*
 * Lists, adds, updates and removes salesmen in SALESMAN, each call on its own new connection. The
 * three writes share one helper that reports whether a row changed.
 */
using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Reads and writes the salesmen (SALESMAN); a new salesman takes the next SALESMANID.</summary>
    public class SalesmanSetupDataAccess
    {
        /// <summary>
        /// Taken from GlobalClass when the object is built. Setting it later moves all later calls
        /// to another database.
        /// </summary>
        public string ConnString { get; set; } = GlobalClass.DataConnectionString;

        public List<SalesmanSetup> LoadSalesman()
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.Query<SalesmanSetup>("SELECT SALESMANID, NAME, ADDRESS FROM SALESMAN ORDER BY NAME").ToList();
        }

        public bool SaveSalesMan(SalesmanSetup salesman)
        {
            // The new SALESMANID is computed in the same statement. With ids 1, 2 and 7 present
            // the row gets 8, and an empty table gives 1.
            return Execute("INSERT INTO SALESMAN (SALESMANID, NAME, ADDRESS) SELECT ISNULL(MAX(SALESMANID), 0) + 1, @NAME, @ADDRESS FROM SALESMAN", salesman);
        }

        public bool UpdateSalesman(SalesmanSetup salesman)
        {
            return Execute("UPDATE SALESMAN SET NAME = @NAME, ADDRESS = @ADDRESS WHERE SALESMANID = @SALESMANID", salesman);
        }

        public bool DeleteSalesman(SalesmanSetup salesman)
        {
            return Execute("DELETE FROM SALESMAN WHERE SALESMANID = @SALESMANID", salesman);
        }

        /// <summary>Whether the statement changed a row.</summary>
        private bool Execute(string sql, SalesmanSetup salesman)
        {
            // False when no row matched, such as an unknown SALESMANID on update or delete.
            using (var conn = new SqlConnection(ConnString))
                return conn.Execute(sql, salesman) > 0;
        }
    }
}
