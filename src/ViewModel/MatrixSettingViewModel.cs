/*
 * Loads, creates, updates and deletes a matrix record made of a header from MATRIXMAIN plus column
 * and row code lists from MATRIXCOLS and MATRIXROW. ExecuteSearch reads all three tables for the
 * current matrix ID over one connection and switches to edit mode only when each of them returned
 * rows. SaveMethod picks insert or update from the current button mode, and each successful save
 * or delete calls UndoMethod to start over with an empty Matrix. Each Matrix that is assigned gets
 * matrix_PropertyChanged attached, so changing the ID of a loaded record in edit mode hands
 * control to ExecuteUndo.
 */
using ImsPosLibraryCore.Helper;
using System;
using System.Linq;
using ImsPosLibrary.Helpers;
using System.ComponentModel;
using ImsPosLibraryCore.Models;
using ImsPosLibraryCore.DataAccessLayer;
using System.Data.SqlClient;
using System.Windows;
using Syncfusion.UI.Xaml.Grid;

namespace POS.ViewModel
{
    class MatrixSettingViewModel : BaseViewModel
    {
        /// <summary>
        /// The setter raises notification for "matrix", so bound fields refresh whenever a whole
        /// new instance is assigned.
        /// </summary>
        private Matrix _matrix;
        public Matrix matrix
        {
            get
            {
                return _matrix;
            }
            set
            {
                _matrix = value;
                OnPropertyChanged("matrix");
            }
        }
        /// <summary>
        /// Bound command that runs ExecuteSearch; its parameter decides between a database lookup
        /// and the "Dialog" path.
        /// </summary>
        public RelayCommand SearchData { get; set; }

        public MatrixSettingViewModel()
        {
            matrix = new Matrix();
            matrix.PropertyChanged += matrix_PropertyChanged;
            SearchData = new RelayCommand(ExecuteSearch);
        }
        
