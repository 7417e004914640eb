using Dapper;
using ImsPosLibraryCore.Helper;
using Newtonsoft.Json;
using System.Data.SqlClient;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>The barcodes of items kept by barcode detail (vehicles and the like: each unit has its own code, colour and size).</summary>
    public class VehicleDataAccess
    {
        /// <summary>
        /// The item's barcodes as a JSON array of { SN, BCODE, COLOR, SIZE, Stock }, Stock being
        /// what is in stock under that barcode, for the barcode chooser.
        /// </summary>
        public string GetBarcodeListJson(string mcode)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                return JsonConvert.SerializeObject(conn.Query(@"SELECT ROW_NUMBER() OVER (ORDER BY B.BCODE) SN, B.BCODE, D.COLOR, D.SIZE, ISNULL(S.STOCK, 0) Stock
FROM BARCODE B LEFT JOIN BARCODE_DETAIL D ON D.MCODE = B.MCODE AND D.BARCODE = B.BCODE
OUTER APPLY (SELECT SUM(ISNULL(P.REALQTY_IN, 0) - ISNULL(P.REALQTY, 0)) STOCK FROM RMD_TRNPROD P WHERE P.MCODE = B.MCODE AND P.BC = B.BCODE) S
WHERE B.MCODE = @mcode", new { mcode }));
        }
    }
}
