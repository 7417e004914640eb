using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Newtonsoft.Json.Linq;
using System;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>
    /// Reads and writes the sales terminals (SALESTERMINAL) with the product groups mapped to each
    /// (COUNTERPRODUCT). Each change is recorded in the user activity log with the request's user
    /// and session.
    /// </summary>
    public class SalesTerminalDataAccess
    {
        private const string FormName = "Sales Terminal Setup";
        private const string CreateMapping = "IF OBJECT_ID('COUNTERPRODUCT') IS NULL CREATE TABLE COUNTERPRODUCT (COUNTER NVARCHAR(50) NOT NULL, PRODUCT NVARCHAR(50) NOT NULL)";

        public string ConnString { get; set; }

        /// <summary>The terminal whose INITIAL the request's data names, with its mapped groups; status "notfound" when there is none.</summary>
        public FunctionResponse<SalesTerminal> getSalesTerminal(JObject request)
        {
            string initial = (string)request["data"]?["INITIAL"] ?? string.Empty;
            try
            {
                using (var conn = new SqlConnection(ConnString))
                {
                    var terminal = conn.QueryFirstOrDefault<SalesTerminal>("SELECT * FROM SALESTERMINAL WHERE INITIAL = @initial", new { initial });
                    if (terminal == null)
                        return new FunctionResponse<SalesTerminal> { status = "notfound", Message = "Sales terminal '" + initial + "' not found." };
                    conn.Execute(CreateMapping);
                    terminal.CounterProductList = conn.Query<TCounterProduct>("SELECT COUNTER, PRODUCT FROM COUNTERPRODUCT WHERE COUNTER = @initial", new { initial }).ToList();
                    return new FunctionResponse<SalesTerminal> { status = "ok", result = terminal };
                }
            }
            catch (Exception ex)
            {
                return new FunctionResponse<SalesTerminal> { status = "error", Message = ex.GetBaseException().Message };
            }
        }

        /// <summary>
        /// Adds (mode "add") or updates the terminal and replaces its group mapping, in one
        /// transaction. A new terminal whose INITIAL is taken is refused ("Duplicate").
        /// </summary>
        public FunctionResponse<string> saveSalesTerminal(RequstData<SalesTerminal> request)
        {
            SalesTerminal t = request.data;
            return Run(request, (conn, tran) =>
            {
                bool exists = conn.ExecuteScalar<int>("SELECT COUNT(*) FROM SALESTERMINAL WHERE INITIAL = @INITIAL", t, tran) > 0;
                if (request.mode == "add" && exists)
                    return "Duplicate";
                conn.Execute(request.mode == "add"
                    ? "INSERT INTO SALESTERMINAL (INITIAL, NAME, DIVISION, SALESAC, SRETURNAC, VATAC, DISCOUNTAC, CashAC) VALUES (@INITIAL, @NAME, @Division, @SALESAC, @SRETURNAC, @VATAC, @DISCOUNTAC, @CashAC)"
                    : "UPDATE SALESTERMINAL SET NAME = @NAME, DIVISION = @Division, SALESAC = @SALESAC, SRETURNAC = @SRETURNAC, VATAC = @VATAC, DISCOUNTAC = @DISCOUNTAC, CashAC = @CashAC WHERE INITIAL = @INITIAL", t, tran);
                conn.Execute(CreateMapping, null, tran);
                conn.Execute("DELETE FROM COUNTERPRODUCT WHERE COUNTER = @INITIAL", t, tran);
                conn.Execute("INSERT INTO COUNTERPRODUCT (COUNTER, PRODUCT) VALUES (@COUNTER, @PRODUCT)", t.CounterProductList, tran);
                return null;
            });
        }

        /// <summary>Deletes the terminal and its group mapping.</summary>
        public FunctionResponse<string> deleteSalesTerminal(RequstData<SalesTerminal> request)
        {
            return Run(request, (conn, tran) =>
            {
                conn.Execute(CreateMapping, null, tran);
                conn.Execute("DELETE FROM COUNTERPRODUCT WHERE COUNTER = @INITIAL", request.data, tran);
                return conn.Execute("DELETE FROM SALESTERMINAL WHERE INITIAL = @INITIAL", request.data, tran) == 0 ? "NotFound" : null;
            });
        }

        /// <summary>
        /// Runs the change in a transaction and logs it; the change returns null when done, or the
        /// word that refuses it (the transaction is then rolled back).
        /// </summary>
        private FunctionResponse<string> Run(RequstData<SalesTerminal> request, Func<SqlConnection, SqlTransaction, string> change)
        {
            try
            {
                using (var conn = new SqlConnection(ConnString))
                {
                    conn.Open();
                    using (var tran = conn.BeginTransaction())
                    {
                        string refused = change(conn, tran);
                        if (refused != null)
                            return new FunctionResponse<string> { status = "error", result = refused, Message = "Sales terminal " + request.data.INITIAL };
                        ActivityLog.SetUserActivityLog(request.requestUser, tran, request.requestSession, FormName, request.mode, "Sales terminal " + request.data.NAME, request.data.INITIAL);
                        tran.Commit();
                        return new FunctionResponse<string> { status = "ok", result = request.data.INITIAL };
                    }
                }
            }
            catch (Exception ex)
            {
                return new FunctionResponse<string> { status = "error", result = "Error", Message = ex.GetBaseException().Message };
            }
        }
    }
}
