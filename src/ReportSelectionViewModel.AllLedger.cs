/*
 * Exports the ledger of each type 'A' account to a text file by paging the account list three at a
 * time and starting the ledger stored procedure for each page at once, each on its own connection.
 * Batches finish in any order, each adds its share to ProgressValue, and their rows are merged
 * back in page order before writing. A failed batch is recorded in errorString and left out of the
 * file rather than stopping the export. For the Voucher Book report, the voucher-type option is
 * also wired so that changing it reloads VOUCHERTYPELIST.
 */
using Dapper;
using ExtendedComboBox;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace POS
{
    public partial class ReportSelectionViewModel : BaseViewModelWithTree
    {
        public async Task LoadAllLedger(string filename)
        {
            this.ProgressValue = decimal.Zero;
            try
            {
                var start = 0;
                // Page size; the loop ends after the first page that returns fewer rows than this.
                var rows = 3;
                // Seed large enough to enter the loop; each pass replaces it with the row count of
                // the page just read.
                var totalRows = 10000000;
                var loop = 0;

                var opt = GenerateParameters();
                var querystring = opt.Item1;
                Dictionary<string, object> dictq = opt.Item2;
                using (SqlConnection con = new SqlConnection(ImsPosLibraryCore.Helper.ConnectionDbInfo.ConnectionString))
                {

                    //task callback
                    var queryManyTask = new List<Task<Resultset>>();

                    var query = "";
                    int lenAcids = 0;
                    while (totalRows >= rows)
                    {

                        // The windowed count repeats the total number of type 'A' accounts on
                        // every row, which gives the denominator for progress.
                        query = string.Format("select acid,count(acid) over (partition by type) totalAcids from RMD_ACLIST where type='A' order by acname, acid offset {0} rows fetch next {1} rows only", start.ToString(), rows);
                        loop += 1;

                        var listAcids = con.Query(query);
                        totalRows = listAcids.Count();
                        start = start + rows;
                        string acids = "";
                        foreach (dynamic item in listAcids)
                        {
                            acids = (acids == "" ? acids : acids + ",") + item.acid;
                            lenAcids = GParse.ToInteger(item.totalAcids);
                        }
                        // Each batch's share of the bar, e.g. 3 rows of 300 accounts gives 1, so
                        // all batches together add up to about 100.
                        var progressPercent = (decimal)totalRows / (decimal)lenAcids * 100;
                        //success getting acids
                        dictq["@SELECTEDACIDLIST"] = acids;
                        dictq["@PLEDGER_ACID"] = "";
                        dictq["@CHK_MULTILEDGER"] = 1;
                        var dynq = new DynamicParameters(dictq);
                        // Not awaited here, so this page's stored procedure runs while the next
                        // page of accounts is fetched.
                        queryManyTask.Add(LoadMultiLedgerAsync(querystring, dynq, loop, acids, progressPercent));
                    }

                    var proc = await Task.WhenAll(queryManyTask);//get result;
                    // Restores page order, so the file follows the account-name paging order.
                    var filterResultset = proc.OrderBy(x => x.batchno);//sort
                    var bufferMerge = new List<object>();
                    foreach (var item in filterResultset)
                    {
                        // A null result marks a batch whose query threw; its rows are skipped.
                        if (item != null && item.result != null)
                            bufferMerge.AddRange(item.result);
                    }
                    using (TextWriter tw = File.CreateText(filename))
                    {
                        DapperHelper.DapperQueryToTextWriter(bufferMerge, tw);
                    }

                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Pairs a batch number with its rows so results can be reordered; result is null when the
        /// batch failed.
        /// </summary>
        public class Resultset
        {
            public int batchno { get; set; }
            public IEnumerable<object> result { get; set; }
        }
        public async Task<Resultset> LoadMultiLedgerAsync(string storeProcedure, DynamicParameters d, int batchno, string acids = "", decimal progressPercent = 0)
        {
            try
            {
                // Each batch opens its own connection because several run at the same time; the
                // timeouts allow long ledger queries.
                using (SqlConnection con = new SqlConnection(ImsPosLibraryCore.Helper.ConnectionDbInfo.ConnectionString + ";Connection Timeout=1000"))
                {
                    var result = await con.QueryAsync<dynamic>(storeProcedure, d, commandTimeout: 1000, commandType: CommandType.StoredProcedure);
                    // Progress advances as each batch completes, in whatever order they finish.
                    ProgressValue = ProgressValue + progressPercent;
                    return new Resultset { batchno = batchno, result = result };
                    
                }
            }
            catch (Exception ex)
            {
                // The error is kept and a null result returned, so one failed batch does not fault
                // Task.WhenAll for the rest.
                this.errorString = this.errorString + string.Format("batch: {0}, Acids:{1}; error:{2}", batchno, acids, ex.Message);
                return new Resultset { batchno = batchno, result = null };
            }

        }







        public void SetPropertyChanged()
        {

            //bind event;
            if (_ReportName == "Voucher Book")
            {

                // If the OPT_VTYPE parameter or its options are absent, nothing is bound.
                var vType = OptParams.FirstOrDefault(x => x.Name == "OPT_VTYPE")?.Options?.FirstOrDefault();
                if (vType != null)
                {
                    vType.PropertyChanged += Opt_PropertyChanged;
                    // Called once directly so the list matches the option's current state before
                    // any change.
                    Opt_PropertyChanged(vType, new PropertyChangedEventArgs("Checked"));
                }

            }

        }
        /// <summary>
        /// Does not check the property name, so any change on the option reruns the query.
        /// </summary>
        void Opt_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RptOption rptOption = sender as RptOption;
            // RV only when the option's value is RV and it is checked; any other state queries PV.
            string VType = (rptOption.Value == "RV" && rptOption.Checked == 1) ? "RV" : "PV";
            using (SqlConnection con = new SqlConnection(ImsPosLibraryCore.Helper.ConnectionDbInfo.ConnectionString))
            {
                VOUCHERTYPELIST = con.Query<string>("SELECT DISTINCT TRNMODE FROM ACCMAIN WHERE VoucherType = @VTYPE", new { VTYPE = VType }).ToObservableCollection();

            }
        }


    }
}
