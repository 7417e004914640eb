using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Reads and writes the items' division-wise rates (MENUITEM_DIVISIONWISE_RATE).</summary>
    public class DivisionWiseRateDataAccess
    {
        /// <summary>The items (TYPE 'A') that can be given a division-wise rate.</summary>
        public ObservableCollection<Product> GetMenuItems()
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                return new ObservableCollection<Product>(conn.Query<Product>("SELECT MCODE, MENUCODE, DESCA, BASEUNIT, RATE_A FROM MENUITEM WHERE TYPE = 'A' ORDER BY DESCA"));
        }

        /// <summary>The item's rate in the division, or null where it has none.</summary>
        public DivisionWiseRate GetRateFromDivisionWise(string mcode, string division)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                return conn.QueryFirstOrDefault<DivisionWiseRate>("SELECT MCODE MCode, DIVISION Division, RATE_A Rate_A, UNIT Unit FROM MENUITEM_DIVISIONWISE_RATE WHERE MCODE = @mcode AND DIVISION = @division", new { mcode, division });
        }

        /// <summary>Sets each rate in one transaction: an item's earlier rate in that division is replaced.</summary>
        public Task<FunctionResponse> Save(IEnumerable<DivisionWiseRate> rates)
        {
            List<DivisionWiseRate> list = rates.ToList();
            return Task.Run(() => Try.InTransaction(GlobalClass.DataConnectionString, (conn, tran) =>
            {
                conn.Execute("DELETE FROM MENUITEM_DIVISIONWISE_RATE WHERE MCODE = @MCode AND DIVISION = @Division", list, tran);
                conn.Execute("INSERT INTO MENUITEM_DIVISIONWISE_RATE (MCODE, DIVISION, RATE_A, UNIT) VALUES (@MCode, @Division, @Rate_A, @Unit)", list, tran);
                return list.Count;
            }));
        }
    }
}
