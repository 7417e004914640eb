/*
 * Imports recipes from a spreadsheet and writes a blank template for that spreadsheet.
 * ExecuteImports reads the rows, groups them by parent item into recipe headers and builds the
 * ingredient rows. After the user confirms, it passes each header to SaveRecord with its
 * ingredients, as long as the product code is known and no recipe is saved for it yet. SaveRecord
 * writes the header, the ingredients that have a matching yield row and the summed cost in one
 * transaction. ReceipeNotSaved carries the names of skipped parent items into the closing message,
 * and ExecuteDownload writes the column headers that the import reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using POS.Library;
using Convert = System.Convert;
using MessageBox = System.Windows.MessageBox;

namespace POS.ViewModel.Utilities
{
    public class ReceipeImportViewModel
    {
        /// <summary>
        /// SaveRecord fills this with the ingredients that passed its checks for the recipe being
        /// saved, and replaces it with a new list on each call.
        /// </summary>
        public List<ReceipeProd> ReceipeProdList { get; set; }

        /// <summary>
        /// ExecuteImports and SaveRecord set this to a parent item's description followed by a
        /// comma when that recipe or one of its ingredients is skipped; it is then prefixed and
        /// trimmed for the final message.
        /// </summary>
        public string ReceipeNotSaved;

        /// <summary>
        /// Entry point that runs the product list step and then the import.
        /// </summary>
        public void ImportReceipe()
        {
            LoadProductList();
            ExecuteImports();
        }

        #region Execution Process
        private void LoadProductList()
        {

        }

        public void ExecuteImports()
        {
            try
            {
                // A null table means no data was read, so the import stops before any prompt.
                var excelData = CsvToDataTable.getExcelDataToDataTable();
                if (excelData == null)
                {
                    return;
                }

                // Each row yields one ingredient: the CItem columns describe the ingredient and
                // PItemCode links it to its parent. The query is not materialized, so every
                // enumeration below projects fresh ReceipeProd objects from the rows.
                var recipeProd = (from i in excelData.AsEnumerable()
                                  select new ReceipeProd()
                                  {
                                      DESCA = CsvToDataTable.GetFieldValue(i, "CItemName", ""),
                                     
                                      QTY = Convert.ToDecimal(CsvToDataTable.GetFieldValue(i, "CItemQty", 0d)),
                                      BASEUNIT = CsvToDataTable.GetFieldValue(i, "CItemUnit", ""),
                                      MENUCODE = CsvToDataTable.GetFieldValue(i, "CItemCode", ""),
                                      ITEMCODE = CsvToDataTable.GetFieldValue(i, "PItemCode", ""),
                                      SubItem = CsvToDataTable.GetFieldValue(i, "SubItem", ""),
                                  });


                // Every row also carries its parent's code, name and factor, and grouping on all
                // three gives one header per parent; for example, three ingredient rows for parent
                // P1 with factor 1 give one ReceipeSetting. Rows with the same code but a
                // different name or factor give separate headers, and a missing factor defaults to
                // 1.
                var recipeSetting = new ObservableCollection<ReceipeSetting>(from i in excelData.AsEnumerable()
                                     select new ReceipeSetting()
                                     {

                                         DESCA = CsvToDataTable.GetFieldValue(i, "PItemName", ""),
                                         FACTOR = Convert.ToDecimal(CsvToDataTable.GetFieldValue(i, "PitemFactor", 1d)),
                                         MENUCODE = CsvToDataTable.GetFieldValue(i, "PItemCode", ""),

                                     })
                    .GroupBy(x => new { x.DESCA, x.FACTOR, x.MENUCODE })
                    .Select(x => new ReceipeSetting()
                    {
                        DESCA = x.Key.DESCA,
                        MENUCODE = x.Key.MENUCODE,
                        FACTOR = x.Key.FACTOR,
                    });




                // Nothing is written to the database unless the user answers Yes.
                if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    return;

                foreach (var item in recipeSetting)
                {
                    // Resolves the parent's MCODE from the cached product list by menu code; an
                    // unknown code leaves it null.
                    item.MCODE = StaticCollection.ProductList.FirstOrDefault(x => x.MENUCODE == item.MENUCODE)?.MCODE;

                    if (string.IsNullOrEmpty(item.MCODE)) { ReceipeNotSaved = item.DESCA + ","; continue; }

                    // A parent that already has a ReceipeMain row is skipped and not reported.
                    if (CheckReceipeExists(item.MCODE)) continue;

                    int a = 1;
                    var conList = new List<ReceipeProd>();

                    // An ingredient belongs to this header when its PItemCode equals the header's
                    // menu code, and SNO numbers the ingredients 1, 2, 3 in file order within the
                    // recipe.
                    foreach (var items in recipeProd.Where(x => x.ITEMCODE == item.MENUCODE))
                    {
                        var meta = StaticCollection.ProductList.FirstOrDefault(x => x.MENUCODE == items.MENUCODE);

                        items.SNO = a++;
                        items.RMCODE = meta?.MCODE;
                        // Uses the product's CRATE unless it is zero or the product is unknown,
                        // and PRATE_A otherwise; for example, CRATE 0 and PRATE_A 45 gives 45.
                        // Because of the first null-conditional check, meta.CRATE is read only
                        // when meta is not null.
                        items.RATE = (meta?.CRATE ?? 0) == 0 ? (meta?.PRATE_A ?? 0) : meta.CRATE;
                        // Replaces the description from the file with the product list's one, or
                        // with null when the code was not found.
                        items.DESCA = meta?.DESCA;
                        conList.Add(items);
                    }
                    SaveRecord(item, conList);
                }

                // Turns "Soup," into "Except Item Soup" for the success message.
                if (!string.IsNullOrEmpty(ReceipeNotSaved))
                {
                    ReceipeNotSaved="Except Item " + ReceipeNotSaved;
                    if(ReceipeNotSaved.EndsWith(",")) ReceipeNotSaved = ReceipeNotSaved.Substring(0, ReceipeNotSaved.Length - 1);
                }

                MessageBox.Show("Recipe Imported Successfully. "+ReceipeNotSaved, "Receipe Import", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;

            }
            catch (Exception ax)
            {
                MessageBox.Show(ax.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
           
        }

        /// <summary>
        /// Counts ReceipeMain rows for the product code; any count above zero means a recipe is
        /// already saved.
        /// </summary>
        private bool CheckReceipeExists(string MCODE)
        {
            using (var cn = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                return cn.ExecuteScalar<int>(@"SELECT COUNT(*) FROM ReceipeMain WHERE MCODE = @MCODE", new { MCODE }) > 0;
            }
        }

        /// <summary>
        /// Saves one recipe in a single transaction: a new entry number, an activity log entry, the
        /// ReceipeMain header, the accepted ReceipeProd rows and the MENUITEM cost. Errors are
        /// shown in a message box and not rethrown, so ExecuteImports goes on to the next recipe.
        /// </summary>
        private void SaveRecord(ReceipeSetting rItem, List<ReceipeProd> conList)
        {
            try
            {
                ReceipeProdList = new List<ReceipeProd>();
                using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    cn.Open();
                    using (SqlTransaction trn = cn.BeginTransaction())
                    {
                        try
                        {
                            // The entry number is the current maximum plus one, read inside the
                            // transaction; an empty table gives 1.
                            rItem.ENO = cn.ExecuteScalar<int>(@"SELECT ISNULL(MAX(ENO),0) + 1 ENO FROM RECEIPEMAIN", new { }, trn);
                            ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME, trn, Session.SessionId, "RECEIPE SETTING", "NEW", "", rItem.ENO.ToString());
                            foreach (var item in conList)
                            {


                                // An ingredient is dropped, and its parent noted in
                                // ReceipeNotSaved, when it has no product code, no SubItem or no
                                // MenuItem_Yield row for that pair. The recipe is still saved with
                                // the remaining ingredients.
                                if (string.IsNullOrEmpty(item.RMCODE))
                                {
                                    ReceipeNotSaved = rItem.DESCA + ",";
                                    continue;
                                }
                                if (string.IsNullOrEmpty(item.SubItem))
                                {
                                    ReceipeNotSaved = rItem.DESCA + ",";
                                    continue;
                                }
                                if (cn.ExecuteScalar<int>(@"select count(*) from MenuItem_Yield where mcode = @RMCODE and SubItem = @SubItem", new { item.RMCODE, item.SubItem }, trn) == 0)
                                {
                                    ReceipeNotSaved = rItem.DESCA + ",";
                                    continue;
                                }
                                // The count query above ensures a MenuItem_Yield row exists for
                                // this ingredient and SubItem pair before its yield is read.
                                item.Yield = cn.ExecuteScalar<decimal>(@"select yield from MenuItem_Yield where mcode = @RMCODE and SubItem = @SubItem", new { item.RMCODE, item.SubItem }, trn);


                                ReceipeProdList.Add(item);
                            }

                            // When every ingredient was dropped, no header or lines are written
                            // and the method returns before Commit, so the transaction is rolled
                            // back when it is disposed.
                            if (ReceipeProdList.Count == 0) return;
                            cn.Execute("INSERT INTO RECEIPEMAIN(ENO,FACTOR,MCODE) VALUES(@ENO,@FACTOR,@MCODE)", rItem, trn);
                            // ENO is set through conList; the accepted items in ReceipeProdList
                            // are the same objects, so they carry the new number into the insert.
                            conList.ForEach(x => { x.ENO = rItem.ENO; });
                            // Dapper runs this insert once for each item in the list.
                            cn.Execute("INSERT INTO RECEIPEPROD(ENO,RMCODE,QTY,SNO,IsTakeAwayItem,Yield,SubItem) VALUES(@ENO,@RMCODE,@QTY,@SNO,@IsTakeAwayItem,@Yield,@SubItem)", ReceipeProdList, trn);

                            // The recipe's cost is written back to MENUITEM.CRATE as the sum of
                            // the saved ingredients' AMOUNT values.
                            var amt = ReceipeProdList.Sum(x => x.AMOUNT);
                            cn.Execute("UPDATE MENUITEM SET CRATE = @CRATE where mcode =@MCODE", new { CRATE = amt, MCODE = rItem.MCODE }, trn);
                            // Commit runs only after all writes succeed; an exception before it
                            // reaches the catch below with nothing committed.
                            trn.Commit();

                        }
                        catch (Exception ax)
                        {
                            MessageBox.Show(ax.GetBaseException().Message, "Execution Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
            catch (Exception ax)
            {
                MessageBox.Show(ax.GetBaseException().Message, "Execution Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }



        #endregion

        #region Download Process

        /// <summary>
        /// Asks for a save path, writes a workbook with one header row naming the eight columns the
        /// import reads, then opens the file. Cancelling the dialog writes nothing.
        /// </summary>
        public void ExecuteDownload()
        {
            var sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.DefaultExt=".xlsx";
            sfd.Filter = "(.xlsx)|*.xlsx";
            var result=sfd.ShowDialog();
            if (result != true) return;
            XSSFWorkbook workbook = new XSSFWorkbook();
            ISheet excelSheet = workbook.CreateSheet("Sheet1");
            XSSFCellStyle cellStyle = (XSSFCellStyle)workbook.CreateCellStyle();
            XSSFDataFormat format = (XSSFDataFormat)workbook.CreateDataFormat();

            // "@" is Excel's text format, so values typed into the eight columns are kept as text.
            cellStyle.SetDataFormat(format.GetFormat("@"));
            excelSheet.SetDefaultColumnStyle(0, cellStyle);
            excelSheet.SetDefaultColumnStyle(1, cellStyle);
            excelSheet.SetDefaultColumnStyle(2, cellStyle);
            excelSheet.SetDefaultColumnStyle(3, cellStyle);
            excelSheet.SetDefaultColumnStyle(4, cellStyle);
            excelSheet.SetDefaultColumnStyle(5, cellStyle);
            excelSheet.SetDefaultColumnStyle(6, cellStyle);
            excelSheet.SetDefaultColumnStyle(7, cellStyle);



            // These header names must match the names read by ExecuteImports, including the casing
            // of PitemFactor.
            IRow headerRow = excelSheet.CreateRow(0);
            headerRow.CreateCell(0).SetCellValue("PItemCode");
            headerRow.CreateCell(1).SetCellValue("PItemName");
            headerRow.CreateCell(2).SetCellValue("PitemFactor");
            headerRow.CreateCell(3).SetCellValue("CItemCode");
            headerRow.CreateCell(4).SetCellValue("CItemName");
            headerRow.CreateCell(5).SetCellValue("CItemUnit");
            headerRow.CreateCell(6).SetCellValue("CItemQty");
            headerRow.CreateCell(7).SetCellValue("SubItem");



            using (FileStream stream = new FileStream(sfd.FileName, FileMode.Create))
            {
                workbook.Write(stream);

            }

            // Shell execution opens the saved file with the program associated with .xlsx.
            Process.Start(new ProcessStartInfo(sfd.FileName) { UseShellExecute = true });




        }


        #endregion



    }
}
