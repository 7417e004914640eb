using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.ObjectModel;
using System.Data.SqlClient;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Reads and adds the voucher series (RMD_SEQUENCES) of a voucher type.</summary>
    public class ReadVoucherSeries
    {
        /// <summary>The series under the voucher type's main prefix, its main series among them.</summary>
        public ObservableCollection<VoucherSeries> GetSeriesList(VoucherTypeEnum voucherType)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                return new ObservableCollection<VoucherSeries>(conn.Query<VoucherSeries>(
                    "SELECT VNAME AS Prefix, VOUCHERTYPE AS VoucherMainPrefix, VOUCHERNAME, PHISCALID FROM RMD_SEQUENCES WHERE VOUCHERTYPE = @VTYPE",
                    new { VTYPE = GlobalClass.GetVoucherDefaultPrefix(voucherType) }));
            }
        }

        /// <summary>Adds a series under its main prefix for the current fiscal year.</summary>
        public void AddSeries(VoucherSeries series)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                conn.Execute("INSERT INTO RMD_SEQUENCES (VNAME, VOUCHERTYPE, VOUCHERNAME, PHISCALID) VALUES (@Prefix, @VoucherMainPrefix, @VOUCHERNAME, @PHISCALID)",
                    new { series.Prefix, series.VoucherMainPrefix, series.VOUCHERNAME, PHISCALID = GlobalClass.CurFiscalYear.PhiscalID });
            }
        }
    }
}
