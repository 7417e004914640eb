using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Data.SqlClient;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>
    /// Data access that may run before anyone has logged in (it uses the administrative
    /// connection of the chosen company); dispose it to close the connection.
    /// </summary>
    public class DataAccess : IDisposable
    {
        private readonly SqlConnection conn;

        public DataAccess()
        {
            conn = new SqlConnection(ConnectionDbInfo.SaConnectionString);
            conn.Open();
        }

        public FunctionResponse SaveNewFiscalYear(FiscalYear fiscalYear)
        {
            try
            {
                conn.Execute("INSERT INTO PhiscalYear (PhiscalID, BeginDate, EndDate, FBDATE_BS, FEDATE_BS) VALUES (@PhiscalID, @BeginDate, @EndDate, @FBDATE_BS, @FEDATE_BS)", fiscalYear);
                return new FunctionResponse { status = "ok" };
            }
            catch (Exception ex)
            {
                return new FunctionResponse { status = "error", result = ex.GetBaseException().Message };
            }
        }

        public void Dispose()
        {
            conn.Dispose();
        }
    }
}
