/*
 * Exports records for one chosen date by calling the sp_ExportInXml stored procedure. The call
 * carries a target file path, the current division and fiscal year, and the connection's server,
 * database and login. The single command checks that a folder and file name are given, runs the
 * procedure, and reports either success or the innermost error in a message box.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using System;
using System.Data.SqlClient;
using System.Windows;

namespace POS.ViewModel
{
    class SalesRecordExportViewModel : BaseViewModel
    {
        #region Fields
        private string _FileLocation;
        public string FileLocation
        {
            get { return _FileLocation; }
            set { _FileLocation = value; OnPropertyChanged("FileLocation"); }
        }
        private string _FileName;
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; OnPropertyChanged("FileName"); }
        }

        /// <summary>
        /// The constructor never sets this, so it holds DateTime.MinValue until the view binds a
        /// value.
        /// </summary>
        private DateTime _Date1;
        public DateTime Date1
        {
            get { return _Date1; }
            set { _Date1 = value; OnPropertyChanged("Date1"); }
        }
        #endregion

        #region RelayCommand
        public RelayCommand ExportCommand { get; set; }
        #endregion
        public SalesRecordExportViewModel()
        {

            ExportCommand = new RelayCommand(ExecuteExportCommand);
        }

        private void ExecuteExportCommand(object obj)
        {
            try
            {
                // If the folder or the name is missing, the export is skipped without any message.
                if (!string.IsNullOrEmpty(FileLocation) && !string.IsNullOrEmpty(FileName))
                {
                    // Uses an uppercase .XML extension; e.g. D:\Out and sales give
                    // D:\Out\sales.XML.
                    string file = FileLocation + "\\" + FileName + ".XML";
                    using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                    {
                        // Parses the same connection string so that UserID and Password can be
                        // passed to the procedure.
                        SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(GlobalClass.DataConnectionString);

                        con.Open();
                        using (SqlCommand cmd = con.CreateCommand())
                        {
                            cmd.CommandType = System.Data.CommandType.StoredProcedure;
                            cmd.CommandText = "sp_ExportInXml";
                            // The date travels as text in the current culture's short date format,
                            // within 20 characters.
                            cmd.Parameters.Add("@Date1", System.Data.SqlDbType.VarChar, 20).Value = Date1.ToShortDateString();
                            cmd.Parameters.Add("@date2", System.Data.SqlDbType.VarChar, 20).Value = Date1.ToShortDateString();
                            cmd.Parameters.Add("@Filename", System.Data.SqlDbType.VarChar, 200).Value = file;
                            cmd.Parameters.Add("@Database", System.Data.SqlDbType.VarChar, 100).Value = con.Database;
                            // Division and fiscal year id come from GlobalClass, so the procedure
                            // receives the session's current values.
                            cmd.Parameters.Add("@Division", System.Data.SqlDbType.VarChar, 10).Value = GlobalClass.DIVISION;
                            cmd.Parameters.Add("@PhiscalID", System.Data.SqlDbType.VarChar, 10).Value = GlobalClass.CurFiscalYear.PhiscalID;
                            cmd.Parameters.Add("@Server", System.Data.SqlDbType.VarChar, 100).Value = con.DataSource;
                            cmd.Parameters.Add("@User", System.Data.SqlDbType.VarChar, 20).Value = builder.UserID;
                            cmd.Parameters.Add("@Password", System.Data.SqlDbType.VarChar, 30).Value = (string)builder.Password;
                            cmd.ExecuteNonQuery();
                        }
                        MessageBox.Show("Export Successfull...");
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
