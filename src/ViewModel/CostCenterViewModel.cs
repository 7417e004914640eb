/*
 * Maintains the cost center list, which is keyed only by name: it loads every CostCenterName with
 * Dapper and inserts, renames or deletes rows in SQL transactions that also carry activity log
 * calls. The mode set through BaseViewModel (_action, SetAction) decides whether SaveMethod
 * inserts or updates. The costCenter buffer holds the name being typed, while selectedCostCenter
 * is the row picked in the list. IsVisible is Hidden while New or Edit is in progress and Visible
 * again after Undo. Each successful write reloads the list and calls ExecuteUndo, which clears the
 * form and leaves edit mode.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using POS.Models;
using System.Windows;

namespace POS.ViewModel
{
    class CostCenterViewModel : BaseViewModel
    {

        CostCenter _costCenter;
        CostCenter _selectedCostCenter;
        /// <summary>
        /// Name of the row as it was when Edit began. Update matches on it because the name is the
        /// only column read or matched here, so it is the row's key.
        /// </summary>
        string OldCostCenter;
        Visibility _IsVisible;
        bool _validationCheck;
        ObservableCollection<CostCenter> _CostCenterList;
        public CostCenter costCenter
        {
            get { return _costCenter; }
            set
            {
                _costCenter = value;
                OnPropertyChanged("costCenter");
            }
        }
        public CostCenter selectedCostCenter
        {
            get { return _selectedCostCenter; }
            set
            {
                _selectedCostCenter = value;
                OnPropertyChanged("selectedCostCenter");
                // Only a non-null selection switches the mode to Edit. Setting null leaves the
                // current action as it is.
                if (value != null)
                {
                    SetAction(ButtonAction.Edit);
                }
            }
        }
        public Visibility IsVisible
        {
            get { return _IsVisible; }
            set
            {
                _IsVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }
        public bool validationCheck
        {
            get { return _validationCheck; }
            set
            {
                _validationCheck = value;
                OnPropertyChanged("validationCheck");
            }
        }
        public ObservableCollection<CostCenter> CostCenterList
        {
            get { return _CostCenterList; }
            set
            {
                _CostCenterList = value;
                OnPropertyChanged("CostCenterList");
            }
        }





        /// <summary>
        /// The empty list assigned first stays in place if the first load fails, so bindings never
        /// see a null collection.
        /// </summary>
        public CostCenterViewModel()
        {
            costCenter = new CostCenter();
            CostCenterList = new ObservableCollection<CostCenter>();
            LoadCostCenterList();

            IsVisible = Visibility.Visible;

        }
      

        /// <summary>
        /// Nothing happens unless the buffer reports IsValid. RefreshMCatList runs after any valid
        /// attempt, even when Save or Update showed an error and rolled back, because both methods
        /// catch their own exceptions.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            if (costCenter.IsValid)
            {
                if (_action == ButtonAction.New)
                {
                    Save();
                }
                else if (_action == ButtonAction.Edit)
                {
                    Update();
                }
                ImsPosLibraryCore.Helper.StaticCollection.RefreshMCatList();
            }
        }
        /// <summary>
        /// Every reload also resets the edit buffer, so any call to this method clears the form.
        /// Only CostCenterName is selected, so other CostCenter properties keep their defaults. On
        /// an error the message is shown and CostCenterList keeps its previous contents.
        /// </summary>
        public void LoadCostCenterList()
        {
            costCenter = new CostCenter();
            try
            {
                using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    CostCenterList = new ObservableCollection<CostCenter>
                        (cn.Query<CostCenter>("SELECT CostCenterName FROM CostCenter"));
                }
            }
            catch (SqlException sex)
            {
                MessageBox.Show(sex.Number.ToString() + " : " + sex.Message, "Cost Center Setting", MessageBoxButton.OK, MessageBoxImage.Error);
               
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cost Center Setting", MessageBoxButton.OK, MessageBoxImage.Error );
                
            }
        }
        
        public override void NewMethod(object obj)
        {
            FocusedElement = 1;
            IsVisible = Visibility.Hidden;
            costCenter._Action = ButtonAction.New;
        }
        /// <summary>
        /// LoadCostCenterList replaces costCenter first, so the Undo flag is set on the fresh
        /// buffer and not on the one that was being edited.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            LoadCostCenterList();
            IsVisible = Visibility.Visible;
            costCenter._Action = ButtonAction.Undo;
            return false;
        }
        public override void EditMethod(object obj)
        {

            if (selectedCostCenter == null)
            {
                MessageBox.Show("Please select the item.", "Item Category Setting", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // Only the name is copied, not the selected object, so typing in the form does not
            // change the list row before saving. For example, selecting "Kitchen" sets both values
            // to "Kitchen". If the user then types "Bar", Update renames WHERE CostCenterName =
            // 'Kitchen' to 'Bar'.
            OldCostCenter = costCenter.CostCenterName = selectedCostCenter.CostCenterName ;
            FocusedElement = 1;
            IsVisible = Visibility.Hidden;
            costCenter._Action = ButtonAction.Edit;
        }

        public void Save()
        {
            using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                conn.Open();
                SqlTransaction sqlTrans = conn.BeginTransaction();
                try
                {
                    // The log call receives the same transaction as the INSERT, and the commit
                    // follows both.
                    ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME, sqlTrans, Session.SessionId, "Cost Center Setting", "NEW", "", costCenter.CostCenterName, "");

                    // Dapper binds @CostCenterName from the buffer's CostCenterName property.
                    conn.Execute(@"INSERT INTO CostCenter(CostCenterName) VALUES(@CostCenterName)", costCenter, sqlTrans);

                    sqlTrans.Commit();
                    // Reload and reset run only after the commit succeeds. On an error the form
                    // keeps its text so the user can correct it.
                    LoadCostCenterList();
                    ExecuteUndo(null);

                }
                catch (SqlException sex)
                {

                    MessageBox.Show(sex.Number.ToString() + " : " + sex.Message, "SQL Server Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    sqlTrans.Rollback();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Execution Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    sqlTrans.Rollback();
                }
            }
        }
        public void Update()
        {


            using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
            {

                conn.Open();
                SqlTransaction sqlTrans = conn.BeginTransaction();

                try
                {
                    // The filter text is built from the old name with each single quote doubled.
                    // For example, O'Neil becomes CostCenterName='O''Neil'. A null old name
                    // becomes an empty string.
                    ActivityLog.LogTransaction(GlobalClass.CurUser.UNAME, "CostCenter", ActivityLog.LogActionType.EDIT, " CostCenterName='" + (OldCostCenter ?? "").Replace("'", "''") + "'", sqlTrans);
                    ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME, sqlTrans, Session.SessionId, "Cost Center Setting", "EDIT", "", OldCostCenter, "");

                    // The anonymous object supplies both parameters: the new name from the buffer
                    // and the name captured in EditMethod for the match.
                    conn.Execute(@"UPDATE COSTCENTER SET CostCenterName = @CostCenterName WHERE CostCenterName = @OldCostCenter",
                        new
                        {
                            CostCenterName = this.costCenter.CostCenterName,
                            OldCostCenter = this.OldCostCenter
                        }, sqlTrans);

                    sqlTrans.Commit();
                    LoadCostCenterList();
                    ExecuteUndo(null);

                }
                catch (SqlException sex)
                {

                    MessageBox.Show(sex.Number.ToString() + " : " + sex.Message, "SQL Server Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    sqlTrans.Rollback();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Execution Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    sqlTrans.Rollback();
                }
            }
        }
        /// <summary>
        /// The log and the DELETE both use selectedCostCenter's name; the edit buffer is not
        /// consulted.
        /// </summary>
        public override void DeleteMethod(object obj)
        {
            // Any answer other than Yes leaves without opening a connection.
            if (MessageBox.Show("You are about to delete selected Item. Do you want to Proceed?", "Delete Item", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) { return; }

            using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
            {

                conn.Open();
                SqlTransaction sqlTrans = conn.BeginTransaction();
                try
                {
                    ActivityLog.LogTransaction(GlobalClass.CurUser.UNAME, "CostCenter", ActivityLog.LogActionType.DELETE, " CostCenterName='" + (selectedCostCenter.CostCenterName ?? "").Replace("'", "''") + "'", sqlTrans);
                    ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME, sqlTrans, Session.SessionId, "Cost Center Setting", "DELETE", "", selectedCostCenter.CostCenterName, "");

                    // Dapper reads @CostCenterName from the selected row object itself.
                    conn.Execute(@"DELETE FROM CostCenter WHERE CostCenterName = @CostCenterName", selectedCostCenter, sqlTrans);
                    sqlTrans.Commit();
                    LoadCostCenterList();
                    ExecuteUndo(null);
                }
                catch (Exception ex)
                {
                    // Every failure, including SQL errors, shows only the exception message and
                    // rolls back the log calls and the DELETE together.
                    MessageBox.Show(ex.Message);
                    sqlTrans.Rollback();
                }
            }
        }



    }
}
