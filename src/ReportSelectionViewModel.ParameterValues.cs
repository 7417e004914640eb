/*
 * Builds the inputs for running a report's stored procedure and supports the selection screen
 * around it. GenerateParameters drives the main path: it checks the input, gets the procedure
 * name, and loads the procedure's parameter rows from REPORTDETAILS through GetSPParameters. For
 * each row it picks a value from fixed overrides, stored defaults, checkbox or option groups, or a
 * same-named property read by reflection. The file also builds account trees for selection, fills
 * attribute and product path lookups, computes opening and closing stock values, and expands
 * {Property} placeholders in header text.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Library;
using POS.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;

namespace POS
{
    public partial class ReportSelectionViewModel : ImsPosLibrary.Helpers.BaseViewModelWithTree
    {
        #region "Private Methods"

        /// <summary>
        /// Replaces each {Name} placeholder with the string value of the public property called
        /// Name. For example, "Stock as of {DATE2}" gets DATE2's ToString(). If the property is
        /// missing or its value is null, Replace receives null and the placeholder is removed. The
        /// lazy .+? stops each match at the first closing brace. A repeated placeholder is replaced
        /// everywhere on its first match, so later matches change nothing.
        /// </summary>
        private string GetDynamicHeaderText(string s)
        {
            Regex regex = new Regex("{(.+?)}");

            foreach (Match match in regex.Matches(s))
            {
                string s1 = match.Value.Substring(1, match.Value.Length - 2);
                string value = GetType().GetProperty(s1)?.GetValue(this)?.ToString();
                s = s.Replace(match.Value, value);
            }
            return s;
        }
        /// <summary>
        /// Runs RSP_STOCKVALUATION_FIFO twice on one command, first for opening stock (OSTOCK) and
        /// then for closing stock (CSTOCK). Any error is shown in a message box, and the values set
        /// so far are kept.
        /// </summary>
        private void CalculateStockValuation(object obj)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    cn.Open();
                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        // CommandTimeout is measured in seconds.
                        cmd.CommandTimeout = 120000;
                        cmd.CommandText = "RSP_STOCKVALUATION_FIFO";
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DIVISION", DIVISION);
                        // At the fiscal-year start, the opening value is taken on DATE1 itself
                        // with DETAIL 10. For any later start date it is the closing value of the
                        // day before DATE1, taken with DETAIL 50.
                        if (DATE1 == GlobalClass.CurFiscalYear.BeginDate)
                        {
                            cmd.Parameters.AddWithValue("@DATE", DATE1);
                            cmd.Parameters.AddWithValue("@DETAIL", 10);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@DATE", DATE1.AddDays(-1));
                            cmd.Parameters.AddWithValue("@DETAIL", 50);
                        }
                        cmd.Parameters.AddWithValue("@FYID", GlobalClass.CurFiscalYear.PhiscalID);
                        // A DBNull result leaves OSTOCK unchanged. If there are no rows,
                        // ExecuteScalar gives null, which passes the check, and Convert.ToDecimal
                        // turns it into 0.
                        var result = cmd.ExecuteScalar();
                        if (result != DBNull.Value)
                        {
                            OSTOCK = Convert.ToDecimal(result);
                        }
                        // The same parameter objects are reused with new values, so @DIVISION and
                        // @FYID stay as they were for the closing-stock call.
                        cmd.Parameters["@DATE"].Value = DATE2;
                        cmd.Parameters["@DETAIL"].Value = 50;
                        result = cmd.ExecuteScalar();
                        if (result != DBNull.Value)
                        {
                            CSTOCK = Convert.ToDecimal(result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);

            };

        }
        /// <summary>
        /// Returns true when a row marked HAS_DEFAULT = 1 has no matching property, or its property
        /// is currently null. GenerateParameters then leaves that parameter out of the dictionary
        /// instead of sending a value.
        /// </summary>
        private bool CheckDefaultParameter(ReportDetail rd)
        {
            var p = GetType().GetProperty(rd.PROPNAME);
            if (p == null)
            {
                if (rd.HAS_DEFAULT == 1)
                {
                    return true;
                }
            }
            else
                if (p != null && p.GetValue(this, null) == null && rd.HAS_DEFAULT == 1)
            {
                return true;
            }
            return false;

        }
        private object GetValue(ReportDetail rd)
        {
            var ck = ChkParams.Where(rpt => rpt.ParamenterName == rd.PARAMNAME.Substring(1) ||
                                     rpt.Name == rd.PARAMNAME.Substring(1)).FirstOrDefault();
            if (ck != null)
            {
                // An unchecked checkbox gives null, so the parameter is omitted rather than sent
                // empty.
                if (ck.Checked == 1)
                {
                    return ck.Value.Trim();
                }
                else
                {
                    return null;
                }
            }
            ///Cheking for Option button
            var optParam = OptParams.Where(opt => opt.ParamName == rd.PARAMNAME.Substring(1)).FirstOrDefault();
            if (optParam != null)
            {
                // The first checked option wins. If no option is checked, the parameter is
                // omitted.
                foreach (var option in optParam.Options)
                {
                    if (option.Checked == 1)
                    {
                        return option.Value.Trim();
                    }
                }
                return null;
            }

            var p = GetType().GetProperty(rd.PROPNAME);
            if (p == null)
            {
                if (rd.VALUE == null)
                {
                    return null;
                }
                else
                    return rd.VALUE.Trim();
            }
            object val = null;

            // Only SELECTEDACIDLIST and SELECTEDITEMLIST are turned into comma lists. Any other
            // ObservableCollection property leaves val null and falls through to the stored VALUE
            // or DBNull.
            if (p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(ObservableCollection<>))
            {
                var collection = (IEnumerable<object>)p.GetValue(this, null);
                if (collection != null)
                {

                    if (p.Name == "SELECTEDACIDLIST")
                    {
                        var oc = new ObservableCollection<Account>(collection.OfType<Account>());
                        val = GetSelectedAccountListString(oc, "DESCA");
                    }
                    else if (p.Name == "SELECTEDITEMLIST")
                    {
                        var oc = new ObservableCollection<TMenuitem>(collection.OfType<TMenuitem>());
                        val = GetSelectedItemListString(oc, "DESCA");
                    }
                }
            }
            else
            {
                val = GetType().GetProperty(rd.PROPNAME).GetValue(this, null);
            }
            // A property that is present but null falls back to the trimmed stored VALUE. If VALUE
            // is empty, DBNull.Value is returned so the parameter is still passed.
            if (val == null)
            {
                if (!String.IsNullOrEmpty(rd.VALUE))
                {
                    return rd.VALUE.Trim();
                }
                return DBNull.Value;
            }
            else
            {
                return val;
            }
        }
        /// <summary>
        /// Joins MCODE values with commas in collection order. For example, items "M1" and "M2"
        /// give "M1,M2", and an empty collection gives "".
        /// </summary>
        private string GetSelectedItemListString(ObservableCollection<TMenuitem> obs, string property)
        {
            string s = "";
            foreach (TMenuitem o in obs)
            {
                if (s == "")
                {
                    s = o.MCODE;
                }
                else
                {
                    s = s + "," + o.MCODE;
                }
            }
            return s;
        }
        /// <summary>
        /// Joins ACID values with commas. For example, accounts "A1" and "A2" give "A1,A2".
        /// </summary>
        private string GetSelectedAccountListString(ObservableCollection<Account> obs, string property)
        {
            string s = "";
            foreach (Account ac in obs)
            {
                if (s == "")
                {
                    s = ac.ACID;
                }
                else
                {
                    s = s + "," + ac.ACID;
                }
            }
            return s;
        }

        /// <summary>
        /// Loads the REPORTDETAILS rows into Parameters. When ProcName is given, only rows whose
        /// PARAMNAME is an actual parameter of that procedure in sys.all_parameters are kept.
        /// </summary>
        private void GetSPParameters(string RName, string ProcName = "")
        {
            string sqlString;
            using (var con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                if (string.IsNullOrEmpty(ProcName))
                {
                    sqlString = "SELECT PARAMNAME, ISNULL(DATATYPE,'') DATATYPE, ISNULL(PROPNAME,'') PROPNAME, ISNULL(HAS_DEFAULT, 0) HAS_DEFAULT, VALUE,ISNULL(ISREPORTPARAMETER,0) ISREPORTPARAMETER,PRINTLABEL,PRINTALTERNATEVALUE_QUERY FROM REPORTDETAILS WHERE REPORTNAME = @RName";
                }
                else
                {
                    sqlString = @"SELECT PARAMNAME, ISNULL(DATATYPE,'') DATATYPE, ISNULL(PROPNAME,'') PROPNAME, ISNULL(HAS_DEFAULT, 0) HAS_DEFAULT, VALUE,ISNULL(ISREPORTPARAMETER,0) ISREPORTPARAMETER,PRINTLABEL,PRINTALTERNATEVALUE_QUERY FROM REPORTDETAILS WHERE REPORTNAME = @RName AND PARAMNAME IN
                                        (
                                             SELECT name FROM SYS.all_parameters WHERE OBJECT_id = OBJECT_ID(@ProcName)
                                        )";
                }
                Parameters = new List<ReportDetail>(con.Query<ReportDetail>(sqlString, new { RName, ProcName }));
                // With no matching rows, one REPORTDETAILS row is seeded per procedure parameter,
                // then the same query runs again. DATATYPE comes from the SQL type name, and
                // PROPNAME is the parameter name without its first character.
                if (Parameters.Count == 0)
                {
                    string insertString = @"INSERT INTO REPORTDETAILS(REPORTNAME,PARAMNAME,DATATYPE,PROPNAME,HAS_DEFAULT,VALUE,ISREPORTPARAMETER,PRINTLABEL,PRINTALTERNATEVALUE_QUERY)
                        SELECT @RName, a.PARAMNAME,CASE WHEN ISNULL(b.DATATYPE,'')='' THEN a.DATATYPE else b.DATATYPE END AS DATATYPE,
                        CASE WHEN  ISNULL(b.PROPNAME,'')='' THEN RIGHT(a.PARAMNAME,LEN(a.PARAMNAME)-1) ELSE b.PROPNAME END PROPNAME, ISNULL(HAS_DEFAULT, 0) HAS_DEFAULT,
                        VALUE,ISNULL(ISREPORTPARAMETER,0) ISREPORTPARAMETER,PRINTLABEL,PRINTALTERNATEVALUE_QUERY
                        FROM (SELECT @RName REPORTNAME, name PARAMNAME,type_name(system_type_id) as DATATYPE FROM SYS.all_parameters WHERE OBJECT_id = OBJECT_ID(@ProcName)) a left join REPORTDETAILS b
                        on a.REPORTNAME=b.REPORTNAME AND a.PARAMNAME=b.PARAMNAME
                        WHERE a.REPORTNAME = @RName ";

                    con.Execute(insertString, new { RName, ProcName });
                    Parameters = new List<ReportDetail>(con.Query<ReportDetail>(sqlString, new { RName, ProcName }));
                }


            }
        }

        public void GetAttributeList()
        {
            {
                // Returns early with no attribute name, leaving AttributeList unchanged. A null
                // MCODE becomes "%", which matches every barcode row.
                if (string.IsNullOrEmpty(AttributeName)) return;
                using (SqlConnection cn = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    // The column name is built into the SQL text, so it goes through
                    // GlobalClass.SqlSafeString, while MCODE is a bound parameter.
                    AttributeList = cn.Query<string>("SELECT DISTINCT " + GlobalClass.SqlSafeString(AttributeName, true) + " FROM BARCODE_DETAIL WHERE MCODE LIKE @MCODE", new { MCODE = MCODE ?? "%" }).ToList();
                }
            }
        }
        #endregion
        #region "Public Methods"
        #region "TREE LOAD FOR ACCOUNT MASTER"
        /// <summary>
        /// Fills TreeSource and AccountLedgerList with one root node. For normal accounts the root
        /// is a synthetic "Accounts" node holding Balance Sheet (BS) and Profit and Loss (PL)
        /// branches. For party lists the "PA" node itself becomes the root.
        /// </summary>
        protected virtual void LoadTreeForAccount(bool IsPartyList = false, bool GroupOnly = true)
        {
            try
            {
                if (!IsPartyList)
                {
                    using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                    {
                        // Accounts whose ACID starts with "PA" are excluded here and shown only in
                        // the party tree.
                        string s = "SELECT ACID,ISNULL(ACCODE,'') ACCODE, ISNULL(PARENT,'') PARENT,ACNAME, TYPE, LEVELS FROM RMD_ACLIST WHERE LEFT(ACID, 2) <> 'PA'";
                        TreeSource = cn.Query<Account>(s).Cast<ITreeNode>().ToList();
                    }

                    AccountLedgerList = new ObservableCollection<Account>();
                    Root = new Account { ACNAME = "Accounts", ACID = "", TYPE = "G", IsExpanded = true, IsMatch = true, LEVELS = 0 };

                    var BalanceAc = new Account { ACID = "BS", ACNAME = "Balance Sheet", TYPE = "G", IsExpanded = true, LEVELS = 0, Parent = Root as Account };
                    // Children are matched by ParentID equal to ACID, so BS and PL collect the
                    // top-level groups whose PARENT is "BS" or "PL".
                    LoadChild(BalanceAc, null, true);
                    BalanceAc.PropertyChanged += ATree_PropertyChanged;
                    Root.Children.Add(BalanceAc);

                    var PLAc = new Account { ACID = "PL", ACNAME = "Profil Loss", TYPE = "G", IsExpanded = true, LEVELS = 0, Parent = Root as Account };
                    LoadChild(PLAc, null, true);
                    PLAc.PropertyChanged += ATree_PropertyChanged;
                    Root.Children.Add(PLAc);

                    AccountLedgerList.Add(Root as Account);
                }
                else
                {
                    using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                    {
                        string s = "SELECT ACID,ISNULL(ACCODE,'') ACCODE, ISNULL(PARENT,'') PARENT,ACNAME, TYPE, LEVELS FROM RMD_ACLIST WHERE LEFT(ACID, 2) = 'PA'";
                        TreeSource = cn.Query<Account>(s).Cast<ITreeNode>().ToList();
                    }

                    AccountLedgerList = new ObservableCollection<Account>();

                    var PartyAc = new Account { ACNAME = "Party Account", ACID = "PA", TYPE = "G", IsExpanded = true, IsMatch = true, LEVELS = 0 };
                    LoadChild(PartyAc, null, true);
                    PartyAc.PropertyChanged += ATree_PropertyChanged;
                    Root = PartyAc;

                    AccountLedgerList.Add(Root as Account);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Recursively copies TreeSource rows under Parent, ordered by NodeName. When GroupOnly is
        /// set, accounts of TYPE "A" are skipped. Each child is added to _TotalNodes, and group
        /// children are also added to LedgerTypelist.
        /// </summary>
        protected virtual void LoadChild(Account Parent, Account _AccountType = null, bool GroupOnly = true)
        {
            try
            {
                foreach (Account r in TreeSource.Where(x => x.ParentID == Parent.ACID).OrderBy(x => x.NodeName))
                {
                    if (GroupOnly && r.TYPE == "A") continue;
                    Account Child = new Account() { ACNAME = r.ACNAME, ACID = r.ACID, TYPE = r.TYPE, ACCODE = r.ACCODE, Parent = Parent, IsMatch = true, LEVELS = r.LEVELS, PType = r.PType, BANK = r.BANK, ACCOUNTNUMBER = r.ACCOUNTNUMBER, BANKID = r.BANKID, BRANCH = r.BRANCH };
                    // A level-1 node becomes the AccountType for itself and for every descendant
                    // reached through this call.
                    if (r.LEVELS == 1)
                    {
                        _AccountType = Child;
                    }
                    Child.AccountType = _AccountType;
                    Parent.Children.Add(Child);
                    Child.PropertyChanged += ATree_PropertyChanged;
                    _TotalNodes.Add(Child);
                    if (r.IsGroup)
                    {
                        // Recursion always passes GroupOnly = true, so deeper levels also skip
                        // TYPE "A" rows.
                        LoadChild(Child, _AccountType, true);
                        LedgerTypelist.Add(Child);
                    }

                }
            }
            catch (Exception _ex)
            {
                LocalSettings.ProcessError(_ex, "Ledger Account");
            }
        }

        /// <summary>
        /// Any property change on a tree node, such as a selection or expansion, sets PARENT to
        /// that node's NodeID.
        /// </summary>
        private void ATree_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PARENT = ((Account)sender)?.NodeID;

        }
        #endregion
        public ObservableCollection<Product> PItem
        {
            get { return _PItem; }
            set
            {
                _PItem = value;



                OnPropertyChanged(nameof(PItem));

            }
        }
        /// <summary>
        /// Creates the product tree on first access. It removes the handler before adding it, so
        /// repeated gets attach only one subscription.
        /// </summary>
        public ProductTreeViewModel PTreeVM
        {
            get
            {
                if (_PTreeVM == null)
                {
                    _PTreeVM = new ProductTreeViewModel(false);
                }
                _PTreeVM.PropertyChanged -= _PTreeVM_PropertyChanged;
                _PTreeVM.PropertyChanged += _PTreeVM_PropertyChanged;
                return _PTreeVM;
            }
            set
            {
                _PTreeVM = value;

                OnPropertyChanged(nameof(PTreeVM));

            }
        }
        private void _PTreeVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PTreeVM.SelectedItem != null)
            {

                // The menuitem lookup runs only when the selected code actually changes, not on
                // every property change from the tree.
                if (selectedTreeMcode != PTreeVM.SelectedItem.NodeID)
                {
                    selectedTreeMcode = PTreeVM.SelectedItem.NodeID;


                    using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                    {
                        var r = cn.Query("select PATH from menuitem where mcode=@MCODE", new { MCODE = selectedTreeMcode }).FirstOrDefault();
                        if (r != null)
                        {
                            // If a row is found with a null PATH, PATH becomes "". If no row is
                            // found, PATH keeps its previous value.
                            PATH = r.PATH?.ToString() ?? "";
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Joins the names of checked cost centers with colons. For example, "North" and "South"
        /// give "North:South", and no checked entries give "".
        /// </summary>
        private string GetCostCentersChecked()
        {
            string _retVal = "";
            foreach (ImsPosLibraryCore.Models.CostCenterCheck cc in CostCenterList.Where(x => x.IsChecked))
            {
                if (_retVal == "")
                {
                    _retVal = cc.CostCenterName;
                }
                else
                {
                    _retVal = _retVal + ":" + cc.CostCenterName;
                }
            }
            return _retVal;
        }
        /// <summary>
        /// The argument is the target file name. A null or empty name returns before any progress
        /// is shown.
        /// </summary>
        private async void ExecuteSaveAllLedger(object obj)
        {
            try
            {
                // errorString is cleared first so the final message reports only what collects
                // during this LoadAllLedger run.
                errorString = "";
                string filename = "";
                if (obj != null)
                {
                    filename = obj.ToString();
                }

                if (filename == "") return;
                ProgressValue = 1;
                await LoadAllLedger(filename);

                ProgressValue = 100;

                if (errorString != "")
                {
                    errorString = "Following error occured ." + errorString;
                }


                // Success is reported through IMSErrorHandler together with any collected errors.
                // Exceptions are reported the same way instead of being thrown from this async
                // void method.
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("File Save", "File saved in " + filename + ". " + errorString));
            }
            catch (Exception ex)
            {

                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("SaveAllLedger", ex.Message, ex));
            }

        }

        /// <summary>
        /// Returns the procedure name and a dictionary keyed by full PARAMNAME. It returns (null,
        /// null) when validation fails or no procedure is found.
        /// </summary>
        private (string, Dictionary<string, object>) GenerateParameters()
        {
            if (!validate())
            {
                return (null, null);
            }

            using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                cn.Open();

                ProcName = GetStoredProcedure();
                if (String.IsNullOrEmpty(ProcName))
                {
                    return (null, null);
                }
                // Parameters is reloaded for this report and procedure, so each call reflects the
                // procedure's current parameter list.
                GetSPParameters(_ReportName, ProcName);


                Dictionary<string, object> values = new Dictionary<string, object>();
                foreach (ReportDetail rd in Parameters)
                {
                    //Parameter comes from Fixed report Parameter Dictonary (If Entry in Dictionay, Overide all ther parameter settings)
                    if (fixedReportParams.Count > 0)
                    {
                        object FixedParam = null;
                        // Fixed entries are keyed by the name without its first character. A
                        // non-null entry is converted to a string and overrides every other
                        // source.
                        fixedReportParams.TryGetValue(rd.PARAMNAME.Substring(1), out FixedParam);
                        if (FixedParam != null)
                        {
                            values.Add(rd.PARAMNAME, FixedParam.ToString());
                            continue;
                        }
                    }

                    ///For ParametersWithOut Property Name Take Default Values Of Parameters 
                    if (String.IsNullOrEmpty(rd.PROPNAME))
                    {
                        if (!String.IsNullOrEmpty(rd.VALUE))
                        {
                            // Rows with no PROPNAME are sent only when they have a stored VALUE,
                            // and are otherwise omitted.
                            values.Add(rd.PARAMNAME, rd.VALUE);
                        }
                        continue;
                    }
                    if (CheckDefaultParameter(rd))
                    {
                        continue;
                    }
                    object val = GetValue(rd);
                    if (val != null)
                    {
                        // Dictionary.Add throws on a repeated key, so two rows with the same
                        // PARAMNAME would stop the build.
                        values.Add(rd.PARAMNAME, val);
                    }
                }
                return (ProcName, values);
            }
        }

        #endregion


    }
}
