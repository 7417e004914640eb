using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>
    /// Stock adjustment batches: the open one, a new one with the item groups or categories it
    /// covers (ADJUSTMENTBATCHDETAIL), and closing one.
    /// </summary>
    public class BatchDataAccess
    {
        /// <summary>The open batch (STATUS 0) of the current fiscal year, or null.</summary>
        public TAdjustmentBatch GetCurrentBatch()
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                return conn.QueryFirstOrDefault<TAdjustmentBatch>("SELECT TOP 1 * FROM ADJUSTMENTBATCH WHERE STATUS = 0 AND PhiscalID = @PhiscalID ORDER BY TRNDATE DESC",
                    new { GlobalClass.CurFiscalYear.PhiscalID });
            }
        }

        /// <summary>Saves a new batch dated today with its groups, in one transaction; a name already used is refused.</summary>
        public FunctionResponse SaveBatch(TAdjustmentBatch batch, IEnumerable<ItemGroup> groups)
        {
            try
            {
                using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    conn.Open();
                    if (conn.ExecuteScalar<int>("SELECT COUNT(*) FROM ADJUSTMENTBATCH WHERE BATCHNAME = @BATCHNAME", new { batch.BATCHNAME }) > 0)
                        return new FunctionResponse { status = "error", result = "Batch " + batch.BATCHNAME + " already exists." };
                    batch.TRNDATE = GlobalClass.GetServerDate().Date;
                    using (var tran = conn.BeginTransaction())
                    {
                        conn.Execute("INSERT INTO ADJUSTMENTBATCH (BATCHNAME, TRNDATE, PhiscalID, STATUS, BATCHTYPE) VALUES (@BATCHNAME, @TRNDATE, @PhiscalID, @STATUS, @BATCHTYPE)", batch, tran);
                        conn.Execute("INSERT INTO ADJUSTMENTBATCHDETAIL (BATCHNAME, SNO, MCODE, MCAT) VALUES (@BATCHNAME, @SNO, @MCODE, @MCAT)", groups.ToList(), tran);
                        tran.Commit();
                    }
                }
                return new FunctionResponse { status = "ok", result = "Batch " + batch.BATCHNAME + " created." };
            }
            catch (Exception ex)
            {
                return new FunctionResponse { status = "error", result = ex.GetBaseException().Message };
            }
        }

        /// <summary>Closes the batch (STATUS 1).</summary>
        public void UpdateBatchStatus(TAdjustmentBatch batch)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                conn.Execute("UPDATE ADJUSTMENTBATCH SET STATUS = 1 WHERE BATCHNAME = @BATCHNAME", new { batch.BATCHNAME });
            }
        }
    }
}
