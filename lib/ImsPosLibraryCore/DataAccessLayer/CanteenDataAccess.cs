using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>
    /// Canteen billing: the kitchen orders (RMD_KOTMAIN/RMD_KOTPROD) of a day become one sales bill
    /// of that day, stored with VMODE 1, in the current division and fiscal year.
    /// </summary>
    public class CanteenDataAccess
    {
        private const string CanteenBills = "FROM RMD_TRNMAIN WHERE VMODE = 1 AND VoucherType = @Prefix AND DIVISION = @DIVISION AND PhiscalID = @PhiscalID";

        private object Key(DateTime? date = null)
        {
            return new { Prefix = GlobalClass.GetVoucherDefaultPrefix(VoucherTypeEnum.Sales), GlobalClass.DIVISION, GlobalClass.CurFiscalYear?.PhiscalID, date };
        }

        /// <summary>The day after the last canteen bill; the first day with orders when none is billed yet.</summary>
        public DateTime GetNextTrnDate()
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                var last = conn.ExecuteScalar<DateTime?>("SELECT MAX(TRNDATE) " + CanteenBills, Key());
                if (last.HasValue)
                    return last.Value.Date.AddDays(1);
                return (conn.ExecuteScalar<DateTime?>("SELECT MIN(TRNDATE) FROM RMD_KOTMAIN WHERE DIVISION = @DIVISION", Key()) ?? GlobalClass.ServerDate).Date;
            }
        }

        /// <summary>Whether the canteen bill of the day has been made.</summary>
        public bool CheckIfTransactionAlreadyExists(DateTime date)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                return conn.ExecuteScalar<int>("SELECT COUNT(*) " + CanteenBills + " AND CONVERT(DATE, TRNDATE) = CONVERT(DATE, @date)", Key(date)) > 0;
        }

        /// <summary>The items ordered on the day, one line per item and unit with the quantities summed, as outgoing sale lines.</summary>
        public IEnumerable<TrnProd> GetCanteenBillData(DateTime date)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                return conn.Query<TrnProd>(@"SELECT KP.MCODE, KP.MENUCODE, KP.ITEMDESC, KP.UNIT, KP.ALTUNIT, KP.RATE, KP.ALTRATE, KP.REALRATE, KP.REALRATE PRATE,
    SUM(KP.Quantity) Quantity, SUM(KP.REALQTY_IN) RealQty, SUM(KP.ALTQTY_IN) AltQty, SUM(KP.AMOUNT) AMOUNT, MI.VAT ISVAT, ISNULL(MI.HASSERVICECHARGE, 0) ISSERVICECHARGE
FROM RMD_KOTPROD KP
JOIN RMD_KOTMAIN KM ON KM.TABLENO = KP.TABLENO AND KM.DIVISION = KP.DIVISION
JOIN MENUITEM MI ON KP.MCODE = MI.MCODE
WHERE KP.DIVISION = @DIVISION AND CONVERT(DATE, KM.TRNDATE) = CONVERT(DATE, @date)
GROUP BY KP.MCODE, KP.MENUCODE, KP.ITEMDESC, KP.UNIT, KP.ALTUNIT, KP.RATE, KP.ALTRATE, KP.REALRATE, MI.VAT, MI.HASSERVICECHARGE", Key(date));
        }
    }
}
