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

        /// <summary>Saves a new sub-ledger; one without an ACID takes "SL" and its SERIAL, the key the vouchers' sub-ledger lines name.</summary>
        public bool SaveSubLedger(subLedger subledger)
        {
            if (string.IsNullOrEmpty(subledger.ACID))
                subledger.ACID = "SL" + subledger.SERIAL;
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
