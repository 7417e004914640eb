/*
 * Saves, updates and deletes a matrix header in MATRIXMAIN with its column and row entries in
 * MATRIXCOLS and MATRIXROW. Every public call goes through Write, which runs one statement batch
 * and, for save and update, inserts the current entries, all in one transaction on a fresh
 * connection.
 */
using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Writes a matrix with its column and row entries, in one transaction.</summary>
    public class MatrixDataAccess
    {
        /// <summary>
        /// Clears both entry tables for the matrix: update runs it before the entries go back in,
        /// and delete runs it before removing the header.
        /// </summary>
        private const string Delete = "DELETE FROM MATRIXCOLS WHERE ID = @ID; DELETE FROM MATRIXROW WHERE ID = @ID";

        public string ConnString { get; set; } = GlobalClass.DataConnectionString;

        public bool SaveMatrix(Matrix matrix)
        {
            return Write(matrix, "INSERT INTO MATRIXMAIN (ID, DESCRIPTION, PREFIXCHAR, ROWCHAR, COLCHAR, SEPARATER) VALUES (@ID, @DESCRIPTION, @PREFIXCHAR, @ROWCHAR, @COLCHAR, @SEPARATER)", true);
        }

        /// <summary>Updates the header and replaces the entries.</summary>
        public bool UpdateMatrix(Matrix matrix)
        {
            return Write(matrix, "UPDATE MATRIXMAIN SET DESCRIPTION = @DESCRIPTION, PREFIXCHAR = @PREFIXCHAR, ROWCHAR = @ROWCHAR, COLCHAR = @COLCHAR, SEPARATER = @SEPARATER WHERE ID = @ID; " + Delete, true);
        }

        public bool DeleteMatrix(Matrix matrix)
        {
            return Write(matrix, Delete + "; DELETE FROM MATRIXMAIN WHERE ID = @ID", false);
        }

        /// <summary>Runs the statement and, with withEntries, inserts the entries; whether the header was written.</summary>
        private bool Write(Matrix matrix, string sql, bool withEntries)
        {
            using (var conn = new SqlConnection(ConnString))
            {
                conn.Open();
                using (var tran = conn.BeginTransaction())
                {
                    // All statements in the batch share these parameters, and the count is the
                    // rows affected across the whole batch.
                    bool done = conn.Execute(sql, new { matrix.ID, matrix.DESCRIPTION, matrix.PREFIXCHAR, matrix.ROWCHAR, matrix.COLCHAR, matrix.SEPARATER }, tran) > 0;
                    if (withEntries)
                    {
                        // Runs once per entry; an empty collection inserts nothing.
                        conn.Execute("INSERT INTO MATRIXCOLS (ID, CODE, DESCRIPTION) VALUES (@ID, @CODE, @DESCRIPTION)", matrix.MatrixColCollection.Select(x => new { matrix.ID, x.CODE, x.DESCRIPTION }), tran);
                        conn.Execute("INSERT INTO MATRIXROW (ID, CODE, DESCRIPTION) VALUES (@ID, @CODE, @DESCRIPTION)", matrix.MatrixRowCollection.Select(x => new { matrix.ID, x.CODE, x.DESCRIPTION }), tran);
                    }
                    // An exception skips the commit, and disposing the transaction then rolls back
                    // every write.
                    tran.Commit();
                    return done;
                }
            }
        }
    }
}
