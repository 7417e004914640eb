using Dapper;
using Newtonsoft.Json;
using System.Data.SqlClient;

namespace ImsPosLibraryCore.Helper
{
    public static partial class ActivityLog
    {
        /// <summary>What was done to the rows LogTransaction records.</summary>
        public enum LogActionType { Delete, DELETE, EDIT, UPDATE, updateAction }

        /// <summary>
        /// Records a user's action on a screen (tblUserActivityLog) inside the caller's transaction,
        /// so it is kept only if the change it describes is.
        /// </summary>
        public static void SetUserActivityLog(string uname, SqlTransaction transaction, string sessionId, string formName, string action,
            string description, string vchrno, string remarks = "")
        {
            transaction.Connection.Execute(InsertActivity, new { uname, sessionId, formName, action, vchrno, description, remarks }, transaction);
        }

        /// <summary>Records a user's action on a screen (tblUserActivityLog) on a connection of its own.</summary>
        public static void SetUserActivityLog(string uname, string connectionString, string sessionId, string formName, string action,
            string description, string vchrno, string remarks = "")
        {
            using (var conn = new SqlConnection(connectionString))
            {
                conn.Execute(InsertActivity, new { uname, sessionId, formName, action, vchrno, description, remarks });
            }
        }

        private const string InsertActivity = @"INSERT INTO tblUserActivityLog (UNAME, SESSIONID, FORMNAME, ACTION, VCHRNO, DESCRIPTION, REMARKS)
VALUES (@uname, @sessionId, @formName, @action, @vchrno, @description, @remarks)";

        /// <summary>
        /// Keeps the rows of a table that are about to change (tblTransactionLog, as JSON): the
        /// rows of tableName that the condition (an SQL WHERE clause) selects, read inside the
        /// caller's transaction when one is given.
        /// </summary>
        public static void LogTransaction(string uname, string tableName, LogActionType action, string condition, SqlTransaction transaction = null)
        {
            var conn = transaction?.Connection ?? new SqlConnection(GlobalClass.DataConnectionString);
            try
            {
                var rows = conn.Query("SELECT * FROM " + tableName + " WHERE " + condition, null, transaction);
                conn.Execute("INSERT INTO tblTransactionLog (UNAME, TABLENAME, ACTION, ROWDATA) VALUES (@uname, @tableName, @action, @rowData)",
                    new { uname, tableName, action = action.ToString().ToUpperInvariant(), rowData = JsonConvert.SerializeObject(rows) }, transaction);
            }
            finally
            {
                if (transaction == null)
                    conn.Dispose();
            }
        }

        /// <summary>Records one print of a voucher (tblPrintLog); GlobalClass.GetReprintCaption counts them.</summary>
        public static void SavePrintLog(string vchrno, string division, string uname, string phiscalId)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                conn.Execute("INSERT INTO tblPrintLog (VCHRNO, DIVISION, UNAME, PHISCALID) VALUES (@vchrno, @division, @uname, @phiscalId)",
                    new { vchrno, division, uname, phiscalId });
            }
        }
    }
}
