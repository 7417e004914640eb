/*
 * Extends the discount-setting view model to edit, save, import and template the A rate of menu
 * items. Edits on a Product raise property changes that keep RATE_A (net) and PRERATE (gross,
 * VAT-inclusive when VAT is 1) in step and flag the row. UpdateProduct then writes flagged item
 * rows to MENUITEM through one shared SqlCommand, recursing into group nodes. ExecuteImport
 * rebuilds oMenuitemlist from a sheet with ItemCode and Rate columns, matched by MENUCODE, and
 * ExecuteDownload writes an empty template with those two headers.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using POS.Library;
using System.Windows;
using System.Diagnostics;
using ImsPosLibrary.Helpers;

namespace POS.ViewModel
{
    public class RateSettingViewModel : DiscountSettingViewModel
    {
        public RelayCommand DownloadCommand
        {
            // Each read of the property builds a new RelayCommand bound to ExecuteDownload.
            get { return new RelayCommand(ExecuteDownload); }
        }

        protected override void UpdateProduct(Product mi, SqlCommand cmdsave)
        {
            try
            {
                // Only flagged items of TYPE "A" are written; "G" nodes recurse into their
                // children, and any other type is skipped.
                if (mi.RowChanged >= 1 && mi.TYPE == "A")
                {
                    ActivityLog.LogTransaction(GlobalClass.CurUser.UNAME, "MENUITEM", ActivityLog.LogActionType.updateAction, " MCODE = '" + mi.MCODE + "'");
                    cmdsave.CommandText = "UPDATE MENUITEM SET RATE_A = @RATE_A, STAMP = CONVERT(FLOAT, GETDATE()) WHERE MCODE = @MCODE";
                    // The command object is shared across recursive calls, so parameters are
                    // cleared before and after use to keep earlier ones from colliding.
                    cmdsave.Parameters.Clear();
                    cmdsave.Parameters.AddWithValue("@RATE_A", mi.RATE_A);
                    cmdsave.Parameters.AddWithValue("@MCODE", mi.MCODE);
                    cmdsave.ExecuteNonQuery();
                    cmdsave.Parameters.Clear();
                    // The activity record stores MCODE and the new RATE_A as a JSON-like string
                    // that uses single quotes.
                    ActivityLog.SetUserActivityLog(
                        GlobalClass.CurUser.UNAME,
                        ConnectionDbInfo.ConnectionString,
                        Session.SessionId,
                        "Rate Setting",
                        "Edit",
                        "{'MCODE':'" + mi.MCODE + "', 'RATE_A':" + mi.RATE_A.ToString() + "}",
                        mi.MCODE,
                        String.Empty);
                }
                else if (mi.TYPE == "G")
                {
                    foreach (var item in mi.Children)
                    {
                        // Children reuse the caller's command, so they run on the same connection.
                        UpdateProduct(item, cmdsave);
                    }

                }
            }
            catch(Exception ex)
            {
                // The exception is shown and swallowed here, so one failing child does not stop
                // its siblings from being saved.
                MessageBox.Show(ex.GetBaseException().Message, "Rate Setting", MessageBoxButton.OK, MessageBoxImage.Error); 
            }
        }

        protected override void NewNode_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Product obj = sender as Product;

            // RATE_A is copied from PRERATE1 only when they differ by more than 0.01; for example,
            // RATE_A 100 and PRERATE1 100.005 leave RATE_A unchanged.
            if (e.PropertyName == "PRERATE1")
            {
                if ((obj.RATE_A - obj.PRERATE1) > 0.01M || (obj.PRERATE1 - obj.RATE_A > 0.01M))
                {
                    obj.RATE_A = obj.PRERATE1;
                }

                // The gross rate is derived from RATE_A and rounded to 2 places; with an example
                // VATRate of 0.13, RATE_A 100 gives PRERATE 113.00.
                if (obj.PRERATE != (obj.VAT == 1 ? (obj.RATE_A * (1 + GlobalSetting.VATRate)) : obj.RATE_A))
                {
                    obj.PRERATE = Math.Round(obj.VAT == 1 ? (obj.RATE_A * (1 + GlobalSetting.VATRate)) : obj.RATE_A, 2);
                }

                obj.RowChanged = 1;
            }
            else if (e.PropertyName == "PRERATE")
            {
                // The net rate is computed back from the gross rate without rounding; with the
                // same example rate, PRERATE 113 gives RATE_A 100, and the row is flagged only
                // when RATE_A actually changes.
                if (obj.RATE_A != (obj.VAT == 1 ? (obj.PRERATE / (1 + GlobalSetting.VATRate)) : obj.PRERATE))
                {
                    obj.RATE_A =  obj.VAT == 1 ? (obj.PRERATE / (1 + GlobalSetting.VATRate)) : obj.PRERATE;
                    obj.RowChanged = 1;
                }



            }

        }
        protected virtual void ExecuteDownload(object obj)
        {
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.DefaultExt = ".xlsx";
            dialog.Filter = "(.xlsx)|*.xlsx";
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            XSSFWorkbook workbook = new XSSFWorkbook();
            ISheet excelSheet = workbook.CreateSheet("Sheet1");

            XSSFCellStyle cellStyle = (XSSFCellStyle)workbook.CreateCellStyle();
            XSSFDataFormat format = (XSSFDataFormat)workbook.CreateDataFormat();
            // The "@" format makes both template columns text, so typed item codes keep leading
            // zeros.
            cellStyle.SetDataFormat(format.GetFormat("@"));

            excelSheet.SetDefaultColumnStyle(0, cellStyle);
            excelSheet.SetDefaultColumnStyle(1, cellStyle);

            IRow headerRow = excelSheet.CreateRow(0);
            headerRow.CreateCell(0).SetCellValue("ItemCode");
            headerRow.CreateCell(1).SetCellValue("Rate");

            using (System.IO.FileStream fs = new System.IO.FileStream(dialog.FileName, System.IO.FileMode.Create))
            {
                workbook.Write(fs);
            }

            // Opens the saved file with whatever program the shell associates with .xlsx.
            Process.Start(dialog.FileName);
        }
        protected override void ExecuteImport(object obj)
        {
            try
            {
                // The list is replaced first, so a null table or a thrown error leaves it empty.
                oMenuitemlist = new System.Collections.ObjectModel.ObservableCollection<Product>();

                var _dataTable = CsvToDataTable.getExcelDataToDataTable();

                if (_dataTable == null)
                {
                    return;
                }

                var requiredColumns = new string[] { "ItemCode", "Rate" };
                var missingColumn = requiredColumns.Where(x => !_dataTable.Columns.Contains(x));

                if (missingColumn.Any()) {
                    // The message lists every missing column name, separated by commas.
                    throw new Exception("One or More required fields are missing." + Environment.NewLine + string.Join(",", missingColumn));
                }

                // "" and 0 are passed to GetFieldValue as the defaults for ItemCode and Rate.
                var _DataTableList = _dataTable.AsEnumerable().Select(i => new
                {
                    MENUCODE = CsvToDataTable.GetFieldValue<string>(i, "ItemCode", ""),
                    PRERATE = CsvToDataTable.GetFieldValue<decimal>(i, "Rate", 0),
                });

                foreach (var i in _DataTableList)
                {

                    // Products are projected into fresh copies carrying only the listed fields, so
                    // changes to the match never touch ProductList entries; the lazy Select stops
                    // copying at the first match.
                    var oExistMenuItem = ProductList.Select(x =>
                    {
                        var mi = new Product();
                        mi.MCODE = x.MCODE;
                        mi.DESCA = x.DESCA;
                        mi.PARENT = x.PARENT;
                        mi.MENUCODE = x.MENUCODE;
                        mi.RATE_A = x.RATE_A;
                        mi.VAT = x.VAT;
                        mi.TYPE = x.TYPE;
                        return mi;
                    }).FirstOrDefault(x => x.MENUCODE == Convert.ToString(i.MENUCODE));

                    if (oExistMenuItem != null)
                    {
                        // DESCB takes the parent group's DESCA, or null when no group has that
                        // MCODE.
                        oExistMenuItem.DESCB = ProductGroupList.FirstOrDefault(x => x.MCODE == oExistMenuItem.PARENT)?.DESCA;
                        // PRERATE1 keeps the old rate. RATE_A comes from the imported gross rate
                        // divided by VatConRate for VAT items, so Rate 113 with a VatConRate of
                        // 1.13 gives 100.00.
                        oExistMenuItem.PRERATE1 = oExistMenuItem.RATE_A;
                        oExistMenuItem.MENUCODE = i.MENUCODE;
                        oExistMenuItem.PRERATE = i.PRERATE;
                        oExistMenuItem.RATE_A = Math.Round(oExistMenuItem.PRERATE / (oExistMenuItem.VAT == 1 ? GlobalSetting.VatConRate : 1), 2);
                        oMenuitemlist.Add(oExistMenuItem);
                    }
                    else
                    {
                        // Each unmatched code raises its own message and is left out of the list.
                        MessageBox.Show("MENUCODE " + i.MENUCODE + " could not found on database");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

    }
}
