/*
 * Creates the activity, row-change and print log tables that the other ActivityLog methods write
 * into, on the database of GlobalClass.DataConnectionString, skipping any table that already
 * exists.
 */
using Dapper;
using System.Data.SqlClient;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>The audit trail: who did what on which screen, which rows changed, what was printed.</summary>
    public static partial class ActivityLog
    {
        /// <summary>Creates the log tables where the database lacks them.</summary>
        public static void CreateLogTables()
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                conn.Open();
                // Each OBJECT_ID guard makes repeated calls harmless. The inserts that write these
                // tables leave out ID and the date column, so IDENTITY and the GETDATE default
                // fill them in.
                conn.Execute(@"
IF OBJECT_ID('tblUserActivityLog') IS NULL
    CREATE TABLE tblUserActivityLog (ID INT IDENTITY PRIMARY KEY, UNAME NVARCHAR(50), SESSIONID NVARCHAR(50), FORMNAME NVARCHAR(100),
        ACTION NVARCHAR(50), VCHRNO NVARCHAR(100), DESCRIPTION NVARCHAR(MAX), REMARKS NVARCHAR(MAX), LOGDATE DATETIME DEFAULT GETDATE());
IF OBJECT_ID('tblTransactionLog') IS NULL
    CREATE TABLE tblTransactionLog (ID INT IDENTITY PRIMARY KEY, UNAME NVARCHAR(50), TABLENAME NVARCHAR(100), ACTION NVARCHAR(50),
        ROWDATA NVARCHAR(MAX), LOGDATE DATETIME DEFAULT GETDATE());
IF OBJECT_ID('tblPrintLog') IS NULL
    CREATE TABLE tblPrintLog (ID INT IDENTITY PRIMARY KEY, VCHRNO NVARCHAR(50), DIVISION NVARCHAR(10), UNAME NVARCHAR(50),
        PHISCALID NVARCHAR(20), PRINTDATE DATETIME DEFAULT GETDATE());");
            }
        }
    }
}
