using Dapper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.Helper
{
    public static class Extensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }

        /// <summary>The BS date of an AD date, as GlobalClass.GetBSDate.</summary>
        public static string GetBSDate(this DateTime adDate)
        {
            return GlobalClass.GetBSDate(adDate);
        }

        /// <summary>The AD date of a BS date text, as GlobalClass.GetAdDate; null when it is not a date.</summary>
        public static DateTime? GetAdDate(this string bsDate)
        {
            return GlobalClass.GetAdDate(bsDate);
        }

        /// <summary>Whether the value is of a numeric type (integer, floating or decimal); text never is.</summary>
        public static bool IsNumericType(this object value)
        {
            switch (Convert.GetTypeCode(value))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32:
                case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64: case TypeCode.Single: case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Whether a PDF design is set up for a voucher prefix: a PRINTFORMAT row named after the
        /// prefix with printType PDF and a design in pdfData. Status "ok" (result: the design),
        /// "notfound", or "error" (result: the message).
        /// </summary>
        public static FunctionResponse ValidateInPdfPrintConfig(this string connectionString, string voucherPrefix)
        {
            try
            {
                using (var conn = new SqlConnection(connectionString))
                {
                    var design = conn.ExecuteScalar<string>(
                        "SELECT TOP 1 pdfData FROM PRINTFORMAT WHERE VNAME = @voucherPrefix AND UPPER(printType) = 'PDF' AND ISNULL(pdfData, '') <> ''",
                        new { voucherPrefix });
                    return design == null
                        ? new FunctionResponse { status = "notfound", result = "No PDF print design for " + voucherPrefix + "." }
                        : new FunctionResponse { status = "ok", result = design };
                }
            }
            catch (SqlException ex)
            {
                return new FunctionResponse { status = "error", result = ex.Message };
            }
        }

        /// <summary>
        /// Adds a discontinued account to an account list (which holds active accounts only) when a
        /// loaded voucher refers to it, so the voucher still shows its account.
        /// </summary>
        public static void CheckDiscontinuedAccount(this IList<TAcList> list, string acid)
        {
            if (list == null || string.IsNullOrEmpty(acid) || list.Any(x => x.ACID == acid)) return;
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                var account = conn.QueryFirstOrDefault<TAcList>("SELECT * FROM RMD_ACLIST WHERE ACID = @acid", new { acid });
                if (account != null) list.Add(account);
            }
        }

        /// <summary>Takes the discontinued accounts that CheckDiscontinuedAccount added out of the list again.</summary>
        public static void RemoveDiscontinuedAccount(this IList<TAcList> list)
        {
            foreach (var account in list.Where(x => x.ISACTIVE == 0).ToList())
                list.Remove(account);
        }
    }
}
