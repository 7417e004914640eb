using Dapper;
using ImsPosLibraryCore.Helper;
using System.Data.SqlClient;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Data the voucher screens' import and delivery steps rely on.</summary>
    public class importExportDataAccess
    {
        /// <summary>The warehouse goods in delivery are kept in until delivered or cleared.</summary>
        private const string DefaultDeliveryWarehouse = "DefaultDeliveryWarehouse";

        /// <summary>Adds the delivery warehouse (ISDELWARE 1) to the current division when it has none of that name.</summary>
        public void CreateDefaultDeliveryWarehouse()
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                conn.Execute("IF NOT EXISTS (SELECT 1 FROM RMD_WAREHOUSE WHERE NAME = @NAME AND DIVISION = @DIVISION) " +
                    "INSERT INTO RMD_WAREHOUSE (NAME, DIVISION, ISDEFAULT, ISDELWARE, ISVIRTUAL) VALUES (@NAME, @DIVISION, 0, 1, 0)",
                    new { NAME = DefaultDeliveryWarehouse, GlobalClass.DIVISION });
            }
        }
    }
}
