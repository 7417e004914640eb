using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>
    /// Features that only some companies use, switched on by a column of the COMPANY row of the
    /// logged-in database (1 or true = on). A column the row lacks leaves its feature off. The row
    /// is read once per database.
    /// </summary>
    public static class CompanyWiseSetting
    {
        private static string _LoadedFor;
        private static bool _EnableSTRAdvertMode;

        /// <summary>
        /// Advertising mode: deliveries are sold as screen time, per screen (cost centre) and brand
        /// (COMPANY.EnableSTRAdvertMode).
        /// </summary>
        public static bool EnableSTRAdvertMode
        {
            get { Load(); return _EnableSTRAdvertMode; }
        }

        private static void Load()
        {
            if (_LoadedFor == GlobalClass.DataConnectionString)
                return;
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                var row = (IDictionary<string, object>)conn.QueryFirstOrDefault("SELECT TOP 1 * FROM COMPANY");
                var value = row?.FirstOrDefault(c => string.Equals(c.Key, nameof(EnableSTRAdvertMode), StringComparison.OrdinalIgnoreCase)).Value;
                _EnableSTRAdvertMode = value is bool b ? b : GParse.ToInteger(value) == 1;
            }
            _LoadedFor = GlobalClass.DataConnectionString;
        }
    }
}
