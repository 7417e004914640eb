/*
 * Builds a TextPrinting layout for a voucher by reading a named print format from the printformat
 * table and deserializing its stored header, footer and optional table JSON. It also runs the
 * getPrintFormat stored procedure, reads its three result sets in order, and adds an
 * amount-in-words entry and a copy caption to the first row of the first set. setCompanyInfoParam
 * gathers company details into a name-to-value dictionary. generateTable turns rows into
 * string-valued objects holding only the columns that a table layout names.
 */
using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;

using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;

namespace POS.PrintFormatInterface
{
    public class PrintFormatWithoutReplacement
    {
        public  TextPrinting getRawPrintFormat(string ConnStr,VoucherTypeEnum vtype,string vchrno,string division,string phiscalid,string vname,string title,string caption )
        {
            var paperwidth =0;
            var header = "";
            var footer = "";
            TableText frmtTable=null;
            var strTableText="";
            using (var cnn = new SqlConnection(ConnStr))
            {
                TextPrinting print = new TextPrinting();
                // If no row matches vname, the layout values stay empty: blank header and footer
                // text, a paper width of 0 and no table.
                var frmt = cnn.Query("select * from printformat where vname=@vname", new { vname = vname }).FirstOrDefault();
                if (frmt != null)
                {
                    header = frmt.header;
                    footer = frmt.footer;
                    paperwidth = frmt.paperwidth;
                    strTableText= frmt.table;
                }
                var param= setCompanyInfoParam(ConnStr);
                param.Add("billtitle", title);
                var data = cnn.QueryMultiple("getPrintFormat", new { vchrno = vchrno, division = division, phiscalid = phiscalid }, commandType: CommandType.StoredProcedure);
                if (data != null)
                {
                    // Dapper grid readers must be read in the order the procedure returns its
                    // result sets, so the first, second and third Read calls always map to main,
                    // bank and a third set.
                    var main = data.Read(true);
                    var bank = data.Read(true).ToList();
                    data.Read(true).ToList();

                    // Dapper rows can be cast to IDictionary; the cast yields null when the first
                    // result set is empty, and the block below is then skipped.
                    var dic = ((IDictionary<string, object>)main.FirstOrDefault());
                    if (dic != null)
                    {

                    var keys = dic.Keys.ToArray();
                    // The value is picked by position, so it depends on the column order of the
                    // procedure's first result set.
                    var word = dic[keys[11]];
                    // The database function dbo.Num_ToWords converts the value, which is then
                    // wrapped as "Rs. " plus the words plus " only".
                    var netinwords = "Rs. " + cnn.ExecuteScalar("SELECT dbo.Num_ToWords(@word)", new { word = word }) + " only";
                    dic.Add("netamountinwords", netinwords);
                    dic.Add("copy_of_original", caption);
                    }
                    if (!string.IsNullOrEmpty(strTableText)) { 
                    frmtTable = JsonConvert.DeserializeObject<TableText>(strTableText);
                    // Round-tripping the rows through JSON turns them into plain dynamic objects
                    // that can be ordered by their sno member.
                    var list = JsonConvert.DeserializeObject<List<dynamic>>(JsonConvert.SerializeObject(bank)).OrderBy(x => x.sno).ToList();
                    }
                }
                print.paperwidth = paperwidth;
                print.header = JsonConvert.DeserializeObject<Header>(header);
                print.footer = JsonConvert.DeserializeObject<Footer>(footer);
                print.table = frmtTable;

                return print;
            }
        }
        private Dictionary<string, object> setCompanyInfoParam(string ConnStr)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            var comapnyInfo = ImsPosLibraryCore.Helper.GlobalSetting.GetCompany(ConnStr);

            param.Add("company", comapnyInfo.NAME);
            param.Add("Address", comapnyInfo.ADDRESS);
            param.Add("telA", comapnyInfo.TELA);
            param.Add("telB", comapnyInfo.TELB);
            param.Add("VAT", comapnyInfo.VAT);
            param.Add("email", comapnyInfo.EMAIL);
            param.Add("website", comapnyInfo.WEBSITE);
            param.Add("fax", comapnyInfo.FAX);
            param.Add("fiscalyear", comapnyInfo.PhiscalID);
            return param;
        }

        /// <summary>
        /// For each data row, copies each column named in table.headercolumns as a string, using ""
        /// for nulls, then wraps the row in MyDynObject. It returns null if either argument is
        /// null.
        /// </summary>
        private dynamic generateTable(dynamic data, dynamic table)
        {
            if (data == null || table == null)
                return null;

            List<object> result = new List<object>();

            foreach (var item in data)
            {
                IDictionary<string, object> a = (IDictionary<string, object>)item;

                var exdyn = new ExpandoObject();
                Dictionary<string, object> row = new Dictionary<string, object>();

                foreach (var header in table.headercolumns)
                {
                    row.Add(header.name.ToString(), a[header.name.ToString()] != null ? a[header.name.ToString()].ToString() : "");
                }

                dynamic aa = new MyDynObject(row);

                result.Add(aa);
                JsonConvert.SerializeObject(result);
            } 

            return result;
        }
    }
}
