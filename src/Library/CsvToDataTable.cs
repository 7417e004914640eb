/*
 * Loads user-picked files (CSV, .enc-encrypted CSV, or .xlsx workbooks) into DataTables, and turns
 * them into ObservableCollections of GenericObject: each row becomes one object with one
 * GenericProperty per column. It also writes a blank membership import template. FromCsv and
 * FromExcel show a file dialog, read the file through a line-splitting loop or through
 * getExcelDataToDataTable, and then flatten the table. The workbook path also copies the source
 * file into an Archive folder. The static AppDataPath is shared state: FromCsv resets it on each
 * call and then points it at whichever file the CSV loop reads. GetFieldValue is a DataRow
 * extension for typed reads with a fallback default.
 */
using Syncfusion.XlsIO;
using System;
using ImsPosLibraryCore.Helper;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Security.Cryptography;
using Microsoft.Win32;
using Application = System.Windows.Application;
using NPOI.XSSF.UserModel;
using MessageBox = System.Windows.MessageBox;
using NPOI.SS.UserModel;
using NPOI.HSSF.Util;
using ExcelDataReader;

namespace POS.Library
{
    public static class CsvToDataTable
    {
        /// <summary>
        /// Shared across calls; FromCsv overwrites it every time, first with the decryption target
        /// and then, for plain files, with the picked file itself.
        /// </summary>
        public static string AppDataPath;
        /// <summary>
        /// Returns an empty collection when the dialog is cancelled, because dt stays the empty
        /// table created at the start and the flattening loop has nothing to visit.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<GenericObject> FromCsv()
        {
            DataTable dt = new DataTable();
            string CSV_SEPARATOR = ",";
            // Fixed output path for decrypted text under the user's roaming application data
            // folder; each .enc import overwrites the previous decrypted file.
            AppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\IMS\\" + "POS" + "\\decryptedText1.csv";
            char[] chrCSVSeparator = CSV_SEPARATOR.ToCharArray();

            System.Windows.Forms.OpenFileDialog dlgimage = new System.Windows.Forms.OpenFileDialog();
            dlgimage.Filter = " Excel Files(.xlsx)|*.xlsx|(.csv)|*.csv" + "|" + "All files (*.*)|*.*";

            bool picked = dlgimage.ShowDialog() == System.Windows.Forms.DialogResult.OK;
            // A workbook is read as a workbook; any other file as comma-separated text.
            if (picked && Path.GetExtension(dlgimage.FileName).Equals(".xlsx", StringComparison.OrdinalIgnoreCase))
            {
                dt = getExcelDataToDataTable(dlgimage.FileName, dlgimage.SafeFileName);
            }
            else if (picked)
            {
                // The extension must be exactly ".enc" here. The file is decrypted to AppDataPath
                // and the CSV loop then reads that plain-text copy instead of the picked file.
                if (Path.GetExtension(dlgimage.FileName) == ".enc")
                {
                    DecryptFile(dlgimage.FileName, AppDataPath);
                }
                else
                {
                    AppDataPath = dlgimage.FileName;
                }
                DataSet Read_DS = new DataSet();
                string cel = null;
                DataRow myrow = null;
                int i = 0;
                Read_DS.Tables.Add("Property");

                using StreamReader objCSVStream = new StreamReader(AppDataPath.ToString());

                objCSVStream.BaseStream.Seek(0, SeekOrigin.Begin);

                // The first line supplies the column names. An empty file makes ReadLine return
                // null, so Split throws and the exception leaves FromCsv uncaught.
                Array strColNames = objCSVStream.ReadLine().Split(chrCSVSeparator);
                foreach (string strColname in strColNames)
                {
                    cel = strColname;
                    Read_DS.Tables[0].Columns.Add(cel);
                }
                dt = Read_DS.Tables[0];
                // Peek returns -1 at end of stream, so each remaining line, blank lines included,
                // becomes one row.
                while (objCSVStream.Peek() > -1)
                {
                    myrow = dt.NewRow();
                    Array strDataValues = objCSVStream.ReadLine().Split(chrCSVSeparator);
                    foreach (string strDataValue in strDataValues)
                    {
                        cel = Convert.ToString(strDataValue);
                        // Values beyond the header count are dropped. For header "A,B" and line
                        // "1,2,3", the row gets A=1, B=2 and the 3 is ignored. Short lines leave
                        // the trailing columns at their DataRow default.
                        if (i < dt.Columns.Count)
                        {
                            myrow[i] = cel;
                            i += 1;
                        }
                    }
                    // The column cursor must be reset before the next line, or every later row
                    // would skip all its values.
                    i = 0;
                    dt.Rows.Add(myrow);
                }
            }
            // Every cell, DBNull included, becomes a GenericProperty named after its column, so
            // every object has the same property list in column order.
            System.Collections.ObjectModel.ObservableCollection<GenericObject> People = new System.Collections.ObjectModel.ObservableCollection<GenericObject>();
            foreach (DataRow row in dt.Rows)
            {
                GenericObject person = new GenericObject();
                foreach (DataColumn column in dt.Columns)
                {
                    person.Properties.Add(new GenericProperty(column.ColumnName, row[column]));
                }
                People.Add(person);
            }
            return People;
        }

