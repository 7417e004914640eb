/*
 * Produces an Excel template for vouchers and imports a filled copy into tblVoucher.
 * DownloadVoucher writes a sheet with one header row to a path the user picks, then opens it.
 * ImportVoucher reads the sheet named by FileName into _dataTable and passes it to
 * convertDataTableToObsCollection. That method builds a VoucherDetails for each row and checks it
 * with ValidateVoucher and for codes repeated in the file or already stored. Nothing is inserted
 * unless every row passes. FileName is reset to empty on success and when a row is rejected.
 */
using POS.Library;
using ImsPosLibrary.Helpers;
using ImsPosLibrary.Models;
using ImsPosLibraryCore.Helper;
using Microsoft.Win32;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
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

namespace POS.ViewModel.Utilities
{
    public class VoucherImportViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the last sheet read by ImportVoucher; convertDataTableToObsCollection iterates it.
        /// </summary>
        private DataTable _dataTable;
        private string _FileName;
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; OnPropertyChanged("FileName"); }
        }
        /// <summary>
        /// Reassigned for every row parsed, so after an import it holds the last row reached,
        /// including a row that failed validation.
        /// </summary>
        private VoucherDetails _VObj;
        public VoucherDetails VObj
        {
            get { return _VObj; }
            set { _VObj = value; OnPropertyChanged("VObj"); }
        }
        public VoucherImportViewModel()
        {
        }
        public RelayCommand Download
        {
            get
            {
                return new RelayCommand(DownloadVoucher);
            }
        }
        public RelayCommand Import
        {
            get
            {
                return new RelayCommand(ImportVoucher);
            }
        }
        private void DownloadVoucher(object obj)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.DefaultExt = ".xlsx";
                sfd.Filter = "(.xlsx)|*.xlsx";
                // Cancelling the dialog writes nothing.
                if (sfd.ShowDialog() != true) return;
                XSSFWorkbook hssfworkbook;
                ISheet sheet1;

                hssfworkbook = new XSSFWorkbook();
                sheet1 = hssfworkbook.CreateSheet("Sheet1");

                ICellStyle yourCellStyle;
                yourCellStyle = hssfworkbook.CreateCellStyle();
                XSSFDataFormat numberFormat = (XSSFDataFormat)hssfworkbook.CreateDataFormat();
                // The "@" format marks the four columns as text, so a code typed as 007 stays 007
                // instead of becoming the number 7.
                yourCellStyle.DataFormat = numberFormat.GetFormat("@");
                sheet1.SetDefaultColumnStyle(0, yourCellStyle);
                sheet1.SetDefaultColumnStyle(1, yourCellStyle);
                sheet1.SetDefaultColumnStyle(2, yourCellStyle);
                sheet1.SetDefaultColumnStyle(3, yourCellStyle);

                // The header is the only row written. The import reads columns by position, so
                // this order must match convertDataTableToObsCollection.
                var rowHead = sheet1.CreateRow(0);
                rowHead.CreateCell(0).SetCellValue("VoucherName");
                rowHead.CreateCell(1).SetCellValue("VoucherCode");
                rowHead.CreateCell(2).SetCellValue("VoucherValue");
                rowHead.CreateCell(3).SetCellValue("MinimumBillAmount");

                using (FileStream fileData = new FileStream(sfd.FileName, FileMode.Create))
                {
                    hssfworkbook.Write(fileData);
                }
                FileName = string.Empty;
                // Shell execution opens the saved file in the program associated with .xlsx.
                Process.Start(new ProcessStartInfo(sfd.FileName) { UseShellExecute = true });

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message);
            }
        }
        private void ImportVoucher(object obj)
        {
            try
            {
                _dataTable = new DataTable();
                // The full path is passed together with its last segment after the final
                // backslash, and a null table ends the import silently. Errors from the row
                // conversion, such as a non-numeric value, also land in this catch.
                _dataTable = CsvToDataTable.getExcelDataToDataTable(FileName, FileName.Split('\\').Last() ?? "DisVoucher_" + new Guid() + ".xlsx");
                if (_dataTable == null) return;
                convertDataTableToObsCollection();
            }
            catch (Exception ex)
            {
                FileName = string.Empty;
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        void convertDataTableToObsCollection()
        {
            ObservableCollection<VoucherDetails> Result = new ObservableCollection<VoucherDetails>();
            ObservableCollection<VoucherDetails> Request = new ObservableCollection<VoucherDetails>();
            // Columns are read by position, not by header name. An empty value or minimum cell
            // becomes 0.00, so a blank VoucherValue then fails ValidateVoucher.
            foreach (DataRow rw in _dataTable.AsEnumerable())
            {
                VObj = new VoucherDetails
                {
                    VoucherName = rw.ItemArray[0].ToString() ?? "",
                    VoucherCode = rw.ItemArray[1].ToString() ?? "",
                    VoucherValue = Convert.ToDecimal(string.IsNullOrEmpty(rw.ItemArray[2].ToString()) ? "0.00" : rw.ItemArray[2].ToString()),
                    MinimumBillAmount = Convert.ToDecimal(string.IsNullOrEmpty(rw.ItemArray[3].ToString()) ? "0.00" : rw.ItemArray[3].ToString()),
                };
                // The first invalid row ends the import before any database access, so a file is
                // taken whole or not at all; ValidateVoucher has already shown its own message.
                if (ValidateVoucher(VObj))
                {
                    // Catches codes repeated inside the file: with two rows coded A1, the import
                    // stops at the second one.
                    if (Request.Any(x => x.VoucherCode == VObj.VoucherCode))
                    {
                        FileName = string.Empty;
                        MessageBox.Show("Unique VoucherCode must be provided.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    Request.Add(VObj);
                }
                else
                {
                    FileName = string.Empty;
                    return;
                }
            }
            try
            {
                using (SqlConnection cnn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    cnn.Open(); 
                    // All stored codes are loaded and compared in memory. A single clash with a
                    // stored code rejects the whole file, even if every other row is new.
                    List<dynamic> dynamics = cnn.Query("SELECT VoucherCode FROM tblVoucher").ToList<dynamic>();
                    foreach (VoucherDetails item in Request)
                    {
                        if (!dynamics.Any(x =>x.VoucherCode == item.VoucherCode))
                        {
                            Result.Add(item);
                        }
                        else
                        {
                            FileName = string.Empty;
                            MessageBox.Show("Unique VoucherCode must be provided.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }

                    // Given a list, Dapper runs the INSERT once per voucher and returns the summed
                    // row count, and isUsed always starts at 0. A sheet with no data rows leaves
                    // Result empty, gives 0 here and shows the uniqueness warning.
                    int success = cnn.Execute(
                   @"INSERT INTO tblVoucher(VoucherName, VoucherCode, VoucherValue, isUsed, MinimumBillAmount)
                               VALUES (@VoucherName, @VoucherCode, @VoucherValue, 0, @MinimumBillAmount)", Result);
                    if (success == 0)
                    {
                        FileName = string.Empty;
                        MessageBox.Show("Unique VoucherCode must be provided.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    FileName = string.Empty;
                    MessageBox.Show("Records are Imported successfully", "Voucher Import", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public bool ValidateVoucher(VoucherDetails Voucher)
        {
            if (string.IsNullOrEmpty(Voucher.VoucherCode))
            {
                MessageBox.Show("VoucherCode must be provided", GlobalClass.AppName, MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                return false;
            }
            // Values must lie in (0, 100]: 0 or less fails here, 100 passes, and 100.5 fails at
            // the next check. MinimumBillAmount is not checked.
            if (!string.IsNullOrEmpty(Voucher.VoucherCode) && Voucher.VoucherValue <= 0)
            {
                MessageBox.Show("VoucherValue is not provided for voucher code " + Voucher.VoucherCode, GlobalClass.AppName, MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                return false;
            }
            if (Voucher.VoucherValue > 100)
            {
                MessageBox.Show("VoucherValue must be less than or equal to 100 %", GlobalClass.AppName, MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                return false;
            }
            return true;
        }
    }
}
