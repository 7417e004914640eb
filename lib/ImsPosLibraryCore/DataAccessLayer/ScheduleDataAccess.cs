/*
 * Keeps SCHEDULE: it lists schedules by name, adds or updates one in a transaction that also
 * writes the user activity log, and deletes one by id, turning the row count into a message.
 */
using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Reads and writes the schedules (SCHEDULE) that schemes are tied to.</summary>
    public class ScheduleDataAccess
    {
        public string ConnString { get; set; }

        public List<Schedule> GetScheduleList()
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.Query<Schedule>("SELECT * FROM SCHEDULE ORDER BY ScheduleName").ToList();
        }

        /// <summary>Adds the schedule under the next number (mode "add") or updates it by ScheduleId, and logs it.</summary>
        public FunctionResponse saveNewSchedule(RequstData<Schedule> request)
        {
            return Try.InTransaction(ConnString, (conn, tran) =>
            {
                Schedule s = request.data;
                if (request.mode == "add")
                {
                    // ScheduleId is text, so the maximum is taken over its integer value. Ids "3"
                    // and "10" give 11, where a text maximum would pick "3". The id is written
                    // back into request.data, so the log and the return value carry it.
                    s.ScheduleId = conn.ExecuteScalar<int>("SELECT ISNULL(MAX(CONVERT(INT, ScheduleId)), 0) + 1 FROM SCHEDULE", null, tran).ToString();
                    conn.Execute("INSERT INTO SCHEDULE (ScheduleId, ScheduleName, DateStart, DateEnd, TimeStart, TimeEnd, DayOfWeek) VALUES (@ScheduleId, @ScheduleName, @DateStart, @DateEnd, @TimeStart, @TimeEnd, @DayOfWeek)", s, tran);
                }
                else
                    conn.Execute("UPDATE SCHEDULE SET ScheduleName = @ScheduleName, DateStart = @DateStart, DateEnd = @DateEnd, TimeStart = @TimeStart, TimeEnd = @TimeEnd, DayOfWeek = @DayOfWeek WHERE ScheduleId = @ScheduleId", s, tran);
                // Logged in the same transaction, after the write, under the request's user,
                // session and mode.
                ActivityLog.SetUserActivityLog(request.requestUser, tran, request.requestSession, "Schedule Setup", request.mode, s.ScheduleName, s.ScheduleId);
                return s.ScheduleId;
            });
        }

        /// <summary>Deletes a schedule; result is the message to show.</summary>
        public FunctionResponse DeleteScheduleList(string scheduleId)
        {
            FunctionResponse response = Try.Run(() =>
            {
                using (var conn = new SqlConnection(ConnString))
                    return conn.Execute("DELETE FROM SCHEDULE WHERE ScheduleId = @scheduleId", new { scheduleId });
            });
            // Only a successful run has its row count turned into a message. Any other response is
            // returned as Try.Run built it.
            if (response.status == "ok")
                response.result = (int)response.result > 0 ? "Schedule deleted successfully." : "Schedule not found.";
            return response;
        }
    }
}
