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
    }
}
