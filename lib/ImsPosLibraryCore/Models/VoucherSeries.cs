using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A voucher series of the RMD_SEQUENCES table: its own prefix (VNAME) within the voucher
    /// type's main prefix (VOUCHERTYPE).
    /// </summary>
    public class VoucherSeries
    {
        public string Prefix { get; set; }
        public string VoucherMainPrefix { get; set; }
        public string VOUCHERNAME { get; set; }
        public string PHISCALID { get; set; }

        public VoucherSeries()
        {
        }

        /// <summary>The main series of a voucher type, under the type's default prefix.</summary>
        public VoucherSeries(VoucherTypeEnum voucherType)
        {
            VoucherMainPrefix = GlobalClass.GetVoucherDefaultPrefix(voucherType);
        }
    }
}
