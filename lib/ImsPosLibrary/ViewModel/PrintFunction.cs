using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibrary.ViewModel
{
    /// <summary>
    /// Prints a saved voucher with the print format saved for it (the PRINTFORMAT row named after
    /// the voucher prefix): the format's header and footer lines go round the bill that
    /// PrintRdlcHelper lays out.
    /// </summary>
    public static class PrintFunction
    {
        /// <summary>
        /// Shows the voucher, laid out with the format of <paramref name="voucherPrefix"/>, in a
        /// preview window to print from. An empty <paramref name="title"/> leaves the title to the
        /// format's own titles ("Invoice" when it has none); <paramref name="caption"/> is the copy caption.
        /// </summary>
        public static void PdfDesignerPrint(string vchrno, string division, string phiscalId, string voucherPrefix, string title, string caption)
        {
            Print(GlobalClass.GetVoucherType(voucherPrefix), vchrno, division, phiscalId, voucherPrefix, title, caption, true, "");
        }

        /// <summary>
        /// Prints the voucher with the format of its voucher type's prefix: at once to the named
        /// printer (the default one when empty), or in a preview window with <paramref name="preview"/>.
        /// </summary>
        public static void printDynamicBill(VoucherTypeEnum voucherType, string vchrno, string division, string phiscalId, bool preview = false, string printerName = "")
        {
            Print(voucherType, vchrno, division, phiscalId, GlobalClass.GetVoucherDefaultPrefix(voucherType), "", "", preview, printerName);
        }

        private static void Print(VoucherTypeEnum voucherType, string vchrno, string division, string phiscalId, string formatName, string title, string caption,
            bool preview, string printerName)
        {
            var bill = PrintRdlcHelper.Load(voucherType, vchrno, division, phiscalId);
            if (bill == null) return;
            var format = LoadFormat(formatName);
            if (string.IsNullOrEmpty(title) && !(format?.header?.titles.Any() ?? false))
                title = "Invoice";
            PrintRdlcHelper.Output(PrintRdlcHelper.Layout(bill, title, caption, false, format), formatName + " " + vchrno, printerName, preview);
        }

        /// <summary>The header and footer of the print format saved under a name, or null when there is none.</summary>
        private static TextPrinting LoadFormat(string vname)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                var row = conn.QueryFirstOrDefault<(string header, string footer)>("SELECT header, footer FROM PRINTFORMAT WHERE VNAME = @vname", new { vname });
                if (row.header == null && row.footer == null) return null;
                return new TextPrinting
                {
                    header = JsonConvert.DeserializeObject<Header>(row.header ?? ""),
                    footer = JsonConvert.DeserializeObject<Footer>(row.footer ?? "")
                };
            }
        }
    }
}
