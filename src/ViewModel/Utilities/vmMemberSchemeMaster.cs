/*
 * Maintains the MEMBERSCHEME table of scheme ids and names through the new, edit, save, delete and
 * undo overrides of BaseViewModel. SchemeList is loaded at construction and by UndoMethod. Setting
 * SelectedSchemeId copies the matching entry into scheme and moves _action to Selected. SaveMethod
 * validates scheme, then inserts or updates according to _action.Mode(). Save, edit and delete
 * each write an activity log row and the data change in one transaction, then call ExecuteUndo.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using ImsPosLibraryCore.Helper;
using System.Threading.Tasks;
using ImsPosLibrary.Helpers;
using Dapper;

namespace POS.ViewModel.Utilities
{
    public class vmMemberSchemeMaster : BaseViewModel
    {
       
        private MemberScheme _scheme { get; set; }
        public MemberScheme scheme
        {
            get
            {
                return _scheme;
            }
            set
            {
                _scheme = value;
                OnPropertyChanged("scheme");
            }
        }
        private List<MemberScheme> _SchemeList { get; set; }
        public List<MemberScheme> SchemeList
        {
            get
            {
                return _SchemeList;
            }
            set
            {
                _SchemeList = value;
                OnPropertyChanged("SchemeList");
            }
        }
        private string _SelectedSchemeId { get; set; }

        /// <summary>
        /// Setting an id loads that scheme at once through MemberSchemeDetails, after the change
        /// notice is raised.
        /// </summary>
        public string SelectedSchemeId
        {
            get
            {
                return _SelectedSchemeId;
            }
            set
            {
                _SelectedSchemeId = value;
                OnPropertyChanged("SelectedSchemeId");
                MemberSchemeDetails();
            }
        }

        /// <summary>
        /// Computed from _action on every read with no backing field, so a view sees a new value
        /// only when IsEditable is announced. It is true only in New mode.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return _action.Mode() == ButtonAction.New;
            }
        }
       
        public vmMemberSchemeMaster()
        {
            scheme = new MemberScheme();
            getMemberScheme();
        }

        public void getMemberScheme()
        {
            try
            {
                using (SqlConnection cnn = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    // SELECT * is mapped by column name onto MemberScheme, so only SchemeId and
                    // Name are filled. The list is replaced, not merged.
                    SchemeList = cnn.Query<MemberScheme>("SELECT * FROM MEMBERSCHEME").ToList();

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public override void NewMethod(object obj)
        {
            // A fresh empty scheme replaces the selected one; the list entry that scheme pointed
            // to is left unchanged.
            scheme = new MemberScheme();
            changeIdFieldVisibility();
        }

        public override bool UndoMethod(object obj)
        {
            // Reloading SchemeList from the database also drops any unsaved change made to a list
            // entry through scheme.
            scheme = new MemberScheme();
            getMemberScheme();
            changeIdFieldVisibility();
            return false;
        }

        public override void SaveMethod(object obj)
        {
            try
            {   
                // Validation runs first and shows its own message. The two mode checks are
                // separate ifs, so a mode other than New or Edit saves nothing.
                if (!ValidateMemberScheme())return;

                if (_action.Mode() == ButtonAction.New )
                {
                    SaveMemberScheme();
                }
                if (_action.Mode() == ButtonAction.Edit )
                {
                    EditMemberScheme();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public override void EditMethod(object obj)
        {
            changeIdFieldVisibility();
        }

        public override void DeleteMethod(object obj)
        {
            if (MessageBox.Show("You are going to Delete Member Scheme. Do you want to Proceed?", "Member Scheme", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                try
                {
                    using (SqlConnection cnn = new SqlConnection(ConnectionDbInfo.ConnectionString))
                    {
                        cnn.Open();
                        using (var cnnTrans = cnn.BeginTransaction())
                        {
                            // The log row and the delete share cnnTrans, so they commit together.
                            // An exception before Commit leaves the transaction uncommitted, it is
                            // rolled back on disposal, and the catch shows the message.
                            ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME, cnnTrans, Session.SessionId, "Membership Schemes" ,"Delete", "ID:" + scheme.SchemeId + ",NAME:" + scheme.Name, scheme.SchemeId, "");

                            cnn.Execute("DELETE FROM MEMBERSCHEME  WHERE SCHEMEID = @SchemeId", new { scheme.SchemeId }, cnnTrans);

                            cnnTrans.Commit();
                        }
                    }
                    MessageBox.Show("Records are deleted sucessfully.", "Member Scheme", MessageBoxButton.OK, MessageBoxImage.Information);
                    // Runs only after a committed delete; a failure skips it and keeps the current
                    // state.
                    ExecuteUndo(null);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        public void SaveMemberScheme( )
        {
            // Declining the prompt returns without writing. Otherwise the insert and its log row
            // commit together, and any exception propagates to the catch in SaveMethod.
            if (MessageBox.Show("You are going to save Member Scheme. Do you want to Proceed?", "Member Scheme", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                using (SqlConnection cnn = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    cnn.Open();
                    using (var cnnTrans = cnn.BeginTransaction())
                    {
                        ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME, cnnTrans, Session.SessionId, "Membership Schemes", "New", "ID:" + scheme.SchemeId + ",NAME:" + scheme.Name, scheme.SchemeId, "");

                        cnn.Execute("INSERT INTO MEMBERSCHEME (SchemeId, Name) VALUES (@SchemeId, @Name)", new { scheme.SchemeId, scheme.Name}, cnnTrans);
                        cnnTrans.Commit();
                    }
                    
                }
                MessageBox.Show("Records are saved sucessfully.", "Member Scheme", MessageBoxButton.OK, MessageBoxImage.Information);
                ExecuteUndo(null);
            }
        }
    
        public void EditMemberScheme()
        {
            if (MessageBox.Show("You are going to edit Member Scheme. Do you want to Proceed?", "Member Scheme", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                using (SqlConnection cnn = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    cnn.Open();
                    using (var cnnTrans = cnn.BeginTransaction())
                    {
                        ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME, cnnTrans, Session.SessionId, "Membership Schemes", "Edit", "ID:" + scheme.SchemeId + ",NAME:" + scheme.Name, scheme.SchemeId, "");

                        // SchemeId is the key of the update and only Name changes, so this
                        // statement cannot alter a scheme's id.
                        cnn.Execute("UPDATE MEMBERSCHEME SET Name = @Name WHERE SchemeId = @SchemeId", new { scheme.SchemeId, scheme.Name }, cnnTrans);
                        cnnTrans.Commit();
                    }
                }
                MessageBox.Show("Records are updated sucessfully.", "Member Scheme", MessageBoxButton.OK, MessageBoxImage.Information);
                ExecuteUndo(null);
            }
        }

        public bool ValidateMemberScheme()
        {
            try
            {
                if (string.IsNullOrEmpty(scheme.SchemeId))
                {
                    MessageBox.Show("SchemeId cannot be empty.", "Member Scheme", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
                // Uniqueness is checked against the in-memory SchemeList, not the database. The
                // check is skipped in Edit mode because there the id names the row being updated.
                if (_action.Mode() != ButtonAction.Edit && SchemeList.Any(x => x.SchemeId == scheme.SchemeId))
                {
                    MessageBox.Show("The value of SchemeId should be unique.", "Member Scheme", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
                if (string.IsNullOrEmpty(scheme.Name))
                {
                    MessageBox.Show("Scheme Name cannot be empty.", "Member Scheme", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

        }

        public void MemberSchemeDetails()
        {
            // Skipped for an empty id and in New mode, so choosing from the list while a new
            // scheme is being entered keeps the draft.
            if (!string.IsNullOrEmpty(SelectedSchemeId) && _action.Mode() != ButtonAction.New)
            {
                _action = ButtonAction.Selected;
                NewEnabled = false;
                EditEnabled = true;
                SaveEnabled = false;
                DeleteEnabled = true;
                // scheme becomes the same object held in SchemeList, so edits to its fields change
                // that list entry until the next reload. It is null when no entry has this id.
                scheme = SchemeList.FirstOrDefault(x => x.SchemeId == SelectedSchemeId);
            }

        }
        private void changeIdFieldVisibility()
        {
            // The IsEditable notice is raised on a thread-pool thread about 100 ms later, so it
            // runs after the calling override has returned and reads whatever mode _action holds
            // by then.
            Task.Run(async () =>
            {
                System.Threading.Thread.Sleep(100);
                OnPropertyChanged("IsEditable");
            });
        }
    }

    /// <summary>
    /// Property names match the MEMBERSCHEME columns, which Dapper uses both for reading and for
    /// the INSERT and UPDATE parameters.
    /// </summary>
    public class MemberScheme
    {
        public string SchemeId { get; set; }
        public string Name { get; set; }
    }
}
