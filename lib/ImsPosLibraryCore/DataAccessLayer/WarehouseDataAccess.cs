using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Data.SqlClient;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Writes the warehouses (RMD_WAREHOUSE), each known by its NAME; each change is logged with the request's user and session.</summary>
    public class WarehouseDataAccess
    {
        public string ConnString { get; set; }

        /// <summary>Adds (mode "add") or updates the warehouse; status "ok", else "error" with the message.</summary>
        public FunctionResponse saveWarehouse(RequstData<TWarehouse> request)
        {
            TWarehouse w = request.data;
            return Try.Run(() =>
            {
                using (var conn = new SqlConnection(ConnString))
                {
                    conn.Open();
                    using (var tran = conn.BeginTransaction())
                    {
                        conn.Execute(request.mode == "add"
                            ? "INSERT INTO RMD_WAREHOUSE (NAME, DIVISION, ISDEFAULT, ISDELWARE, ISVIRTUAL, VIRTUAL_PARENT, ADDRESS, PHONE, REMARKS) VALUES (@NAME, @DIVISION, @ISDEFAULT, @ISDELWARE, @ISVIRTUAL, @VIRTUAL_PARENT, @ADDRESS, @PHONE, @REMARKS)"
                            : "UPDATE RMD_WAREHOUSE SET DIVISION = @DIVISION, ISDEFAULT = @ISDEFAULT, VIRTUAL_PARENT = @VIRTUAL_PARENT, ADDRESS = @ADDRESS, PHONE = @PHONE, REMARKS = @REMARKS WHERE NAME = @NAME", w, tran);
                        ActivityLog.SetUserActivityLog(request.requestUser, tran, request.requestSession, "Warehouse Setup", request.mode, "Warehouse " + w.NAME, w.NAME);
                        tran.Commit();
                        return w.NAME;
                    }
                }
            });
        }

        /// <summary>Deletes the warehouse; one that stock or vouchers still name is refused by the database (status "error").</summary>
        public FunctionResponse deleteWarehouse(string name)
        {
            return Try.Run(() =>
            {
                using (var conn = new SqlConnection(ConnString))
                    return conn.Execute("DELETE FROM RMD_WAREHOUSE WHERE NAME = @name", new { name });
            });
        }
    }
}