        /// <summary>
        /// Streams the input through a Rijndael decryptor one byte at a time and writes the plain
        /// bytes to outputFile, replacing any existing file.
        /// </summary>
        private static void DecryptFile(string inputFile, string outputFile)
        {
            {

                string password = @"KEY_HERE"; // Your Key Here

                System.Text.UnicodeEncoding UE = new System.Text.UnicodeEncoding();
                // The UTF-16 bytes of the password serve as both the key and the IV passed to
                // CreateDecryptor.
                byte[] key = UE.GetBytes(password);

                FileStream fsCrypt = new FileStream(inputFile, FileMode.Open);

                RijndaelManaged RMCrypto = new RijndaelManaged();

                CryptoStream cs = new CryptoStream(fsCrypt,
                    RMCrypto.CreateDecryptor(key, key),
                    CryptoStreamMode.Read);

                FileStream fsOut = new FileStream(outputFile, FileMode.Create);

                int data;
                while ((data = cs.ReadByte()) != -1)
                    fsOut.WriteByte((byte)data);

                // The output is closed before the crypto stream, so the caller can open outputFile
                // for reading once this returns.
                fsOut.Close();
                cs.Close();
                fsCrypt.Close();

            }
        }

        /// <summary>
        /// Dialog wrapper around the two-argument overload. It returns null on cancel, and also on
        /// any exception after showing the base exception's message.
        /// </summary>
        public static DataTable getExcelDataToDataTable()
        {
            try
            {
                System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
                dlg.DefaultExt = ".xlsx"; // Default file extension
                dlg.Filter = "(.xlsx)|*.xlsx"; // Filter files by extension

                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return getExcelDataToDataTable(dlg.FileName, dlg.SafeFileName);
                }
                return null;
                
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        /// <summary>
        /// Reads the first worksheet with ExcelDataReader, using its first row as column names. It
        /// then archives a copy of the source file and returns the sheet as a DataTable.
        /// </summary>
        public static DataTable getExcelDataToDataTable(string FileName,string SafeFileName)
        {
            DataTable dtEx = new DataTable();


            // FileShare.ReadWrite lets the workbook be read while another process still has it
            // open for writing.
            using (var stream = File.Open(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (var reader = ExcelDataReader.ExcelReaderFactory.CreateReader(stream))
                {
                    // Only Tables[0] is kept, so sheets after the first are ignored; a workbook
                    // without sheets would make this indexer throw.
                    dtEx = reader.AsDataSet(new ExcelDataReader.ExcelDataSetConfiguration()
                    {
                        ConfigureDataTable = (_) => new ExcelDataReader.ExcelDataTableConfiguration()
                        {
                            UseHeaderRow = true
                        }
                    }).Tables[0];
                }
            }

            // Creates the Archive folder on first use so that the File.Copy below has a
            // destination.
            if(!System.IO.Directory.Exists(Path.Combine(ConnectionDbInfo.AppDataPath, "Archive")))
            {
                System.IO.Directory.CreateDirectory(Path.Combine(ConnectionDbInfo.AppDataPath, "Archive"));
            }

            // The ShortGuid prefix keeps repeated imports of the same file name from colliding,
            // since File.Copy without overwrite throws when the target exists.
            System.IO.File.Copy(FileName, Path.Combine(ConnectionDbInfo.AppDataPath, "Archive", GlobalClass.ShortGuid() + "_" + SafeFileName));
            return dtEx;
        }


        /// <summary>
        /// Flattens the workbook into GenericObjects the same way FromCsv does.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<GenericObject> FromExcel()
        {
            DataTable dtEx = getExcelDataToDataTable();

            System.Collections.ObjectModel.ObservableCollection<GenericObject> People = new System.Collections.ObjectModel.ObservableCollection<GenericObject>();
            // A cancelled dialog or a failed read yields null, which is turned into an empty
            // collection here rather than passed on.
            if (dtEx == null)
                return People;
            foreach (DataRow row in dtEx.Rows)
            {
                GenericObject person = new GenericObject();
                foreach (DataColumn column in dtEx.Columns)
                {
                    person.Properties.Add(new GenericProperty(column.ColumnName, row[column]));
                }
                People.Add(person);
            }
            return People;
        }



        /// <summary>
        /// Same comma-splitting loop as FromCsv, but it returns the DataTable itself, reads only
        /// the picked file, and catches every error: the user sees a message box and the caller
        /// gets null.
        /// </summary>
        public static DataTable DataTableFromCsv()
        {
            try
            {
                DataTable dt = new DataTable();
                string CSV_SEPARATOR = ",";
                char[] chrCSVSeparator = CSV_SEPARATOR.ToCharArray();

                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

                dlg.DefaultExt = ".csv"; // Default file extension
                dlg.Filter = "(.csv)|*.csv"; // Filter files by extension

                // The WPF dialog returns a nullable bool, so a cancelled or closed dialog is not
                // true and the method returns an empty table.
                if (dlg.ShowDialog() == true)
                {
                    {
                        DataSet Read_DS = new DataSet();
                        string cel = null;
                        DataRow myrow = null;
                        int i = 0;
                        

                        Read_DS.Tables.Add("Property");

                        using (StreamReader objCSVStream = new StreamReader(dlg.FileName.ToString()))
                        {
                            objCSVStream.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);

                            Array strColNames = objCSVStream.ReadLine().Split(chrCSVSeparator);
                            foreach (string strColname in strColNames)
                            {
                                cel = strColname;
                                Read_DS.Tables[0].Columns.Add(cel);
                            }
                            dt = Read_DS.Tables[0];
                            while (objCSVStream.Peek() > -1)
                            {
                                myrow = dt.NewRow();
                                Array strDataValues = objCSVStream.ReadLine().Split(chrCSVSeparator);
                                foreach (string strDataValue in strDataValues)
                                {
                                    cel = Convert.ToString(strDataValue);
                                    if (i < dt.Columns.Count)
                                    {
                                        myrow[i] = cel;
                                        i += 1;
                                    }
                                }
                                i = 0;
                                dt.Rows.Add(myrow);
                            }
                        }
                    }
                }

                return dt;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }


        /// <summary>
        /// Returns Default when the column is missing or the cell holds DBNull or null; otherwise
        /// it converts the value according to T.
        /// </summary>
        public static T GetFieldValue<T>(this DataRow row, string FieldName, T Default)
        {
            try
            {
                if (row.Table.Columns.Contains(FieldName) && row[FieldName] != DBNull.Value && row[FieldName] != null)
                {
                    // The match is on the lower-cased simple type name, so Nullable types fall to
                    // the default branch because their Name is "Nullable`1".
                    switch (typeof(T).Name.ToLower())
                    {
                        case "string":
                            return (T)(object)(row[FieldName].ToString());
                        case "decimal":
                            return (T)(object)(Convert.ToDecimal(row[FieldName]));
                        case "datetime":
                            return (T)(object)(Convert.ToDateTime(row[FieldName]));
                        default:
                            // A direct unboxing cast needs the stored type to equal T exactly; for
                            // example, a boxed double read as int throws InvalidCastException,
                            // which is handled below.
                            return (T)(row[FieldName]);

                    }

                }
                else
                {
                    return Default;
                }
            }
            catch (System.Exception exc)
            {
                // Rethrows with the field name, the requested type and the stored value's type, so
                // the caller can tell which column failed and why.
                throw (new System.Exception("Excell Error : " + exc.GetBaseException().Message + " " + System.Environment.NewLine + " Field : " + FieldName + " Expected Type : " + typeof(T).Name + " Sheet Type : " + row[FieldName].GetType().Name + System.Environment.NewLine));
            }
        }


        /// <summary>
        /// Saves a one-sheet .xlsx template whose first row holds the eight membership column
        /// headers, then opens the saved file.
        /// </summary>
        public static void DownloadExcelFormatForMembership()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = ".xlsx"; // Default file extension
            dlg.Filter = "(.xlsx)|*.xlsx"; // Filter files by extension




            if (dlg.ShowDialog() == true)
            {
                XSSFWorkbook workbook = new XSSFWorkbook();
                ISheet sheet1 = workbook.CreateSheet("Sheet1");
                XSSFCellStyle style1 = (XSSFCellStyle)workbook.CreateCellStyle();
                XSSFDataFormat format = (XSSFDataFormat)workbook.CreateDataFormat();
                // The "@" format makes columns 0 to 7 text columns, so values typed later, such as
                // barcodes or mobile numbers, keep leading zeros instead of becoming numbers.
                style1.SetDataFormat(format.GetFormat("@"));
                sheet1.SetDefaultColumnStyle(0, style1);
                sheet1.SetDefaultColumnStyle(1, style1);
                sheet1.SetDefaultColumnStyle(2, style1);
                sheet1.SetDefaultColumnStyle(3, style1);
                sheet1.SetDefaultColumnStyle(4, style1);
                sheet1.SetDefaultColumnStyle(5, style1);
                sheet1.SetDefaultColumnStyle(6, style1);
                sheet1.SetDefaultColumnStyle(7, style1);
                IRow row0 = sheet1.CreateRow(0);
                row0.CreateCell(0).SetCellValue("Barcode");
                row0.CreateCell(1).SetCellValue("MemberId");
                row0.CreateCell(2).SetCellValue("Name");
                row0.CreateCell(3).SetCellValue("Address");
                row0.CreateCell(4).SetCellValue("Mobile");
                row0.CreateCell(5).SetCellValue("Scheme Id");
                row0.CreateCell(6).SetCellValue("Validity");
                row0.CreateCell(7).SetCellValue("Duration");

                using (var fs = new FileStream(dlg.FileName, FileMode.Create))
                {
                    workbook.Write(fs);
                }

                // Starts the saved workbook so the user can begin filling it in straight away.
                System.Diagnostics.Process.Start(dlg.FileName);
            }
        }

    }
}
