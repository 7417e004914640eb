/*
 * Loads today's invoice lines from SQL Server on a background task and reshapes them into a date,
 * party and brand hierarchy exposed through ItemsList. The constructor starts the load at once.
 * IsLoading brackets the work, and ItemsList is cleared first so the view never shows an earlier
 * result while loading. Errors are reported in a message box instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Dapper;
using System.Data.SqlClient;
using System.Data;
using System.Runtime.CompilerServices;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;

namespace POS.Controls
{
    internal class vmSTRPopDownloadReport : BaseViewModel
    {
        private IEnumerable<STRPopModel> _itemsList;
        public IEnumerable<STRPopModel> ItemsList
        {
            get => _itemsList;
            set
            {
                _itemsList = value;
                // The property name is passed as a string, so it must be kept in step with the
                // property if renamed.
                OnPropertyChanged("ItemsList");
            }
        }

        public vmSTRPopDownloadReport()
        {
            // RefreshDetails never reads its argument, so null is enough here.
            RefreshDetails(null);
        }

        private void RefreshDetails(object obj)
        {
            IsLoading = true;
            ItemsList = null;
            // The query and reshaping run on a thread-pool thread, so ItemsList and IsLoading are
            // assigned from that thread.
            Task.Run(async () =>
            {
                try
                {
                    using (var cnMain = new SqlConnection(ConnectionDbInfo.ConnectionString))
                    {
                        // Rows are dynamic, so the column aliases here are the member names read
                        // below, and a renamed alias fails only at runtime.
                        var Data = await cnMain.QueryAsync(@"SELECT M.TRNDATE TDate, A.ACCODE PartyCode, A.ACNAME PartyName, I.MENUCODE BrandCode, I.DESCA BrandName, P.Quantity TotalDuration, P.Rate " +
                          "  FROM INVMAIN M JOIN INVPROD P ON M.VCHRNO = P.VCHRNO\r\n" +
                          "JOIN RMD_ACLIST A ON M.TRNAC = A.ACID\r\n" +
                          "JOIN MENUITEM I ON P.MCODE = I.MCODE\r\n" +
                          "WHERE M.TRN_DATE = @TDate AND P.ADDTIONALROW = 0\r\n" +
                          "ORDER BY TDate, PartyName, BrandName", new { TDate = DateTime.Today });

                        // Rows (today,P1,B1), (today,P1,B2), (today,P2,B1) give one date entry
                        // holding P1 with two brands and P2 with one. Each party's name comes from
                        // its first row. The nested sequences are deferred and refilter Data on
                        // every enumeration.
                        ItemsList = Data.GroupBy(x => x.TDate).Select(x => new STRPopModel
                        {
                            TDate = x.Key,
                            PartyDetails = Data.Where(y => y.TDate == x.Key).GroupBy(y => y.PartyCode).Select(y => new STRPartyDetail
                            {
                                PartyCode = y.Key,
                                PartyName = y.First().PartyName,
                                BrandDetails = Data.Where(z => z.TDate == x.Key && z.PartyCode == y.Key).Select(z => new STRBrandDetail
                                {
                                    BrandCode = z.BrandCode,
                                    BrandName = z.BrandName,
                                    Rate = z.Rate,
                                    TotalDuration = z.TotalDuration,
                                })
                            })
                        });
                    }
                }
                catch (Exception ex)
                {
                    // On failure ItemsList stays null from the reset above.
                    MessageBox.Show(ex.Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                finally
                {
                    // Runs after success or failure, so the loading flag is always cleared.
                    IsLoading = false;
                }
            
            });
        }

    }
}
