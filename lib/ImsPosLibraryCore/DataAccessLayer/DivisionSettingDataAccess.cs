/*
 * Reads the rate groups and divisions for the division setup and adds, updates or deletes a
 * division. Each call opens its own connection from ConnString, which has no default here and must
 * be set first. A save writes the division row and its activity-log entry through the same
 * transaction. Only a save or delete that reports "ok" refreshes the shared division list, so
 * other screens see the change.
 */
using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Reads and writes the divisions (DIVISION) and the rate groups they may use.</summary>
    public class DivisionSettingDataAccess
    {
        public string ConnString { get; set; }

        /// <summary>
        /// Rate groups sorted by name, wrapped in an observable collection for binding to a
        /// selection list.
        /// </summary>
        public ObservableCollection<RateGroup_Master> getRateGroupList()
        {
            using (var conn = new SqlConnection(ConnString))
                return new ObservableCollection<RateGroup_Master>(conn.Query<RateGroup_Master>("SELECT * FROM RateGroup_Master ORDER BY RateGroupName"));
        }

        public List<TDivision> GetAllDivision()
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.Query<TDivision>("SELECT * FROM DIVISION ORDER BY NAME").ToList();
        }

        /// <summary>Adds (mode "add") or updates the division by INITIAL, logs it and has the shared division list read again.</summary>
        public FunctionResponse SaveDivision(RequstData<TDivision> request)
        {
            FunctionResponse response = Try.InTransaction(ConnString, (conn, tran) =>
            {
                TDivision d = request.data;
                // Any mode other than "add" runs the update. INITIAL is the update's key, so a
                // division's initial cannot be changed here, and an initial with no row updates
                // nothing.
                conn.Execute(request.mode == "add"
                    ? "INSERT INTO DIVISION (INITIAL, NAME, COMADD, ACID, TransferInAC, RATEGROUPID, TransferOutAC, IsBranchOnCentralServer) VALUES (@INITIAL, @NAME, @COMADD, @ACID, @TransferInAC, @RATEGROUPID, @TransferOutAC, @IsBranchOnCentralServer)"
                    : "UPDATE DIVISION SET NAME = @NAME, COMADD = @COMADD, ACID = @ACID, TransferInAC = @TransferInAC, RATEGROUPID = @RATEGROUPID, TransferOutAC = @TransferOutAC, IsBranchOnCentralServer = @IsBranchOnCentralServer WHERE INITIAL = @INITIAL", d, tran);
                // The log entry is written through the same transaction, so it is committed
                // together with the division row.
                ActivityLog.SetUserActivityLog(request.requestUser, tran, request.requestSession, "Division Setup", request.mode, d.NAME, d.INITIAL);
                return d.INITIAL;
            });
            // A failed save leaves the cached division list as it was.
            if (response.status == "ok")
                StaticCollection.Refresh("division");
            return response;
        }

        /// <summary>Deletes the division; the database refuses while anything refers to it.</summary>
        public FunctionResponse DeleteDivision(string initial)
        {
            FunctionResponse response = Try.Run(() =>
            {
                using (var conn = new SqlConnection(ConnString))
                    return conn.Execute("DELETE FROM DIVISION WHERE INITIAL = @initial", new { initial });
            });
            if (response.status == "ok")
                StaticCollection.Refresh("division");
            return response;
        }
    }
}
