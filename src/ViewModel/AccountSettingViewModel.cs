/*
 * Lets the user pick a posting account for each row of RMD_TAXCHARGES_CONFIG and, for rows whose
 * TYPEFLAG is 'V', also change the rate. The constructor fills the account list and then the two
 * configuration collections, split on TYPEFLAG, which the view edits in place. Apply writes every
 * row of both collections back in one transaction and reloads. Cancel only reloads, which throws
 * away unsaved edits, and AddAccount appends a newly created account to the list and selects it.
 * Each load and save opens its own connection, so the collections are the only state shared
 * between calls.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Models;
using ImsPosLibraryCore.Helper;
using POS.UserInterfaces;

namespace POS.ViewModel
{
    /// <summary>
    /// Both configuration collections are replaced on each load, never cleared, and every setter
    /// raises PropertyChanged so the view rebinds to the new instances.
    /// </summary>
    class AccountSettingViewModel : BaseViewModel
    {
        /// <summary>
        /// Gets the name of an account added through the dialog; no other code in this class reads
        /// it.
        /// </summary>
        private Account _Party;
        private ObservableCollection<Account> _AccountList;
        /// <summary>
        /// Rows whose TYPEFLAG is 'V'; these are the only rows whose RATE Apply saves.
        /// </summary>
        private ObservableCollection<TaxChargesSetting> _TaxChargesSettingListTypeFlagV;
        /// <summary>
        /// Every other loaded row; Apply saves only their TRNAC.
        /// </summary>
        private ObservableCollection<TaxChargesSetting> _TaxChargesSettingListTypeFlagNotV;
        private Account _SelectedAccount;

        public Account Party
        {
            get { return _Party; }
            set
            {
                _Party = value;
                OnPropertyChanged("Party");
            }
        }

        public Account SelectedAccount
        {
            get { return _SelectedAccount; }
            set
            {
                _SelectedAccount = value;
                OnPropertyChanged("SelectedAccount");
            }
        }


        public ObservableCollection<Account> AccountList
        {
            get { return _AccountList; }
            set
            {
                _AccountList = value;
                OnPropertyChanged("AccountList");
            }
        }

        public ObservableCollection<TaxChargesSetting> TaxChargesSettingListTypeFlagV
        {
            get { return _TaxChargesSettingListTypeFlagV; }
            set
            {
                _TaxChargesSettingListTypeFlagV = value;
                OnPropertyChanged("TaxChargesSettingListTypeFlagV");
            }
        }

        public ObservableCollection<TaxChargesSetting> TaxChargesSettingListTypeFlagNotV
        {
            get { return _TaxChargesSettingListTypeFlagNotV; }
            set
            {
                _TaxChargesSettingListTypeFlagNotV = value;
                OnPropertyChanged("TaxChargesSettingListTypeFlagNotV");
            }
        }

        public RelayCommand ApplyCommand
        {
            get;
            set;
        }
        public RelayCommand CancelCommand
        {
            get;
            set;
        }       
        public RelayCommand AddAccountCommand
        {
            get;
            set;
        }

        public AccountSettingViewModel()
        {
            Party = new Account();
            // LoadAccountList replaces this empty list, and if its query fails the empty list
            // stays, so AccountList is not null after construction.
            _AccountList = new ObservableCollection<Account>();
            LoadAccountList();
            // Apply iterates both collections, and this loader first assigns empty ones so they
            // exist even when its query throws.
            Load_RMD_TAXCHARGES_CONFIG();
            ApplyCommand = new RelayCommand (ExecuteApply);
            CancelCommand = new RelayCommand(ExecuteCancel);            
            AddAccountCommand = new RelayCommand(ExecuteAddNewAccount);
        }

        /// <summary>
        /// Opens the NewAccounts dialog modally. Only when it closes with a true DialogResult is
        /// the new account appended to AccountList, its name copied into Party and the account made
        /// the selection, so it can be picked without reloading the list.
        /// </summary>
        private void ExecuteAddNewAccount(object obj)
        {
            NewAccounts objData = new NewAccounts();            
            objData.ShowDialog();

            if (objData.DialogResult.Value)
            {
                AccountList.Add(objData.newaccount);
                Party.ACNAME = objData.newaccount.ACNAME;
                SelectedAccount = objData.newaccount;                
            }
        }

        /// <summary>
        /// Rereads both configuration lists from the database; the new collections replace the
        /// edited ones, so any unsaved edits are lost.
        /// </summary>
        private void ExecuteCancel(object obj)
        {            
            Load_RMD_TAXCHARGES_CONFIG();
        }

        /// <summary>
        /// Saves both collections row by row in a single transaction and commits only after every
        /// UPDATE has succeeded, then reloads so ACNAME is rebuilt from the join for the new TRNAC
        /// values. A SqlException during the updates is shown and the commit is never reached.
        /// Other failures, including a SqlException from opening the connection, fall to the outer
        /// handler.
        /// </summary>
        private void ExecuteApply(object obj)
        {            
            try
            {
                using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    using (SqlCommand cmd = cn.CreateCommand())
                    {                                            
                        cn.Open();
                        cmd.Connection = cn;

                        // The transaction must also be attached to the command in the next step,
                        // because SqlCommand will not execute on a connection that has a pending
                        // local transaction unless the command carries it.
                        SqlTransaction trn = cn.BeginTransaction();

                        try
                        {
                            cmd.Transaction = trn;

                            // Each row sets TRNAC from ACID, the account chosen in the grid. When
                            // no account matched, the TRNAC that was loaded is written back.
                            foreach (TaxChargesSetting setting in TaxChargesSettingListTypeFlagV)
                            {                                
                                cmd.CommandText = "UPDATE RMD_TAXCHARGES_CONFIG SET RATE=@RATE,TRNAC=@TRNAC WHERE ID=@ID";                                
                                cmd.Parameters.AddWithValue("@RATE", setting.RATE);
                                // Worked cases: ACID 'X' with TRNAC 'Y' writes 'X'; ACID null with
                                // TRNAC 'Y' writes 'Y'; both null writes SQL NULL. DBNull is used
                                // because a parameter whose value is null counts as not supplied.
                                cmd.Parameters.AddWithValue("@TRNAC", (object)(setting.ACID ?? setting.TRNAC) ?? DBNull.Value);
                                cmd.Parameters.AddWithValue("@ID", setting.ID.ToString());
                                cmd.ExecuteNonQuery();
                                // The same command is reused for every row, so without this clear
                                // the next row would add a second @RATE and the statement would
                                // fail.
                                cmd.Parameters.Clear();
                            }

                            // The database RATE of these rows is left untouched; only the account
                            // column is written.
                            foreach (TaxChargesSetting setting in TaxChargesSettingListTypeFlagNotV)
                            {                                
                                cmd.CommandText = "UPDATE RMD_TAXCHARGES_CONFIG SET TRNAC=@TRNAC WHERE ID=@ID";
                                cmd.Parameters.AddWithValue("@TRNAC", (object)(setting.ACID ?? setting.TRNAC) ?? DBNull.Value);
                                cmd.Parameters.AddWithValue("@ID", setting.ID.ToString());
                                cmd.ExecuteNonQuery();
                                cmd.Parameters.Clear();
                            }

                            trn.Commit();
                            MessageBox.Show("Applied Sucessfully!!!");
                            // The reload replaces both collections, so the rows just saved come
                            // back with ACNAME taken from the join.
                            Load_RMD_TAXCHARGES_CONFIG();
                        }

                        catch (SqlException ex)
                        {
                            MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Reader-based account load with the same filter as LoadAccountList; nothing in this class
        /// calls it.
        /// </summary>
        public void LoadAccountList_OLD()
        {
            AccountList = new ObservableCollection<Account>();            
            try
            {
                using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        cn.Open();
                        // Keeps accounts of TYPE 'A' whose ACID does not start with 'PA', sorted
                        // by name, so an ACID of 'PA-001' would be dropped.
                        cmd.CommandText = "select * from RMD_ACLIST where ACID not like 'PA%' and TYPE='A' ORDER BY ACNAME;";                        
                        using (SqlDataReader sqlDataReader = cmd.ExecuteReader())
                        {
                            while (sqlDataReader.Read())
                            {
                                AccountList.Add(new Account
                                {
                                    SERIAL = GParse.ToInteger(sqlDataReader["SERIAL"]),
                                    ACID = sqlDataReader["ACID"].ToString(),
                                    ACNAME = sqlDataReader["ACNAME"].ToString()
                                });
                            }
                            sqlDataReader.Close();
                        }                        
                    }
                }
            }
            catch (SqlException ex)
            {
                // For SQL errors, the server error number is shown in front of the message.
                MessageBox.Show(ex.Number.ToString() + " : " + ex.Message, "Accounts", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Accounts", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
       
        /// <summary>
        /// Reader-based configuration load, not called in this class. Each column is converted with
        /// ToString, so a NULL TRNAC or an unmatched join becomes an empty string rather than null,
        /// and the ACID ?? TRNAC fallback in Apply would keep that empty string.
        /// </summary>
        public void Load_RMD_TAXCHARGES_CONFIG_OLD()
        {
            TaxChargesSettingListTypeFlagNotV = new ObservableCollection<TaxChargesSetting>();
            TaxChargesSettingListTypeFlagV = new ObservableCollection<TaxChargesSetting>();
            try
            {
                using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        cn.Open();
                        // The LEFT JOIN keeps rows whose TRNAC matches no account, with ACNAME and
                        // ACID empty.
                        cmd.CommandText = "SELECT MI.ID,MI.PARTICULARS,MI.Caption,MI.RATE,MI.TRNAC,MI.TYPEFLAG,MI.DEFAULT_TRNAC,B.ACNAME,B.ACID FROM RMD_TAXCHARGES_CONFIG AS MI LEFT JOIN RMD_ACLIST AS B ON MI.TRNAC=B.ACID WHERE TYPEFLAG NOT LIKE 'V';";
                        using (SqlDataReader sqlDataReader = cmd.ExecuteReader())
                        {
                            while (sqlDataReader.Read())
                            {
                                TaxChargesSettingListTypeFlagNotV.Add(new TaxChargesSetting
                                {
                                    ID = GParse.ToInteger(sqlDataReader["ID"]),
                                    PARTICULARS = sqlDataReader["PARTICULARS"].ToString(),
                                    Caption = sqlDataReader["Caption"].ToString(),
                                    RATE = GParse.ToDecimal(sqlDataReader["RATE"]),
                                    TRNAC = sqlDataReader["TRNAC"].ToString(),
                                    TYPEFLAG = sqlDataReader["TYPEFLAG"].ToString(),
                                    DEFAULT_TRNAC = sqlDataReader["DEFAULT_TRNAC"].ToString(),
                                    ACNAME = sqlDataReader["ACNAME"].ToString(),
                                    ACID = sqlDataReader["ACID"].ToString()
                                });
                            }
                            sqlDataReader.Close();
                        }
                        
                        cmd.CommandText = "SELECT MI.ID,MI.PARTICULARS,MI.Caption,MI.RATE,MI.TRNAC,MI.TYPEFLAG,MI.DEFAULT_TRNAC,B.ACNAME,B.ACID FROM RMD_TAXCHARGES_CONFIG AS MI LEFT JOIN RMD_ACLIST AS B ON MI.TRNAC=B.ACID WHERE TYPEFLAG LIKE 'V';";
                        using (SqlDataReader sqlDataReader = cmd.ExecuteReader())
                        {
                            while (sqlDataReader.Read())
                            {
                                TaxChargesSettingListTypeFlagV.Add(new TaxChargesSetting
                                {
                                    ID = GParse.ToInteger(sqlDataReader["ID"]),
                                    PARTICULARS = sqlDataReader["PARTICULARS"].ToString(),
                                    Caption = sqlDataReader["Caption"].ToString(),
                                    RATE = GParse.ToDecimal(sqlDataReader["RATE"]),
                                    TYPEFLAG = sqlDataReader["TYPEFLAG"].ToString(),
                                    TRNAC = sqlDataReader["TRNAC"].ToString(),
                                    DEFAULT_TRNAC = sqlDataReader["DEFAULT_TRNAC"].ToString(),
                                    ACNAME = sqlDataReader["ACNAME"].ToString(),
                                    ACID = sqlDataReader["ACID"].ToString()
                                });
                            }
                            sqlDataReader.Close();
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Number.ToString() + " : " + ex.Message, "Accounts", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Accounts", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// If only the second query fails, the non-'V' list has already been refreshed and the 'V'
        /// list stays empty. Dapper opens the closed connection itself and maps each column to the
        /// TaxChargesSetting property of the same name.
        /// </summary>
        public void Load_RMD_TAXCHARGES_CONFIG()
        {
            TaxChargesSettingListTypeFlagNotV = new ObservableCollection<TaxChargesSetting>();
            TaxChargesSettingListTypeFlagV = new ObservableCollection<TaxChargesSetting>();

            try
            {
                using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    // For rows with no matching account, ACID and ACNAME come back null from the
                    // LEFT JOIN, which is what lets Apply fall back to the stored TRNAC.
                    TaxChargesSettingListTypeFlagNotV = new ObservableCollection<TaxChargesSetting>(conn.Query<TaxChargesSetting>("SELECT MI.ID,MI.PARTICULARS,MI.Caption,MI.RATE,MI.TRNAC,MI.TYPEFLAG,MI.DEFAULT_TRNAC,B.ACNAME,B.ACID FROM RMD_TAXCHARGES_CONFIG AS MI LEFT JOIN RMD_ACLIST AS B ON MI.TRNAC=B.ACID WHERE TYPEFLAG NOT LIKE 'V'"));
                    // With no wildcard, LIKE 'V' matches only a TYPEFLAG equal to 'V', so no row
                    // is in both lists. A NULL TYPEFLAG satisfies neither condition, so such rows
                    // are neither loaded nor saved.
                    TaxChargesSettingListTypeFlagV = new ObservableCollection<TaxChargesSetting>(conn.Query<TaxChargesSetting>("SELECT MI.ID,MI.PARTICULARS,MI.Caption,MI.RATE,MI.TRNAC,MI.TYPEFLAG,MI.DEFAULT_TRNAC,B.ACNAME,B.ACID FROM RMD_TAXCHARGES_CONFIG AS MI LEFT JOIN RMD_ACLIST AS B ON MI.TRNAC=B.ACID WHERE TYPEFLAG LIKE 'V'"));
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Number.ToString() + " : " + ex.Message, "Accounts", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Accounts", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Sets AccountList through its setter so the view rebinds; on failure the previous list
        /// stays and an error box is shown.
        /// </summary>
        public void LoadAccountList()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
                {                    
                    AccountList = new ObservableCollection<Account>(conn.Query<Account>("SELECT SERIAL, ACID,ACNAME FROM RMD_ACLIST WHERE ACID NOT LIKE 'PA%' AND TYPE = 'A' ORDER BY ACNAME"));
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Number.ToString() + " : " + ex.Message, "Accounts", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Accounts", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    
    }
}
