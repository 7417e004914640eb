using Dapper;
using ImsPosLibraryCore.Helper;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>The saved vouchers a voucher screen offers for loading.</summary>
    public static class ListOfVouchers
    {
        /// <summary>
        /// The vouchers of a type (its VoucherTypeEnum name) stored under the type's main prefix whose
        /// number carries the series prefix, in a division (none: the current division) and the current
        /// fiscal year, the newest first.
        /// Each row has VCHRNO, VNO (the number as text), INITIAL (the division), TRNDATE and POST.
        /// </summary>
        public static Task<IEnumerable<dynamic>> getVouchers(string voucherType, string mainPrefix, string prefix, string division)
        {
            if (string.IsNullOrEmpty(division))
                division = GlobalClass.DIVISION;
            var table = TransactionTableResolver.GetPrimaryMain((VoucherTypeEnum)Enum.Parse(typeof(VoucherTypeEnum), voucherType));
            return Task.Run(() =>
            {
                using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    return conn.Query("SELECT VCHRNO, SUBSTRING(VCHRNO, LEN(@prefix) + 1, CHARINDEX('-', VCHRNO + '-') - LEN(@prefix) - 1) VNO, " +
                        "DIVISION INITIAL, TRNDATE, POST FROM " + table +
                        " WHERE VoucherType = @mainPrefix AND VCHRNO LIKE @pattern AND DIVISION = @division AND PhiscalID = @PhiscalID ORDER BY TRNDATE DESC, VCHRNO DESC",
                        new { prefix, mainPrefix, pattern = prefix + "[0-9]%", division, GlobalClass.CurFiscalYear?.PhiscalID });
                }
            });
        }
    }
}
