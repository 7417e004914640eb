/*
 * Reads and writes print-format rows in the printformat table through Dapper. Each method opens
 * and disposes its own SqlConnection, built from the connection string held in the field. Formats
 * are keyed by vname: SaveFormat looks the name up through GetPrintformatName, then inserts a new
 * row or updates the existing one. GetHeadersInfo turns each stored header into JSON tokens.
 * GetAnyOneVoucherNumber fetches a single voucher number from RMD_TRNPROD.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using System.Data.SqlClient;


using ImsPosLibraryCore.Models;
using Newtonsoft.Json.Linq;
using ImsPosLibraryCore.Helper;
using ImsPosLibrary.Helpers;

namespace POS.PrintFormatInterface
{
    public class DataAccessForPrintFormat : BaseViewModel
    {
        /// <summary>
        /// Read once, when the instance is created, so a later change to
        /// ConnectionDbInfo.ConnectionString does not reach an existing instance.
        /// </summary>
        string ConnectionString = ConnectionDbInfo.ConnectionString;

        public void SaveFormatName(string Formatname, int paperwidth)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
               
                // The insert is positional, so values follow the table's column order. It puts
                // empty strings in the three positions that SaveFormat fills with header, table
                // and footer, and stores a null name as an empty string.
                conn.Execute(@"insert into printformat  values (@Formatname,0,@paperwidth,'','','',0,null)",
                    new { Formatname = Formatname ?? string.Empty, paperwidth });
            }
        }
        public List<Format> GetPrintformatName()
        {
            List<Format> Items = new List<Format>();
            List<Format> Printformatnames;
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                 // Format has matching properties only for vname and paperwidth, so Dapper leaves
                 // the header column unmapped. Rows come back in whatever order the server
                 // returns, since there is no ORDER BY.
                 Printformatnames = new List<Format>(conn.Query<Format>(@"SELECT vname,paperwidth,header FROM PRINTFORMAT"));


            }
            foreach (var printformatname in Printformatnames)
            {

                Items.Add(printformatname);
            }

            return Items;

        }
        public string GetAnyOneVoucherNumber()
        {
            string VoucherNumber ;
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                // With no ORDER BY the row returned is arbitrary, and an empty table gives null.
                VoucherNumber = conn.ExecuteScalar<string>("SELECT top 1 vchrno FROM RMD_TRNPROD");
               
            }
            return VoucherNumber;

        }
        /// <summary>
        /// Adds three tokens per row in the order titles, multiTextLines, multiColumnLines, so two
        /// rows give six entries. A missing key adds null, as does a null or blank header such as
        /// the empty string saved by SaveFormatName; any other header that is not JSON makes JObject.Parse throw.
        /// </summary>
        public List<JToken> GetHeadersInfo()
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                List<string> _header = conn.Query<string>(@"select header from printformat").ToList();
                List<JToken> _list = new List<JToken>();
                foreach (var item in _header)
                {
                    var _json = string.IsNullOrWhiteSpace(item) ? new JObject() : JObject.Parse(item);
                    var _title = _json["titles"];
                    var _multitext = _json["multiTextLines"];
                    var _multicolumn = _json["multiColumnLines"];
                    _list.Add(_title);
                    _list.Add(_multitext);
                    _list.Add(_multicolumn);
                }
                return _list;
            }

        }
        public FunctionResponse SaveFormat(string titleinfo, string tableinfo, string footerinfo, string formatname, int paperwidth)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                // Loads every format over a separate connection just to test whether the name
                // exists. The match is an exact, case-sensitive string comparison.
                var names = GetPrintformatName();
                var selectedone = names.FirstOrDefault(x => x.vname == formatname);
                var parameters = new
                {
                    formatname = formatname ?? string.Empty,
                    paperwidth,
                    titleinfo = titleinfo ?? string.Empty,
                    tableinfo = tableinfo ?? string.Empty,
                    footerinfo = footerinfo ?? string.Empty
                };
                if (selectedone == null)
                {
                  
                    conn.Execute(@"insert into printformat values (@formatname,0,@paperwidth,@titleinfo,@tableinfo,@footerinfo,0,null)", parameters);
                    return new FunctionResponse { status = "ok" };
                }
                else
                {
                    // Updates every row whose VNAME equals the name and leaves the name unchanged.
                    // Both branches report "ok", and database errors surface as exceptions rather
                    // than as a failed status.
                    conn.Execute(@"update PrintFormat set paperwidth = @paperwidth,header = @titleinfo,[table] = @tableinfo,footer = @footerinfo where VNAME = @formatname;", parameters);

                    return new FunctionResponse { status = "ok" };

                }

            }



        }

    }


}
