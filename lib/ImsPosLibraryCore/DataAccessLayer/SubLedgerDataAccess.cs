using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Reads and writes the sub-ledgers (RMD_SUBLEDGER), each known by its SERIAL.</summary>
    public class SubLedgerDataAccess
    {
        public string ConnString { get; set; } = GlobalClass.DataConnectionString;

        public List<subLedger> LoadSubledger()
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.Query<subLedger>("SELECT SERIAL, ACID, ACNAME, ACCODE FROM RMD_SUBLEDGER ORDER BY SERIAL").ToList();
        }

        public bool SaveSubLedger(subLedger subledger)
        {
            return Execute("INSERT INTO RMD_SUBLEDGER (SERIAL, ACID, ACNAME, ACCODE) VALUES (@SERIAL, @ACID, @ACNAME, @ACCODE)", subledger);
        }

        public bool UpdateSubledger(subLedger subledger)
        {
            return Execute("UPDATE RMD_SUBLEDGER SET ACID = @ACID, ACNAME = @ACNAME, ACCODE = @ACCODE WHERE SERIAL = @SERIAL", subledger);
        }

        public bool DeleteSubledger(subLedger subledger)
        {
            return Execute("DELETE FROM RMD_SUBLEDGER WHERE SERIAL = @SERIAL", subledger);
        }

        /// <summary>Whether the statement changed a row.</summary>
        private bool Execute(string sql, subLedger subledger)
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.Execute(sql, new { subledger.SERIAL, subledger.ACID, subledger.ACNAME, subledger.ACCODE }) > 0;
        }
    }
}
