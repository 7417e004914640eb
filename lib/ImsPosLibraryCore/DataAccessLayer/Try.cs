using ImsPosLibraryCore.Models;
using System;
using System.Data.SqlClient;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Runs data work and answers as the data layer does: "ok" with its result, or "error" with the message.</summary>
    internal static class Try
    {
        internal static FunctionResponse Run(Func<object> work)
        {
            try
            {
                return new FunctionResponse { status = "ok", result = work() };
            }
            catch (Exception ex)
            {
                return new FunctionResponse { status = "error", result = ex.GetBaseException().Message };
            }
        }

        /// <summary>As Run, with the work done in one transaction on a new connection, committed when it returns.</summary>
        internal static FunctionResponse InTransaction(string connString, Func<SqlConnection, SqlTransaction, object> work)
        {
            return Run(() =>
            {
                using (var conn = new SqlConnection(connString))
                {
                    conn.Open();
                    using (var tran = conn.BeginTransaction())
                    {
                        object result = work(conn, tran);
                        tran.Commit();
                        return result;
                    }
                }
            });
        }
    }
}
