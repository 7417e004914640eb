using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Data.SqlClient;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Writes the storage locations (LOCATION): locations, racks and shelves.</summary>
    public class LocationDataAccess
    {
        public string ConnString { get; set; }

        /// <summary>
        /// Adds the location (mode "add") or updates the selected one, whose NAME is the key, and
        /// logs it.
        /// </summary>
        public FunctionResponse saveLocation(RequstData<TLocation> request, Location selected)
        {
            return Try.InTransaction(ConnString, (conn, tran) =>
            {
                TLocation l = request.data;
                if (request.mode == "add")
                    conn.Execute("INSERT INTO LOCATION (NAME, ADDRESS, PHONE, REMARKS, ISDEFAULT, TYPE, PARENT, WAREHOUSE, DESCRIPTION) VALUES (@NAME, @ADDRESS, @PHONE, @REMARKS, @ISDEFAULT, @TYPE, @PARENT, @WAREHOUSE, @DESCRIPTION)", l, tran);
                else
                    conn.Execute("UPDATE LOCATION SET ADDRESS = @ADDRESS, PHONE = @PHONE, REMARKS = @REMARKS, ISDEFAULT = @ISDEFAULT, WAREHOUSE = @WAREHOUSE, DESCRIPTION = @DESCRIPTION WHERE NAME = @KEY",
                        new { l.ADDRESS, l.PHONE, l.REMARKS, l.ISDEFAULT, l.WAREHOUSE, l.DESCRIPTION, KEY = selected.NAME }, tran);
                ActivityLog.SetUserActivityLog(request.requestUser, tran, request.requestSession, "Location Setup", request.mode, l.TYPE + ": " + l.NAME, l.NAME);
                return l.NAME;
            });
        }

        /// <summary>Deletes the location; its items' mappings must be gone first (the database refuses otherwise).</summary>
        public FunctionResponse deleteLocation(Location location)
        {
            return Try.Run(() =>
            {
                using (var conn = new SqlConnection(ConnString))
                    return conn.Execute("DELETE FROM LOCATION WHERE NAME = @NAME", new { location.NAME });
            });
        }
    }
}
