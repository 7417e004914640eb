/*
 * Maintains KOT categories, each an ID and a NAME, in the KOTCATEGORY table through Dapper. The
 * whole table is read into kotList. Setting SelectedKotId outside New mode puts the matching item
 * into kot, and the save, update and delete calls then act on it. Each write opens its own
 * connection and transaction, records an activity-log entry in that transaction before the change,
 * and commits both together. SQL Server error 2627 on save and 547 on delete become readable
 * messages. Every save attempt and each successful delete end with ExecuteUndo, and UndoMethod
 * clears kot and reloads the list.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;


namespace POS.ViewModel.Configuration
{
    public class vmKotCategoryMaster : BaseViewModel
    {
        KotCategory _kot;
        /// <summary>
        /// Holds the category shown in the form. After a selection it is the same instance as the
        /// one in kotList, not a copy, so edits change the list item until the list is reloaded.
        /// </summary>
        public KotCategory kot
        {
            get { return _kot; }
            set { _kot = value;
                OnPropertyChanged("kot");
            }
        }

        List<KotCategory> _kotList;
        public List<KotCategory> kotList
        {
            get { return _kotList; }
            set { _kotList = value;
                OnPropertyChanged("kotList");
            }
        }

        byte _SelectedKotId;

        /// <summary>
        /// Every assignment, even of the same ID, runs LoadKotDetails. The type is byte, so
        /// selectable IDs range from 0 to 255.
        /// </summary>
        public byte SelectedKotId
        {
            get { return _SelectedKotId; }
            set { _SelectedKotId = value;
                OnPropertyChanged("SelectedKotId");
                LoadKotDetails();
            }
        }

        /// <summary>
        /// True only in New mode. This class raises its change notification only through
        /// changeIdFieldVisibility.
        /// </summary>
        public bool IsEditable
        {
            get {return _action.Mode() == ButtonAction.New; }
        }

        public vmKotCategoryMaster()
        {
            try
            {
                kot = new KotCategory();
                GetKotCategory();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }


        private void GetKotCategory()
        {
            try
            {
                using (var connection = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    // Reads every row ordered by ID and replaces kotList. On failure the message
                    // is shown and the old list stays.
                    kotList = connection.Query<KotCategory>("SELECT * FROM KOTCATEGORY ORDER BY ID ASC", null, null, true, null, null).ToList();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        public override void NewMethod(object obj)
        {
            kot = new KotCategory();
            changeIdFieldVisibility();
        }

        public override void SaveMethod(object obj)
        {
            try
            {
                // Only NAME is validated here. A repeated ID is left to the database and reported
                // below as error 2627.
                if (!ValidateKotCategory())
                {
                    return;
                }
                // Modes other than New and Edit write nothing but still reach ExecuteUndo.
                if (_action.Mode() == ButtonAction.New)
                {
                    SaveKotCategory(kot);
                }
                else if (_action.Mode() == ButtonAction.Edit)
                {
                    UpdateKotCategory(kot);
                }
                // This runs even when the user declines the confirmation inside SaveKotCategory or
                // UpdateKotCategory, because those methods return silently.
                ExecuteUndo(null);
            }
            catch (SqlException sqlE)
            {
                // 2627 is SQL Server's unique-key violation, raised here when the ID already
                // exists.
                if (sqlE.Number == 2627)
                {
                    MessageBox.Show("Category Id must be unique.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Stop);
                }
                else
                {
                    MessageBox.Show(sqlE.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Stop);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        public override void EditMethod(object obj)
        {
            changeIdFieldVisibility();
        }

        private void SaveKotCategory(KotCategory kot)
        {
            if (MessageBox.Show("You are going to save Kot Category. Do you want to Proceed?", "Kot Category", MessageBoxButton.YesNo
            , MessageBoxImage.Question) != MessageBoxResult.Yes) { return; };

            using (var connection = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                connection.Open();
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    // The log entry is written in the same transaction, before the insert. If the
                    // insert fails, the exception skips Commit and disposing the transaction rolls
                    // back both.
                    ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME, transaction, Session.SessionId, "KOT Category Master", "New", string.Format("ID:{0},NAME:{1}", kot.ID, kot.NAME), kot.ID.ToString(), String.Empty);

                    connection.Execute("INSERT INTO KOTCATEGORY (ID, NAME) VALUES (@ID, @NAME)", new { ID = kot.ID, NAME = kot.NAME }, transaction);
                    transaction.Commit();
                }
            }
            MessageBox.Show("Records are saved sucessfully.", "Kot Category", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void UpdateKotCategory(KotCategory kot)
        {
            if (MessageBox.Show("You are going to edit Kot Category. Do you want to Proceed?", " Kot Category", MessageBoxButton.YesNo
            , MessageBoxImage.Question) != MessageBoxResult.Yes) { return; };

            using (var connection = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                connection.Open();
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME, transaction, Session.SessionId, "KOT Category Master", "Edit", string.Format("ID:{0},NAME:{1}", kot.ID, kot.NAME), kot.ID.ToString(),String.Empty);

                    // Only NAME changes; the ID is the key of the WHERE clause and is not updated.
                    connection.Execute("UPDATE KOTCATEGORY SET NAME = @Name WHERE ID = @Id", new { Id = kot.ID, Name = kot.NAME }, transaction);
                    transaction.Commit();
                }
            }
            MessageBox.Show("Records are updated sucessfully.", "Kot Category", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public override void DeleteMethod(object obj)
        {
            if (MessageBox.Show("You are going to Delete  Kot Category. Do you want to Proceed?", "Kot Category",
                  MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                using (var connection = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    connection.Open();

                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME, transaction, Session.SessionId, "KOT Category Master", "Delete",string.Format("ID:{0},NAME:{1}", kot.ID, kot.NAME), kot.ID.ToString(), String.Empty);
                        
                        // Deletes by the ID of the current kot, which is the item picked through
                        // SelectedKotId.
                        connection.Execute("DELETE FROM KOTCATEGORY  WHERE ID = @Id", new { Id = kot.ID }, transaction);
                        transaction.Commit();
                    }
                }
                MessageBox.Show("Records are deleted sucessfully.", "Kot Category", MessageBoxButton.OK, MessageBoxImage.Information);
                ExecuteUndo(null);
            }
            catch (SqlException sqlE)
            {
                // 547 is SQL Server's constraint-conflict error, which is shown here as the
                // category being mapped to items.
                if (sqlE.Number == 547)
                {
                    MessageBox.Show("Selected KOT Category is already mapped with Items and cannot be deleted.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Stop);
                }
                else
                {
                    MessageBox.Show(sqlE.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Stop);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        public override bool UndoMethod(object obj)
        {
            // Clears the form, reloads kotList and raises IsEditable again. It returns false every
            // time.
            kot = new KotCategory();
            GetKotCategory();
            changeIdFieldVisibility();
            return false;
        }

        public void LoadKotDetails()
        {
            try
            {
                // In New mode the selection is ignored, so the blank new category stays in the
                // form. FirstOrDefault gives null when no category has that ID, which leaves kot
                // null.
                if (_action.Mode() != ButtonAction.New)
                {
                    this.SetAction(ButtonAction.Selected);
                    kot = kotList.FirstOrDefault(x => x.ID == SelectedKotId);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }


        public bool ValidateKotCategory()
        {
            // A name of only spaces passes, since just null and "" are rejected.
            if (String.IsNullOrEmpty(kot.NAME))
            {
                MessageBox.Show("Name cannot be empty.", "Kot Category", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            return true;
        }

        private void changeIdFieldVisibility()
        {
           // The IsEditable notification is raised on a thread-pool task after a 100 ms pause.
           // Bindings therefore read it again after the calling method has returned, not during
           // the call.
           System.Threading.Tasks.Task.Run(async ()=> {
                System.Threading.Thread.Sleep(100);
                OnPropertyChanged("IsEditable");
            });
        }
    }  
}
