/*
 * Keeps process-wide POS settings in static fields and fills them from SQL Server in the static
 * constructor, which runs once before first use of any member: it ensures the app data folder and
 * an empty HoldBill file exist, syncs default accounts, then loads the TEXT_CONVERTER translation
 * rows. GetDefaultAccounts inserts a config row for each DefaultAccount property that has none,
 * then copies configured accounts back into the shared DefaultAccount object. The other helpers
 * spell amounts through a database function, show and log errors, and filter a tree-backed combo
 * box as the user types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;

namespace POS.Library
{
    public static class LocalSettings
    {
        public static bool PRateEditRight = false;
        public static bool GblEnableLocationInWarehouse { get; set; }
        public static bool OnlyDefaultUnitInPurchase = false;
        public static bool ShowSubLedgerDataGrid = true;
        public static byte ShowBSDate = 1; //1 for BS, 0 for AD
        public static string PurchaseReturnAc = "DE01003";
        public static string SalesReturnAc = "DI01002";

        /// <summary>
        /// WPF bindings to static properties listen for an event with this exact name and
        /// signature, raised with a null sender because no instance exists.
        /// </summary>
        public static event System.EventHandler<System.ComponentModel.PropertyChangedEventArgs> StaticPropertyChanged;
        private static void OnStaticPropertyChanged(string propertyName)
        {
            // Copying the delegate first means the last subscriber leaving between the null check
            // and the call cannot cause a null invocation.
            System.EventHandler<System.ComponentModel.PropertyChangedEventArgs> handler = StaticPropertyChanged;
            if (handler != null)
            {
                handler(null, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Filled by the static constructor; stays null if anything before that assignment throws.
        /// </summary>
        public static List<TextLanguages> Dictionary;
        public static AppLanguages CurLanguage = AppLanguages.Default;
        /// <summary>
        /// Row shape for TEXT_CONVERTER; Dapper maps the selected columns to these properties by
        /// name.
        /// </summary>
        public class TextLanguages
        {
            public string DEFAULT_TEXT { get; set; }
            public string NEPALI { get; set; }
            public string ENGLISH { get; set; }
        }

        /// <summary>
        /// The user's roaming application data folder plus IMS\POS; the static constructor creates
        /// it when absent.
        /// </summary>
        public static string AppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\IMS\\" + "POS";
        /// <summary>
        /// Built from the working directory at class initialization, which need not be the
        /// executable's folder.
        /// </summary>
        public static string ErrorLogFile = Environment.CurrentDirectory + "\\LocalError.log";

        /// <summary>
        /// Points to the same object as TrnMainBaseModel.DefaultAccounts after GetDefaultAccounts
        /// runs, so changes through either reference are shared.
        /// </summary>
        public static DefaultAccount DefaultAccounts;
        public static bool Updated;
        /// <summary>
        /// The folder must exist before HoldBill is created inside it. An exception here stops the
        /// remaining steps and is only written to ErrorLogFile.
        /// </summary>
        static LocalSettings()
        {
            try
            {

                if (!System.IO.Directory.Exists(AppDataPath))
                {
                    System.IO.Directory.CreateDirectory(AppDataPath);
                }

                if (!System.IO.File.Exists(AppDataPath + "\\HoldBill"))
                {
                    // Create returns an open stream; disposing it at once releases the handle on
                    // the new empty file.
                    System.IO.File.Create(AppDataPath + "\\HoldBill").Dispose();
                }

                // GetDefaultAccounts catches and shows its own errors, so a failure there does not
                // stop the dictionary load below.
                GetDefaultAccounts();
                GblEnableLocationInWarehouse = true;

                using (SqlConnection cn = new SqlConnection(ImsPosLibraryCore.Helper.ConnectionDbInfo.SaConnectionString))
                {
                    cn.Open();
                    string qry = "SELECT DEFAULT_TEXT,ENGLISH, NEPALI from TEXT_CONVERTER";
                    LocalSettings.Dictionary = new List<TextLanguages>(cn.Query<TextLanguages>(qry));

                }
            }
            catch (Exception ex)
            {
                LogError.appendText(ErrorLogFile, "LocalSettings constructor:" + ex.Message);
            }

            
        }
        

        /// <summary>
        /// Returns the full, untrimmed text of dbpath.dll in the working directory, or an empty
        /// string when that file does not exist.
        /// </summary>
        public static string GetConnectionStringFromFile()
        {
            string StrConn = "";

            if (System.IO.File.Exists(Environment.CurrentDirectory + "\\dbpath.dll"))
            {
                StrConn = System.IO.File.ReadAllText(Environment.CurrentDirectory + "\\dbpath.dll");
            }
            return StrConn;
        }

        public static void GetDefaultAccounts()
        {
            try
            {
                // A new DefaultAccount supplies the built-in codes and is shared with
                // TrnMainBaseModel before any database value overrides its properties.
                DefaultAccounts = TrnMainBaseModel.DefaultAccounts = new DefaultAccount();

                using (SqlConnection cn = new SqlConnection(ImsPosLibraryCore.Helper.ConnectionDbInfo.SaConnectionString))
                {
                    cn.Open();
                    // Dapper buffers these rows by default, so rows inserted by the loop below are
                    // not part of setting.
                    IEnumerable<TaxChargesSetting> setting = cn.Query<TaxChargesSetting>("SELECT PARTICULARS,TRNAC FROM RMD_TAXCHARGES_CONFIG");

                    // Each public property name of DefaultAccount is a PARTICULARS key, compared
                    // ignoring case: a row named salesac matches a property SalesAc.
                    foreach (PropertyInfo property in DefaultAccounts.GetType().GetProperties())
                    {

                        if (!setting.Any(x => x.PARTICULARS.Equals(property.Name, StringComparison.CurrentCultureIgnoreCase)))
                        {
                            TaxChargesSetting s = new TaxChargesSetting();
                            s.PARTICULARS = property.Name;
                            s.Caption = property.Name;
                            // A null built-in default makes ToString throw; the catch below then
                            // shows the message and the remaining inserts are skipped.
                            s.DEFAULT_TRNAC = property.GetValue(DefaultAccounts, null).ToString();
                            // Only PARTICULARS, Caption and DEFAULT_TRNAC are set before the
                            // insert; the other parameters carry whatever the new object holds.
                            string qry = "INSERT INTO RMD_TAXCHARGES_CONFIG (PARTICULARS,Caption,RATE,TRNAC,TYPEFLAG,DEFAULT_TRNAC)" +
                                "VALUES(@PARTICULARS,@Caption,@RATE,@TRNAC,@TYPEFLAG,@DEFAULT_TRNAC)";

                            cn.Execute(qry, s);
                        }
                    }

                    // A non-empty configured TRNAC overwrites the matching default; an empty one
                    // keeps the built-in code.
                    foreach (TaxChargesSetting s in setting)
                    {
                        if (!string.IsNullOrEmpty(s.TRNAC))
                        {
                            // GetProperty matches case-sensitively, unlike the check above, so a
                            // row whose PARTICULARS differs from the property name only in case is
                            // not applied.
                            PropertyInfo p = DefaultAccounts.GetType().GetProperty(s.PARTICULARS);

                            if (p != null)
                            {
                                p.SetValue(DefaultAccounts, s.TRNAC, null);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.GetBaseException().Message);
            }


        }

        /// <summary>
        /// Asks the database function dbo.Num_ToWords to spell the amount, passing the decimal as
        /// text in the current culture's format; a null scalar result becomes an empty string.
        /// </summary>
        public static string GetAmountInWord(decimal num)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select dbo.Num_ToWords(@num)";
                cmd.Parameters.AddWithValue("@num", num.ToString());
                using (SqlConnection cn = new SqlConnection(ImsPosLibraryCore.Helper.ConnectionDbInfo.SaConnectionString))
                {
                    cn.Open();
                    cmd.Connection = cn;
                    object res = cmd.ExecuteScalar();

                    if (res != null)
                    {
                        return (string)res;
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            catch (System.Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Shows the innermost exception's message, then appends one line to ErrorLog.Log in the
        /// working directory. Any failure while doing so is shown in a second message box instead
        /// of propagating.
        /// </summary>
        public static void ProcessError(Exception ex, string Caption)
        {
            try
            {
                ex = GetRootException(ex);
                MessageBox.Show(ex.Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);

                String Log;
                // Each field is right-aligned to a fixed width (20, 40 and 200 characters) so log
                // lines form columns; longer values are not cut.
                String hrValue = Marshal.GetHRForException(ex).ToString().PadLeft(20);
                String TypeError = ex.GetType().Name.PadLeft(40);
                String MsgError = ex.Message.PadLeft(200);
                String StackError = "";
                Log = DateTime.Now.ToString("MM/dd/yyyy hh:mm tt") + " " + StackError + "  " + TypeError + "  " + hrValue + "  " + MsgError;
                if (!File.Exists(Environment.CurrentDirectory + "\\ErrorLog.Log"))
                {
                    System.IO.StreamWriter s = File.CreateText(Environment.CurrentDirectory + "\\ErrorLog.Log");
                    s.Close();
                }

                System.IO.StreamWriter sw = System.IO.File.AppendText(Environment.CurrentDirectory + "\\ErrorLog.Log");
                sw.WriteLine(Log);
                sw.Close();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Error Processor", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Follows InnerException links to the deepest one. For example, a
        /// TargetInvocationException wrapping an InvalidOperationException that wraps an
        /// IOException returns the IOException. A null argument throws.
        /// </summary>
        public static Exception GetRootException(Exception ex)
        {
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            return ex;

        }

        /// <summary>
        /// Handles each key press on an editable combo box. Arrow and Escape keys do nothing.
        /// Return runs the view model's tree search and records its duration in milliseconds. Any
        /// other key refilters vm.TotalNodes by case-insensitive substring on the field named by
        /// SearchBy, where any value other than NodeCode or NodeName falls back to NodeAttr1.
        /// </summary>
        public static void TreeComboSearch(ComboBox cb, Key e, ImsPosLibrary.Helpers.BaseViewModelWithTree vm, string SearchBy = "NodeName")
        {
            if (e == Key.Down || e == Key.Up || e == Key.Escape || e == Key.Left || e == Key.Right)
            {
                return;
            }

            // PART_EditableTextBox is the template part of an editable ComboBox; when it is not
            // found, nothing happens.
            TextBox inputTxtBox = cb.Template.FindName("PART_EditableTextBox", cb) as TextBox;

            if (inputTxtBox != null)
            {
                if (e == Key.Return)
                {
                    DateTime dt1 = DateTime.Now;
                    vm.SearchCriteria = inputTxtBox.Text;
                    vm.SearchInTree(vm.Root, SearchBy);
                    DateTime dt2 = DateTime.Now;
                    vm.SearchTime = dt2.Subtract(dt1).TotalMilliseconds;
                    return;
                }

                string key = e.ToString();
                var SearchTxt = inputTxtBox.Text;

                if (SearchTxt == null)
                {
                    return;
                }

                // Copying matches into a new collection gives ItemsSource a fixed snapshot for the
                // current text rather than a lazily re-evaluated query.
                System.Collections.ObjectModel.ObservableCollection<ITreeNode> lstNodes = new System.Collections.ObjectModel.ObservableCollection<ITreeNode>();
                IEnumerable<ITreeNode> lst;
                if (SearchBy == "NodeCode")
                    lst = vm.TotalNodes.Where(nod => (nod.NodeCode?.ToUpper() ?? String.Empty).Contains(SearchTxt.ToUpper()));
                else if (SearchBy == "NodeName")
                    lst = vm.TotalNodes.Where(nod => (nod.NodeName?.ToUpper() ?? String.Empty).Contains(SearchTxt.ToUpper()));
                else
                    lst = vm.TotalNodes.Where(nod => (nod.NodeAttr1?.ToUpper() ?? String.Empty).Contains(SearchTxt.ToUpper()));
                foreach (ITreeNode node in lst)
                {
                    lstNodes.Add(node);
                }

                cb.ItemsSource = lstNodes;
                cb.SetValue(ComboBox.IsDropDownOpenProperty, true);
                // Changing ItemsSource and clearing the selection can overwrite the editable text,
                // so the typed text is restored next.
                cb.SelectedIndex = -1;

                inputTxtBox.Text = SearchTxt;

                // Collapsing the selection and moving the caret to the end lets the next key press
                // append to the text instead of replacing it.
                inputTxtBox.SelectionLength = 0;
                inputTxtBox.CaretIndex = inputTxtBox.Text.Length;
            }

        }
    }

}
