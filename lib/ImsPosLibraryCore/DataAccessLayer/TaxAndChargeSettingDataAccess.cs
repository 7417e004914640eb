using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>The data of the tax and charges settings.</summary>
    public class TaxAndChargeSettingDataAccess
    {
        public string ConnString { get; set; }

        /// <summary>The active ledger accounts that are not parties, which taxes and charges may post to.</summary>
        public List<TAcList> getAccountOtherThanParty()
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.Query<TAcList>("SELECT * FROM RMD_ACLIST WHERE LEFT(ACID, 2) <> 'PA' AND TYPE = 'A'" + StaticCollection.accountActiveCondition + " ORDER BY ACNAME").ToList();
        }

        /// <summary>
        /// The rows of RMD_TAXCHARGES_CONFIG whose TYPEFLAG is the flag given (vat true: the VAT
        /// rows, "V") or any other, each with the account (ACID, ACNAME) its TRNAC posts to.
        /// </summary>
        public List<TaxChargesSetting> getTaxChargesSettings(bool vat)
        {
            string flag = vat ? "MI.TYPEFLAG = @TYPEFLAG" : "MI.TYPEFLAG <> @TYPEFLAG";
            using (var conn = new SqlConnection(ConnString))
                return conn.Query<TaxChargesSetting>("SELECT MI.ID, MI.PARTICULARS, MI.Caption, MI.RATE, MI.TRNAC, MI.TYPEFLAG, MI.DEFAULT_TRNAC, B.ACNAME, B.ACID " +
                    "FROM RMD_TAXCHARGES_CONFIG AS MI LEFT JOIN RMD_ACLIST AS B ON MI.TRNAC = B.ACID WHERE " + flag + " ORDER BY MI.ID", new { TYPEFLAG = "V" }).ToList();
        }

        /// <summary>
        /// Writes the accounts chosen (ACID, as TRNAC) for the rows, and the rates of the VAT
        /// rows, in one transaction.
        /// </summary>
        public FunctionResponse saveTaxChargesSettings(IEnumerable<TaxChargesSetting> vatRows, IEnumerable<TaxChargesSetting> otherRows)
        {
            return Try.InTransaction(ConnString, (conn, tran) =>
                conn.Execute("UPDATE RMD_TAXCHARGES_CONFIG SET RATE = @RATE, TRNAC = @ACID WHERE ID = @ID", vatRows, tran)
                + conn.Execute("UPDATE RMD_TAXCHARGES_CONFIG SET TRNAC = @ACID WHERE ID = @ID", otherRows, tran));
        }
    }
}
