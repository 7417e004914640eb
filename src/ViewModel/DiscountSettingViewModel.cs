/*
 * Lets the user view and edit discount mode, rate and amount on MENUITEM rows, and writes the
 * edits back. The rows can be picked by group and category, read from a scheme column, or imported
 * from a spreadsheet. Each search runs a Dapper query into DataSource. It then shows the rows in
 * oMenuitemlist, either flat or as a tree that LoadTree builds from PARENT links.
 * NewNode_PropertyChanged sets RowChanged on a row when its discount fields change, and imported
 * rows are flagged directly. ExecuteSave walks oMenuitemlist through UpdateProduct inside one
 * transaction, so a search or import must fill the list before a save has anything to write.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Library;
using POS.ViewModel.Configuration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

namespace POS.ViewModel
{
    /// <summary>
    /// Screen model for item discounts; queries open their own connections on
    /// GlobalClass.DataConnectionString rather than going through the data access objects declared
    /// below.
    /// </summary>
    public class DiscountSettingViewModel : BaseViewModel
    {
        /// <summary>
        /// Receives whatever SetCategory is given; the searches filter on Category, not on this
        /// field.
        /// </summary>
        public String CategoryValueFromSchemeDiscountViewModel;
        public ScheduleViewModel SVM { get; set; }
        private ObservableCollection<object> _CategoryList;
        public ObservableCollection<object> CategoryList
        {
            get { return _CategoryList; }
            set { _CategoryList = value; OnPropertyChanged("CategoryList"); }
        }
        public DiscountSettingDataAccessLayer ssu = new DiscountSettingDataAccessLayer() { ConnString = GlobalClass.TConnectionString };
        private Product _SelectedMGroup;
        private bool _IsCheckedTree;
        /// <summary>
        /// Starts as the LIKE wildcard, so a search before any category is chosen matches every
        /// MCAT value.
        /// </summary>
        private string _Category = "%";
        private List<Product> _menuList;
        private string _SchemeTypeForMember;
        private SchemeSaveAndUpdateDAL ssuDAL = new SchemeSaveAndUpdateDAL() { ConnString = GlobalClass.TConnectionString };
        /// <summary>
        /// Result of the most recent query; LoadTree and the flat-list builders read from it, so it
        /// must be filled before either runs.
        /// </summary>
        private IEnumerable<Product> DataSource;
        /// <summary>
        /// The rows bound to the grid and the set ExecuteSave walks; tree mode holds a single
        /// synthetic root here, flat mode holds every row.
        /// </summary>
        public ObservableCollection<Product> _omenuitemlist;
        private DataTable _dataTable;
        public string Category
        {
            get { return _Category; }
            set { _Category = value; OnPropertyChanged("Category"); }
        }

        public ObservableCollection<Product> oMenuitemlist
        {
            get { return _omenuitemlist; }
            set { _omenuitemlist = value; OnPropertyChanged("oMenuitemlist"); }
        }

        private List<Product> _MGroupList;
        public List<Product> MGroupList
        {
            get { return _MGroupList; }
            set { _MGroupList = value; OnPropertyChanged("MGroupList"); }
        }
        public Product SelectedMGroup
        {
            get { return _SelectedMGroup; }
            set
            {
                _SelectedMGroup = value;
                OnPropertyChanged("SelectedMGroup");
            }
        }
        public string SchemeTypeForMember
        {
            get { return _SchemeTypeForMember; }
            set { _SchemeTypeForMember = value; OnPropertyChanged("SchemeTypeForMember"); }
        }
        /// <summary>
        /// Chooses between the nested view built by LoadTree and a flat list in every search
        /// method.
        /// </summary>
        public bool IsTreeFormat
        {
            get { return _IsCheckedTree; }
            set { _IsCheckedTree = value; OnPropertyChanged("IsTreeFormat"); }
        }
        /// <summary>
        /// The setter raises no change notification, so bindings do not see a new list assigned
        /// here.
        /// </summary>
        public List<Product> MenuList
        {
            get { return _menuList; }
            set { _menuList = value; }
        }
        /// <summary>
        /// Builds new Product objects from the shared group list, sorted by DESCA, so selections
        /// here work on copies. If copying throws, the error is shown and the commands below stay
        /// unassigned.
        /// </summary>
        public DiscountSettingViewModel()
        {
            try
            {
                oMenuitemlist = new ObservableCollection<Product>();
                MGroupList = StaticCollection.MGroupList.Select(x => new Product()
                {
                    MCODE = x.MCODE,
                    PARENT = x.PARENT,
                    DESCA = x.DESCA,
                    MCAT = x.MCAT,
                    MGROUP = x.MGROUP,
                    TYPE = x.TYPE,
                    DISMODE = x.DISMODE,
                    DISRATE = x.DISRATE,
                    BASEUNIT = x.BASEUNIT,
                    DISAMOUNT = x.DISAMOUNT,
                    RATE_A = x.RATE_A,

                }).OrderBy(x => x.DESCA).ToList();
                SaveCommand = new RelayCommand(ExecuteSave);
                RunCommand = new RelayCommand(ExecuteSearch);
                RunCommandForMember = new RelayCommand(ExecuteSearchForMember);
                RadioButtonValidationCommand = new RelayCommand(ExecuteValidation);
                ImportCommand = new RelayCommand(ExecuteImport);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Discount Setting", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
        /// <summary>
        /// Recursively attaches to Parent every DataSource row whose PARENT equals Parent.MCODE,
        /// sorted by name. Rows whose TYPE is "G" are expanded the same way before being added.
        /// Rows not reachable from the root's code never appear in the tree.
        /// </summary>
        private void LoadTree(Product Parent)
        {
            foreach (var child in DataSource.Where(x => x.PARENT == Parent.MCODE).OrderBy(x => x.DESCA))
            {
                // The P* fields keep the loaded discount values beside the editable ones. PRERATE
                // is rounded to 2 places, while PRERATE1 is rounded to a whole number, so a RATE_A
                // of 12.5 gives 12 under banker's rounding.
                Product NewNode = new Product(1)
                {
                    MCODE = child.MCODE,
                    DESCA = child.DESCA,
                    PARENT = child.PARENT,
                    TYPE = child.TYPE,
                    MENUCODE = child.MENUCODE,
                    MCAT = child.MCAT,
                    MGROUP = child.MGROUP,
                    DISMODE = child.DISMODE,
                    DISRATE = child.DISRATE,
                    PDisMode = child.DISMODE,
                    PDisrate = child.DISRATE,
                    PMCAT = child.MCAT,
                    PMCAT1 = child.MCAT1,
                    RATE_A = child.RATE_A,
                    BASEUNIT = child.BASEUNIT,
                    DISAMOUNT = child.DISAMOUNT,
                    PRERATE = Math.Round(child.PRERATE, 2),
                    PRERATE1 = Math.Round(child.RATE_A),
                    VAT = child.VAT,
                };
                // Subscribing each node lets an edit anywhere in the tree flag that node for
                // UpdateProduct.
                NewNode.PropertyChanged += NewNode_PropertyChanged;
                if (child.TYPE == "G")
                {
                    LoadTree(NewNode);
                }
                // The child is appended only after its own subtree is complete.
                Parent.Children.Add(NewNode);
            }
        }

        /// <summary>
        /// Only the three discount properties mark a row changed; edits to other fields, such as
        /// PRERATE1, leave RowChanged as it is and are not saved.
        /// </summary>
        protected virtual void NewNode_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DISMODE" || e.PropertyName == "DISRATE" || e.PropertyName=="DISAMOUNT")
                (sender as Product).RowChanged = 1;
        }
        private void ExecuteValidation(object obj)
        {
        }
        /// <summary>
        /// Asks for confirmation and then writes every flagged row in one transaction. The list is
        /// emptied afterwards, and any exception is rolled back and propagates to the caller
        /// instead of being shown here.
        /// </summary>
        protected override void ExecuteSave(object obj)
        {
            if (oMenuitemlist == null && SelectedMGroup == null)
            {
                MessageBox.Show("Please select product Catageory Item further Proceed", "Alert");
                return;
            }
            if (MessageBox.Show("Previous Catageory Mapping will be Permanantly Updated and will not able to recover.Do you want to continue?", "IMS-POS", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    using (SqlCommand cmdsave = cn.CreateCommand())
                    {
                        cn.Open();
                        // One command and one transaction are shared across the whole recursive
                        // walk, so either every flagged row is updated or none are.
                        SqlTransaction trans = cn.BeginTransaction();
                        cmdsave.Transaction = trans;
                        try
                        {
                            foreach (Product mi in oMenuitemlist)
                            {
                                UpdateProduct(mi, cmdsave);
                            }
                            trans.Commit();
                            // Replacing the list after commit clears the grid, and a second save
                            // without a new search writes nothing.
                            oMenuitemlist = new ObservableCollection<Product>();

                        }
                        catch (Exception)
                        {
                            // A SqlTransaction reports a null Connection once it is no longer
                            // usable, so rollback is attempted only while it still is.
                            if (trans.Connection != null)
                                trans.Rollback();
                            throw;
                        }
                    }
                }
                MessageBox.Show("Category Mapped Sucessfully", "Alert");
            }
            catch (Exception)
            {

                throw;
            }

        }
        /// <summary>
        /// Loads items with their parent's name as DESCB and the linked scheme name, filtered by
        /// LIKE on both MGROUP and MCAT.
        /// </summary>
        public void ExecuteSearch(object obj)
        {
            var menuName = MenuName;
            try
            {
                using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    var sql = @"SELECT M.MCODE,P.DESCA DESCB, M.PARENT,M.DESCA,M.MENUCODE,M.MCAT,M.MGROUP,M.TYPE,M.DISMODE, M.DISRATE, M.DISAMOUNT, M.RATE_A, M.BASEUNIT, M.VAT,dr.SchemeName 
                                FROM MENUITEM M LEFT JOIN MENUITEM P ON M.PARENT = P.MCODE 
                                LEFT JOIN DISCOUNT_RATE dr on M.Scheme_E=dr.DisID 
                                WHERE M.MGROUP LIKE @MGROUP  AND M.MCAT like @Category";
                    // A null Category or no selected group becomes "%", so that filter matches
                    // everything.
                    DataSource = cn.Query<Product>(sql, new { Category = Category ?? "%", MGROUP = SelectedMGroup?.MCODE ?? "%" });
                }
                // Tree mode reads SelectedMGroup.MCODE; with no group selected this throws, and
                // the catch below shows the message.
                if (IsTreeFormat)
                {

                    List<Product> newnlist = new List<Product>();
                    // Synthetic root of type "G" that carries the group's code, so LoadTree finds
                    // the items whose PARENT is the group.
                    var Parent = new Product()
                    {
                        MCODE = SelectedMGroup.MCODE,
                        DESCA = SelectedMGroup.DESCA,
                        TYPE = "G",
                    };
                    LoadTree(Parent);


                    newnlist.Add(Parent);
                    oMenuitemlist = new ObservableCollection<Product>(newnlist);
                }
                else
                {
                    // Rows already given a nonzero rate or amount are kept, and their MCODEs are
                    // removed from the fresh results. Pending edits therefore survive a new search
                    // without duplicates. Example: the list holds A at 5% and B at 0, and the
                    // query returns A, B and C. The result is the kept A at 5%, then B and C
                    // fresh.
                    var items = oMenuitemlist.Where(x => x.DISRATE != decimal.Zero || x.DISAMOUNT != decimal.Zero).ToList();
                    foreach (var item in items)
                    {
                        // ToList snapshots the sequence before each filter, so every pass drops
                        // one more kept MCODE.
                        DataSource = DataSource.ToList().Where(x => x.MCODE != item.MCODE);
                    }
                    items.AddRange(DataSource);
                    oMenuitemlist = new ObservableCollection<Product>(items);
                    foreach (var item in oMenuitemlist)
                    {
                        // Flat rows get the unrounded RATE_A as PRERATE1, unlike tree nodes, which
                        // are rounded.
                        item.PRERATE1 = item.RATE_A;
                        item.PropertyChanged += NewNode_PropertyChanged;
                    }
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Discount Setting", MessageBoxButton.OK, MessageBoxImage.Error);

            }
        }
        /// <summary>
        /// Stores a non-null argument as the scheme column name and returns false in every case; a
        /// non-string argument makes the cast throw.
        /// </summary>
        public bool Discount_Name(object obj)
        {
            if (obj != null)
            {
                SchemeTypeForMember = (string)obj;
            }
            return false;
        }
        /// <summary>
        /// Reads the discount rate from the MENUITEM column named by SchemeTypeForMember, aliased
        /// as DISRATE. The grid therefore shows and edits that scheme's rate in the usual DISRATE
        /// field.
        /// </summary>
        public void ExecuteSearchForMember(object obj)
        {
            var menuName = MenuName;
            if (SelectedMGroup == null)
            {
                MessageBox.Show("Please select Product Category First", "Alert");
                return;
            }
            try
            {
                using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    // Returning here leaves the using block, which disposes the connection that
                    // has not yet been opened.
                    if (SchemeTypeForMember == null)
                    {
                        MessageBox.Show("Please Select Scheme-Type first!");
                        return;
                    }
                    var sql = "";
                    // Bracket-quoting with doubled closing brackets keeps the name a single
                    // identifier; for example, Gold]x becomes [Gold]]x].
                    var schemeColumn = "[" + SchemeTypeForMember.Replace("]", "]]") + "]";
                    // A group code of "%" drops the MGROUP condition altogether; any other code is
                    // matched exactly, not with LIKE.
                    if (SelectedMGroup.MCODE == "%")
                    {
                        sql = "SELECT M." + schemeColumn + " DISRATE,M.MCODE,M.PARENT,M.DESCA, P.DESCA DESCB, M.MENUCODE,M.MCAT,M.MGROUP,M.TYPE,M.DISMODE, M.RATE_A, M.BASEUNIT, M.DISAMOUNT,M.VAT FROM MENUITEM M LEFT JOIN MENUITEM P ON M.PARENT = P.MCODE  WHERE  M.MCAT like @Category";
                    }
                    else
                    {
                        sql = "SELECT M." + schemeColumn + " DISRATE,M.MCODE,M.PARENT,M.DESCA, P.DESCA DESCB,M.MENUCODE,M.MCAT,M.MGROUP,M.TYPE,M.DISMODE, M.RATE_A, M.BASEUNIT, M.DISAMOUNT,M.VAT FROM MENUITEM M LEFT JOIN MENUITEM P ON M.PARENT = P.MCODE  WHERE M.MGROUP = @MGROUP AND M.MCAT like @Category";
                    }
                    // Here a null Category becomes an empty string, so LIKE matches only an empty
                    // MCAT rather than every category, as ExecuteSearch does.
                    DataSource = cn.Query<Product>(sql, new { Category = Category ?? "", MGROUP = SelectedMGroup.MCODE ?? "" });
                }

                if (IsTreeFormat)
                {

                    List<Product> newnlist = new List<Product>();
                    var Parent = new Product()
                    {
                        MCODE = SelectedMGroup.MCODE,
                        DESCA = SelectedMGroup.DESCA,
                        TYPE = "G",
                    };
                    LoadTree(Parent);


                    newnlist.Add(Parent);
                    oMenuitemlist = new ObservableCollection<Product>(newnlist);
                }
                else
                {
                    // For all groups the rows are shown as returned. For one group, only TYPE "A"
                    // rows of that group are copied into Product(DIVISIONS), with the loaded
                    // values saved in the P* fields.
                    if (SelectedMGroup.MCODE == "%")
                    {
                        oMenuitemlist = new ObservableCollection<Product>(DataSource);
                    }
                    else
                    {
                        oMenuitemlist = new ObservableCollection<Product>(DataSource.Where(x => x.MGROUP == SelectedMGroup.MCODE && x.TYPE == "A").Select(x => new Product(x.DIVISIONS)
                        {
                            MCODE = x.MCODE,
                            MENUCODE = x.MENUCODE,
                            PARENT = x.PARENT,
                            DESCA = x.DESCA,
                            DESCB = x.DESCB,
                            TYPE = x.TYPE,
                            DISMODE = x.DISMODE,
                            DISRATE = x.DISRATE,
                            MGROUP = x.MGROUP,
                            MCAT = x.MCAT,
                            PDisrate = x.DISRATE,
                            PDisMode = x.DISMODE,
                            PMCAT = x.MCAT,
                            PMCAT1 = x.MCAT1,
                            SchemeName = x.SchemeName,
                            DISAMOUNT = x.DISAMOUNT,
                            BASEUNIT = x.BASEUNIT,
                            RATE_A = x.RATE_A,
                        }));
                    }
                    foreach (var item in oMenuitemlist)
                    {
                        item.PropertyChanged += NewNode_PropertyChanged;
                    }
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Discount Setting", MessageBoxButton.OK, MessageBoxImage.Error);

            }


        }
        /// <summary>
        /// obj must expose members named value and DiscountItem_Mgroup. Otherwise the dynamic
        /// access throws and the catch shows the error. The query itself filters on SelectedMGroup,
        /// which must be set.
        /// </summary>
        public void LoadValueFrom_DisSchemeTable(object obj)
        {
            try
            {
                dynamic param = obj;
                var value = param.value;
                var DiscountItem_Mgroup = param.DiscountItem_Mgroup;
                using (SqlConnection cn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    String sql = "select MCODE,PARENT,DESCA,Mgroup,DISRATE,DISAMOUNT,SCHEME_E,TYPE from menuitem where MGROUP = @MGROUP";
                    // Only the selected group's rows are read, and the query returns just eight
                    // columns, so other Product fields stay at their defaults.
                    DataSource = cn.Query<Product>(sql, new { MGROUP = SelectedMGroup.MCODE });
                    if (IsTreeFormat)
                    {

                        List<Product> newnlist = new List<Product>();
                        var Parent = new Product()
                        {
                            MCODE = SelectedMGroup.MCODE,
                            DESCA = SelectedMGroup.DESCA,
                            TYPE = "G",
                        };
                        LoadTree(Parent);


                        newnlist.Add(Parent);
                        oMenuitemlist = new ObservableCollection<Product>(newnlist);
                    }
                    else
                    {

                        oMenuitemlist = new ObservableCollection<Product>(DataSource.Where(x => x.MGROUP == SelectedMGroup.MCODE && x.TYPE == "A").Select(x => new Product(x.DIVISIONS)
                        {
                            MCODE = x.MCODE,
                            MENUCODE = x.MENUCODE,
                            PARENT = x.PARENT,
                            DESCA = x.DESCA,
                            TYPE = x.TYPE,
                            DISMODE = x.DISMODE,
                            DISRATE = x.DISRATE,
                            MGROUP = x.MGROUP,
                            MCAT = x.MCAT,
                            PDisrate = x.DISRATE,
                            PDisMode = x.DISMODE,
                            PMCAT = x.MCAT,
                            PMCAT1 = x.MCAT1,
                            DISAMOUNT = x.DISAMOUNT,
                            BASEUNIT = x.BASEUNIT,
                            RATE_A = x.RATE_A,
                        }));
                        // Subscribes each flat row so later edits set RowChanged.
                        oMenuitemlist.ToList().ForEach(x =>
                        {
                            x.PropertyChanged += NewNode_PropertyChanged;
                        });
                    }



                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Discount Setting", MessageBoxButton.OK, MessageBoxImage.Error);

            }


        }
        /// <summary>
        /// Depth-first walk that writes flagged nodes and always descends into Children, so flagged
        /// items under an unflagged group are still saved. A parent is written before its children.
        /// If a group is changed to 10 and one child to 5, the group's update first sets that child
        /// to 10, then the child's own update sets it back to 5.
        /// </summary>
        protected virtual void UpdateProduct(Product mi, SqlCommand cmdsave)
        {
            if (mi.RowChanged > 0)
            {
                // The WHERE clause also matches rows whose PARENT or MGROUP equals this code, so
                // saving a changed group node pushes its mode, rate and amount onto every item under
                // it in the same statement.
                cmdsave.CommandText = "UPDATE MENUITEM SET DISMODE = @DISMODE, DISRATE = @DISRATE, DISAMOUNT = @DISAMOUNT WHERE MCODE = @MCODE OR PARENT = @MCODE OR MGROUP=@MCODE";
                cmdsave.Parameters.AddWithValue("@DISMODE", mi.DISMODE);
                cmdsave.Parameters.AddWithValue("@DISRATE", mi.DISRATE);
                cmdsave.Parameters.AddWithValue("@DISAMOUNT", mi.DISAMOUNT);
                cmdsave.Parameters.AddWithValue("@MCODE", mi.MCODE);
                cmdsave.ExecuteNonQuery();
                // Clearing lets the next call add the same parameter names again instead of
                // stacking a second set on the shared command.
                cmdsave.Parameters.Clear();
            }
            foreach (var item in mi.Children)
            {
                UpdateProduct(item, cmdsave);
            }
        }
        /// <summary>
        /// Bound command for the radio buttons; ExecuteValidation performs no work.
        /// </summary>
        public RelayCommand RadioButtonValidationCommand { get; set; }
        /// <summary>
        /// Runs the group and category search.
        /// </summary>
        public RelayCommand RunCommand { get; set; }
        /// <summary>
        /// Runs the scheme-column search.
        /// </summary>
        public RelayCommand RunCommandForMember { get; set; }

        public void SetCategory(String value)
        {
            CategoryValueFromSchemeDiscountViewModel = value;
        }

        /// <summary>
        /// Import only fills the grid; nothing reaches the database until ExecuteSave runs.
        /// </summary>
        protected override void ExecuteImport(object obj)
        {
            GetExcelDatasToList();
            return;
        }
        /// <summary>
        /// Reads a spreadsheet table and matches each ItemCode to a product by MENUCODE. Each match
        /// is copied into a new row with the file's discount values, flagged as changed and
        /// appended to oMenuitemlist. Codes with no match each show a message, and the loop goes on
        /// with the next row.
        /// </summary>
        public void GetExcelDatasToList()
        {
            try
            {
                var dt = CsvToDataTable.getExcelDataToDataTable();
                var excelHeaders = new[] { "ItemCode", "DiscountRate", "DiscountAmount" };
                // All absent headers are reported together; a file lacking DiscountAmount gets a
                // message that names just that column.
                var missingHeaders = excelHeaders.Where(x => !dt.Columns.Contains(x));
                if (missingHeaders.Any())
                    throw new Exception("One or More required fields are missing." + Environment.NewLine + string.Join(",", missingHeaders));
                foreach (var i in dt.AsEnumerable().Select(i => new
                {
                    MENUCODE = CsvToDataTable.GetFieldValue<string>(i, "ItemCode", ""),
                    DISRATE = CsvToDataTable.GetFieldValue<decimal>(i, "DiscountRate", 0),
                    DISAMOUNT=CsvToDataTable.GetFieldValue<decimal>(i,"DiscountAmount", 0),
                }))
                {
                    // Only the listed fields are copied into a new Product, so changes to imported
                    // rows do not touch ProductList entries; every other field keeps its default.
                    var _newProduct = ProductList.Select(x => new Product()
                    {
                        MCODE = x.MCODE,
                        DESCA = x.DESCA,
                        PARENT = x.PARENT,
                        MENUCODE = x.MENUCODE,
                        RATE_A = x.RATE_A,
                        DISMODE = x.DISMODE,
                        VAT = x.VAT,
                        TYPE = x.TYPE,
                    }).FirstOrDefault(x => x.MENUCODE == Convert.ToString(i.MENUCODE));
                    if (_newProduct != null)
                    {
                        // DESCB takes the parent group's name, or null when ProductGroupList has
                        // no matching code.
                        _newProduct.DESCB = ProductGroupList.FirstOrDefault(x => x.MCODE == _newProduct.PARENT)?.DESCA;
                        // For VAT items the display price includes VAT, rounded to 2 places; for
                        // example, a RATE_A of 100 with a VatConRate of 1.13 gives 113.00. Items
                        // without VAT use a factor of 1.
                        _newProduct.PRERATE1 = Math.Round(_newProduct.RATE_A * (_newProduct.VAT == 1 ? GlobalSetting.VatConRate : 1),2);
                        _newProduct.MENUCODE = i.MENUCODE;
                        // PRERATE keeps the price as loaded, and RATE_A is then divided by the
                        // same factor, so 113 / 1.13 gives 113 / 1.13 = 100 for a VAT item.
                        _newProduct.PRERATE = _newProduct.RATE_A;
                        _newProduct.RATE_A = _newProduct.PRERATE / (_newProduct.VAT == 1 ? GlobalSetting.VatConRate : 1);
                        _newProduct.DISRATE = i.DISRATE;
                        // A nonzero rate wins: a row with rate 5 and amount 20 imports with amount
                        // 0, and the amount is used only when the rate is zero.
                        _newProduct.DISAMOUNT = i.DISRATE==0?i.DISAMOUNT:decimal.Zero;
                        // Imported rows get no PropertyChanged subscription, so they are flagged
                        // here directly to make ExecuteSave write them.
                        _newProduct.RowChanged = 1;
                        // Appended to whatever the grid already holds, so a search followed by an
                        // import shows both, and a save writes both.
                        oMenuitemlist.Add(_newProduct);
                    }
                    else
                    {
                        MessageBox.Show("MENUCODE " + i.MENUCODE + " could not found on database");
                    }
                }
            }
            catch (Exception exc)
            {
                // GetBaseException shows the innermost error's message rather than that of any
                // wrapping exception.
                MessageBox.Show(exc.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