        /// <summary>
        /// When the parameter's text is "Dialog" all queries are skipped and only edit mode is set;
        /// any other value runs the full lookup. SQL errors show their number and message, other
        /// errors their message, and in both cases the mode is left as it was.
        /// </summary>
        public void ExecuteSearch(object param)
        {
            //search mode and dialog mode
            try
            {
                using (SqlConnection Connection = new SqlConnection(GlobalClass.DataConnectionString))
                using (SqlCommand Command = Connection.CreateCommand())
                {
                    Connection.Open();

                    if (param.ToString() != "Dialog")
                    {
                        // Starts from a fresh Matrix that keeps only the ID, so values and lists
                        // from an earlier lookup do not mix with the new result.
                        matrix = new Matrix { ID = matrix.ID };
                        matrix.PropertyChanged += matrix_PropertyChanged;
                        Command.CommandText = "SELECT *FROM MATRIXMAIN WHERE ID=@ID";
                        Command.Parameters.Clear();
                        // A null ID is sent to the query as an empty string.
                        Command.Parameters.AddWithValue("@ID", (object)matrix.ID ?? string.Empty);
                        bool IsRecordDisplayed = false;
                        using (SqlDataReader DR = Command.ExecuteReader())
                        {
                            // Every row read builds a new Matrix, so if several rows share the ID
                            // the last one is kept; the flag only records that at least one row
                            // came back.
                            while (DR.Read())
                            {
                                if (!IsRecordDisplayed)
                                {
                                    // The int casts need PREFIXCHAR, ROWCHAR and COLCHAR to come
                                    // back as integers; a null or another type throws and ends in
                                    // the Execution Error handler.
                                    matrix = new Matrix { ID = DR["ID"].ToString(), DESCRIPTION = DR["DESCRIPTION"].ToString(), PREFIXCHAR = (int)DR["PREFIXCHAR"], ROWCHAR = (int)DR["ROWCHAR"], COLCHAR = (int)DR["COLCHAR"] ,SEPARATER = DR["SEPARATER"].ToString() };
                                    IsRecordDisplayed = true;
                                }
                                else
                                {
                                    matrix = new Matrix { ID = DR["ID"].ToString(), DESCRIPTION = DR["DESCRIPTION"].ToString(), PREFIXCHAR = (int)DR["PREFIXCHAR"], ROWCHAR = (int)DR["ROWCHAR"], COLCHAR = (int)DR["COLCHAR"],SEPARATER = DR["SEPARATER"].ToString() };
                                }                       
                            }
                            DR.Close();
                        }

                        // With no header row the lookup stops here, leaving the ID-only Matrix in
                        // place and the mode unchanged.
                        if (IsRecordDisplayed == false)
                        {
                            MessageBox.Show("Matrix Id does not exist in the database.", "Invalid Data", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return;
                        }
                        // The instance built inside the reader loop has no handler yet, so it is
                        // attached here before the child lists are filled.
                        matrix.PropertyChanged += matrix_PropertyChanged;

                        //for subgrd.col
                        Command.CommandText = "select * from  MATRIXCOLS  where ID =@ID";
                        Command.Parameters.Clear();
                        Command.Parameters.AddWithValue("@ID", (object)matrix.ID ?? string.Empty);
                        using (SqlDataReader DR1 = Command.ExecuteReader())
                        {
                            // The first Read decides whether any column codes exist; the row it
                            // consumed is added before the loop reads the rest, and an empty
                            // result is reported like a missing ID.
                            if (DR1.Read())
                            {
                                matrix.MatrixColCollection.Add(new MartixCollection { CODE = DR1["CODE"].ToString(), DESCRIPTION = DR1["DESCRIPTION"].ToString() });

                                while (DR1.Read())
                                {
                                    matrix.MatrixColCollection.Add(new MartixCollection { CODE = DR1["CODE"].ToString(), DESCRIPTION = DR1["DESCRIPTION"].ToString() });

                                }
                                DR1.Close();
                            }
                            else
                            {
                                MessageBox.Show("Matrix Id does not exist in the database.", "Invalid Data", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                DR1.Close();
                                return;
                            }
                        }

                        //for subgrd.row
                        Command.CommandText = "select * from  MATRIXROW  where ID =@ID";
                        Command.Parameters.Clear();
                        Command.Parameters.AddWithValue("@ID", (object)matrix.ID ?? string.Empty);
                        using (SqlDataReader DR2 = Command.ExecuteReader())
                        {
                            // Same pattern as the column list: at least one row code is required,
                            // otherwise the lookup ends with header and columns loaded but the
                            // mode not switched to edit.
                            if (DR2.Read())
                            {
                                matrix.MatrixRowCollection.Add(new MartixCollection { CODE = DR2["CODE"].ToString(), DESCRIPTION = DR2["DESCRIPTION"].ToString() });

                                while (DR2.Read())
                                {
                                    matrix.MatrixRowCollection.Add(new MartixCollection { CODE = DR2["CODE"].ToString(), DESCRIPTION = DR2["DESCRIPTION"].ToString() });

                                }
                                DR2.Close();
                            }
                            else
                            {
                                MessageBox.Show("Matrix Id does not exist in the database.", "Invalid Data", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                DR2.Close();
                                return;
                            }
                        }
                    }

                    // Reached only after all three reads return rows, or directly on the "Dialog"
                    // path.
                    SetAction(ButtonAction.EDIT);
                }
            }
            catch (SqlException SQL)
            {
                MessageBox.Show(SQL.Number.ToString() + " : " + SQL.Message, "SQL Server Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Execution Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Resets to an empty Matrix with the handler attached; the false result is handed back to
        /// the base class caller.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            matrix = new Matrix();
            matrix.PropertyChanged += matrix_PropertyChanged;
            return false;
        }

        public override void NewMethod(object obj)
        {
            matrix = new Matrix();
            matrix.PropertyChanged += matrix_PropertyChanged;
        }

        /// <summary>
        /// Reacts only to an ID change while in edit mode; other properties and other modes are
        /// ignored.
        /// </summary>
        void matrix_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_action.Mode() == ButtonAction.Edit && e.PropertyName == "ID")
                ExecuteUndo(null);
        }
        /// <summary>
        /// Modes other than New and Edit save nothing.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            if (_action.Mode() == ButtonAction.New)
                SaveNewMatrix();
            else if (_action.Mode() == ButtonAction.Edit)
                UpdateMatrix();
        }
        /// <summary>
        /// Needs a Yes answer first; the success message goes through IMSErrorHandler with no
        /// exception attached, and the form is then reset.
        /// </summary>
        private void UpdateMatrix()
        {
            //save here
            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            try
            {
                MatrixDataAccess obj = new MatrixDataAccess();
                if (obj.UpdateMatrix(matrix))
                {
                    IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Matrix Save", "Matrix Updated successfully", null, true));
                    UndoMethod(null);
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("SaveNewMatrix", ex.Message, ex, true));
            }
        }

        private void SaveNewMatrix()
        {
            // The ID check comes before the confirmation, so an empty or null ID never reaches the
            // database.
            if (string.IsNullOrEmpty(matrix.ID))
            {
                MessageBox.Show("ID must be given !!!", "Invalid Data", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            //save here
            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            try
            {
                MatrixDataAccess obj = new MatrixDataAccess();
                if (obj.SaveMatrix(matrix))
                {
                    IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("Matrix Save", "Matrix Saved successfully", null, true));
                    UndoMethod(null);
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("SaveNewMatrix", ex.Message, ex, true));
            }
        }

        /// <summary>
        /// Passes the current matrix to DeleteMatrix after a Yes answer; the form is reset only
        /// when DeleteMatrix returns true.
        /// </summary>
        public override void DeleteMethod(object obj)
        {
            if (MessageBox.Show("You are about to delete selected matrix. Do you want to proceed?", "Delete Transaction", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            try
            {
                MatrixDataAccess dataAccess = new MatrixDataAccess();
                if (dataAccess.DeleteMatrix(matrix))
                {
                    MessageBox.Show("Deleted successfully.", "Delete Data", MessageBoxButton.OK, MessageBoxImage.Information);
                    UndoMethod(null);
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("SaveNewMatrix", ex.Message, ex, true));
            }
        }

    }
}
