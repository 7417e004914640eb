using Dapper;
using ImsPosLibraryCore.Models;
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Globalization;

namespace ImsPosLibraryCore.Helper
{
    public static partial class GlobalClass
    {
        /// <summary>Raised when a static property a screen binds to (CurWarehouse, CurDivision, ...) changes.</summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        private static void OnStaticPropertyChanged(string propertyName)
        {
            StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(propertyName));
        }

        private static string _CurWarehouse;
        private static string _TerminalAccount;

        /// <summary>The warehouse new voucher lines go to (a WAREHOUSE NAME).</summary>
        public static string CurWarehouse
        {
            get { return _CurWarehouse; }
            set { _CurWarehouse = value; OnStaticPropertyChanged(nameof(CurWarehouse)); }
        }

        /// <summary>The sales terminal this program runs as; the computer's name unless set otherwise.</summary>
        public static string Terminal { get; set; } = Environment.MachineName;

        /// <summary>The cash account (ACID) of this terminal; the company's cash account when none is set.</summary>
        public static string TerminalAccount
        {
            get { return _TerminalAccount ?? GlobalSetting.CashAc; }
            set { _TerminalAccount = value; }
        }

        /// <summary>Switches the program to another division (branch).</summary>
        public static void SetCurrentDivision(TDivision division)
        {
            CurDivision = division;
            DIVISION = division.INITIAL;
            OnStaticPropertyChanged(nameof(CurDivision));
            OnStaticPropertyChanged(nameof(DIVISION));
        }

        /// <summary>The database server's clock (GETDATE()), so every terminal stamps vouchers alike.</summary>
        public static DateTime GetServerDate()
        {
            using (var conn = new SqlConnection(DataConnectionString))
            {
                return conn.ExecuteScalar<DateTime>("SELECT GETDATE()");
            }
        }

        public static DateTime ServerDate
        {
            get { return GetServerDate(); }
        }

        /// <summary>The server's time of day as the vouchers keep it, e.g. "02:05:09 PM".</summary>
        public static string ServerTime
        {
            get { return GetServerDate().ToString("hh:mm:ss tt", CultureInfo.InvariantCulture); }
        }

        /// <summary>Whether a SQL Server audit is running on the database server; false where it cannot be read.</summary>
        public static bool IsAuditEnabled
        {
            get
            {
                try
                {
                    using (var conn = new SqlConnection(DataConnectionString))
                    {
                        return conn.ExecuteScalar<int>("SELECT COUNT(*) FROM sys.server_audits WHERE is_state_enabled = 1") > 0;
                    }
                }
                catch (SqlException)
                {
                    return false;
                }
            }
        }
    }
}
