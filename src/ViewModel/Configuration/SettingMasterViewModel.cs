/*
 * Loads a list of setting definitions from GlobalSetting.txt in the user's application-data
 * VELLENO folder, fills each one with its current value from the Setting table, and writes changed
 * values back. GetSettingData runs at construction and again after each save. It replaces
 * SettingList, puts the search filter on the new list's default view, then reads each column's
 * value and, for rows that have a SqlString, their option list. ExecuteSaveCommand first asks for
 * OTP authorization and then writes only rows flagged IsModelDirty, all in one transaction.
 */
using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibrary.Helpers;
using Newtonsoft.Json;
using POS.Controls;
using POS.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace POS.ViewModel.Configuration
{
    public class SettingMasterViewModel : BaseViewModel
    {
        private ObservableCollection<SettingMaster> _SettingList;
        private string _SearchText;

        public ObservableCollection<SettingMaster> SettingList
        {
            get { return _SettingList; }
            set
            {
                _SettingList = value;
                OnPropertyChanged("SettingList");
            }
        }

        public string SearchText
        {
            get { return _SearchText; }
            set
            {
                _SearchText = value;
                OnPropertyChanged("SearchText");
                ItemsView.Refresh();
            }
        }

        /// <summary>
        /// CollectionViewSource keeps one default view per collection instance, so after
        /// SettingList is replaced this returns the view of the new list, and the filter has to be
        /// set on it again, as GetSettingData does.
        /// </summary>
        public ICollectionView ItemsView
        {
            get
            {
                return CollectionViewSource.GetDefaultView(SettingList);
            }
        }

        /// <summary>
        /// Every read of this property wraps ExecuteSaveCommand in a new RelayCommand.
        /// </summary>
        public RelayCommand ApplyCommand { get { return new RelayCommand(ExecuteSaveCommand); } }

        public SettingMasterViewModel()
        {
            GetSettingData();
        }

        public void GetSettingData()
        {
            try
            {
                // The list is reset first, so a missing file or a failure below leaves an empty
                // list or the newly read one, never the previous contents.
                SettingList = new ObservableCollection<SettingMaster>();

                string setting_file = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "VELLENO", "GlobalSetting.txt");
                if (System.IO.File.Exists(setting_file))
                {
                    string filtercontent = File.ReadAllText(setting_file);
                    SettingList = JsonConvert.DeserializeObject<System.Collections.Generic.List<SettingMaster>>(filtercontent).ToObservableCollection();
                    if (SettingList != null)
                    {
                        // The filter is attached to the view of the list just read, and the
                        // SearchText setter reapplies it through ItemsView.Refresh.
                        ItemsView.Filter = o => Filter(o as SettingMaster);
                    }
                }
                else
                {
                    MessageBox.Show("Could not find file GlobalSetting.txt", "Setting Master", MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }

                using (var connection = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    foreach (var row in SettingList)
                    {
                        // ExecuteScalar returns the first column of the first row, so one value is
                        // read per setting. QuoteColumn brackets the column name that comes from
                        // the file, e.g. Discount becomes [Discount].
                        var currentValue = connection.ExecuteScalar<string>("Select " + QuoteColumn(row.SettingColumn) + " from Setting");

                        // DataType decides which property receives the value. Any other type
                        // leaves the row as it was deserialized.
                        switch (row.DataType)
                        {
                            case "DropDown":
                                row.SelectedKey = currentValue;
                                break;
                            case "Text":
                                row.TxtContent = currentValue;
                                break;
                            case "Bool":
                                // Only the exact string "1" counts as checked; null, "0" or "true"
                                // all give false.
                                row.IsChecked = currentValue == "1" ? true : false;
                                break;
                        }
                    }

                    // Option lists load after the values. Each runs the row's own SqlString and
                    // maps the result columns onto SettingMasterOption.
                    foreach (var row in SettingList.Where(x => !string.IsNullOrEmpty(x.SqlString)))
                    {
                        row.Options = connection.Query<SettingMasterOption>(row.SqlString, null, null, true, null, null).ToList();
                    }
                }
            }
            catch (Exception x)
            {
                MessageBox.Show(x.GetBaseException().Message, "Setting Master", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        private void ExecuteSaveCommand(object obj)
        {
            try
            {
                wOTPAuthentication otpwindow = new wOTPAuthentication();
                // Nothing is written unless Authorize returns true. A refusal keeps the edits on
                // screen and shows no message.
                bool isValid = otpwindow.Authorize();
                if (isValid)
                {
                    using (var connection = new SqlConnection(ConnectionDbInfo.ConnectionString))
                    {
                        connection.Open();
                        // Disposing the transaction without reaching Commit rolls it back, so an
                        // error on any row leaves every setting unchanged.
                        using (SqlTransaction transaction = connection.BeginTransaction())
                        {
                            foreach (var row in SettingList.Where(x => x.IsModelDirty))
                            {
                                string value = string.Empty;
                                switch (row.DataType)
                                {
                                    case "DropDown":
                                        value = row.SelectedKey;
                                        break;
                                    case "Text":
                                        value = row.TxtContent;
                                        break;
                                    case "Bool":
                                        // Bool rows are stored as "1" or "0", the same form the
                                        // load path reads back.
                                        value = row.IsChecked ? "1" : "0";
                                        break;
                                }

                                // Any DataType not matched above writes the empty string. The
                                // UPDATE has no WHERE clause, so the column is set on every row of
                                // Setting.
                                connection.Execute("UPDATE Setting SET " + QuoteColumn(row.SettingColumn) + " = @Value", new { Value = value }, transaction);
                            }
                            transaction.Commit();
                            MessageBox.Show("Data saved successfully.", "Setting Master", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                    // Reloading replaces every row with fresh objects built from the file and the
                    // database, so the screen shows the stored values.
                    GetSettingData();
                }

            }
            catch (Exception x)
            {
                MessageBox.Show(x.GetBaseException().Message, "Setting Master", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        private static string QuoteColumn(string column)
        {
            // Wraps the name in square brackets and doubles any ], so a]b becomes [a]]b] and null
            // becomes [].
            return "[" + (column ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// True when SearchText is null or occurs, case-insensitively, in DisplayText, Description
        /// or SettingColumn. For example "tax" matches a DisplayText of "Sales Tax", and an empty
        /// SearchText matches every row because IndexOf of "" is 0.
        /// </summary>
        private bool Filter(SettingMaster dragon)
        {
            return (SearchText == null || (dragon.DisplayText.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) != -1) ||
                (dragon.Description.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) != -1)) ||
                (dragon.SettingColumn.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) != -1);
        }
    }
}
