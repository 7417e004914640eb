/*
 * Imports product master data into the SQL database from one of two file types. An XML file is
 * passed by path to one of three stored procedures, chosen by MenuName. An .xlsx workbook is read
 * through the ACE OLE DB provider, and its Sheet1 rows are saved level by level: main groups
 * first, then main categories, sub categories and super categories, and finally items with their
 * barcodes, supplier, units and prices. Each level finds its parent by the descriptions of its
 * ancestors, which is why the order matters. Every step returns a FunctionResponse, and ImportItem
 * stops at the first error while keeping what earlier steps saved. SaveItem leaves the sheet rows
 * in ImportedItems tagged with their saved MCODE, and PopulateInProdList turns those rows into an
 * opening stock voucher when IncludeInOpeningStock is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Models;
using Microsoft.Win32;
using POS.Models;
using Dapper;
using System.Dynamic;
using System.Windows;

namespace POS.ViewModel
{
    /// <summary>
    /// Bound view model: ImportCommand runs ExecuteImportCommand, and FileName,
    /// IncludeInOpeningStock and MrpExclusiveVat hold the user's choices, which are read during the
    /// run.
    /// </summary>
    class ImportViewModel : BaseViewModel
    {
        #region Properties
        public string Provider { get; set; }
        public string ExcelVersion { get; set; }
        /// <summary>
        /// Set to true only after all five save steps succeed and before the optional opening stock
        /// is posted, so a later opening stock failure leaves it true.
        /// </summary>
        public bool ImportSuccess { get; set; }
        /// <summary>
        /// Holds every Sheet1 row that has a main group and an item description, filled by
        /// SaveItem. Each row's MCODE is set to the item it was saved under, and PopulateInProdList
        /// reads these rows, so it has to run after SaveItem.
        /// </summary>
        public List<ExcelFormatModel> ImportedItems { get; set; }
        private bool _IncludeInOpeningStock;
        /// <summary>
        /// Raises change notification so a bound control stays in sync. ImportItem reads it after
        /// the items are saved to decide whether to post opening stock.
        /// </summary>
        public bool IncludeInOpeningStock
        {
            get { return _IncludeInOpeningStock; }
            set { _IncludeInOpeningStock = value; OnPropertyChanged("IncludeInOpeningStock"); } }

        /// <summary>
        /// When true, MRP values from the sheet are stored as selling rates as they are, instead of
        /// being divided by GlobalSetting.VatConRate (see SaveItem).
        /// </summary>
        public bool MrpExclusiveVat { get; set; }

        private string _FileName;
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; OnPropertyChanged("FileName"); }
        }
        /// <summary>
        /// Replaced with a fresh empty collection at the start of PopulateInProdList.
        /// </summary>
        public ObservableCollection<TrnProd> plist = new ObservableCollection<TrnProd>();
        #endregion

        #region Constructor
        public ImportViewModel()
        {
            ImportCommand = new RelayCommand(ExecuteImportCommand);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Dispatches on the file extension, compared exactly and case-sensitively: ".xml" goes to
        /// a stored procedure and ".xlsx" goes to ImportItem. Any other extension does nothing, and
        /// so does an empty FileName.
        /// </summary>
        private void ExecuteImportCommand(object obj)
        {
            if (string.IsNullOrEmpty(FileName))
            {
                return;
            }
            try
            {
                // Used only by the XML branch; ImportItem creates its own connections and does not
                // use this one.
                using (SqlConnection sqlcon = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    sqlcon.Open();
                    var fileExt = System.IO.Path.GetExtension(FileName);

                    if (fileExt == ".xml")
                    {
                        using (var cmd = sqlcon.CreateCommand())
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            // The procedure is chosen by MenuName. An unknown name shows a message
                            // and returns before anything is executed.
                            if (MenuName == "ItemList Import")
                            {
                                cmd.CommandText = "sp_ImportItemFromXml";
                            }
                            else if (MenuName == "Barcode Import")
                            {
                                cmd.CommandText = "sp_ImportBarcodeFromXml";
                            }
                            else if (MenuName == "Sales Record Import")
                            {
                                cmd.CommandText = "sp_ImportFromXml";
                            }
                            else
                            {
                                MessageBox.Show("Incorrect MenuName");
                                return;
                            }
                            // The procedure receives the file path, not the file contents, as a
                            // varchar of up to 200 characters. DeleteOld is always 0 here.
                            cmd.Parameters.Add("@XMLFILE", SqlDbType.VarChar, 200).Value = FileName;
                            cmd.Parameters.Add("@DeleteOld", SqlDbType.TinyInt).Value = 0;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    // This is a separate if rather than an else, but the two extensions cannot
                    // both match, so at most one branch runs.
                    if (fileExt == ".xlsx")
                    {
                        ImportItem("Microsoft.ACE.OLEDB.12.0", "Excel 12.0");
                    }
                }
            }
            catch (Exception e)
            {
                // Shows the innermost exception's message, which for database errors is usually
                // the provider's own text.
                MessageBox.Show(e.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Runs the workbook import in a fixed order, because each level is later found by the
        /// descriptions of its ancestors: groups must exist before main categories, and so on down
        /// to items. Inside this method the Provider and ExcelVersion parameters hide the
        /// properties of the same names. A failing step shows its message and ends the import;
        /// earlier steps are not undone.
        /// </summary>
        public void ImportItem(string Provider = "Microsoft.ACE.OLEDB.12.0", string ExcelVersion = "Excel 12.0")
        {
            // HDR=YES makes the first sheet row supply the column names used in the queries, such
            // as [Main Group]. IMEX=1 tells the ACE provider to read mixed-type columns as text.
            string conStr = "Provider=" + Provider + ";Data Source=" + FileName + ";Extended Properties='" + ExcelVersion + ";HDR=YES;IMEX=1;';";
            try
            {
                // The OLE DB connection is not opened here. Dapper opens a closed connection for
                // each query and closes it again, and SaveItem opens it explicitly for its schema
                // read.
                using (OleDbConnection conn = new OleDbConnection(conStr))
                {
                    using (SqlConnection sqlcon = new SqlConnection(GlobalClass.DataConnectionString))
                    {
                        var response = SaveMainGroup(conn, sqlcon);
                        if (response.status == "error")
                        {
                            MessageBox.Show(response.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        response = SaveMainCategory(conn, sqlcon);
                        if (response.status == "error")
                        {
                            MessageBox.Show(response.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        response = SaveSubCategory(conn, sqlcon);
                        if (response.status == "error")
                        {
                            MessageBox.Show(response.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        response = SaveSuperCategory(conn, sqlcon);
                        if (response.status == "error")
                        {
                            MessageBox.Show(response.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        response = SaveItem(conn, sqlcon);
                        if (response.status == "error")
                        {
                            MessageBox.Show(response.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        // Refreshes the cached product list so the new items are available before
                        // the success message appears.
                        StaticCollection.Refresh("product");
                        ImportSuccess = true;
                        MessageBox.Show("Items were Imported Successfull.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                        // Opening stock is posted only after every item step succeeds. Its failure
                        // is reported but leaves the imported items in place.
                        if (IncludeInOpeningStock)
                        {
                            FunctionResponse res = PopulateInProdList(conn, sqlcon);
                            if (res.status == "ok")
                            {
                                MessageBox.Show("Opening Stocks for imported items saved successfully", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                            else
                            {
                                MessageBox.Show(res.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The steps catch their own exceptions, so this catch handles failures around
                // them, such as refreshing or showing messages, and shows only the top-level
                // message.
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Creates a top-level group (PARENT "MI", LEVELS 1, TYPE "G") for each distinct non-null
        /// Main Group in the sheet that has no row under "MI" with the same description.
        /// </summary>
        public FunctionResponse SaveMainGroup(OleDbConnection conn, SqlConnection sqlcon)
        {
            try
            {
                var MainGroupList = conn.Query<ExcelFormatModel>("select DISTINCT [Main Group] AS MainGroup  from [Sheet1$] WHERE [Main Group] IS NOT NULL").ToList();
                // The next FCODE is one above the largest among existing top-level groups, or 1 if
                // there are none. For example, with a largest of 4, two new groups get 5 and 6,
                // because the counter rises only when a group is actually saved.
                int code = sqlcon.ExecuteScalar<int>("SELECT ISNULL(MAX(FCODE), 0) + 1 FROM MENUITEM WHERE PARENT = 'MI'");
                foreach (var MainGroup in MainGroupList)
                {
                    var query = "select MCODE from menuitem where desca = @MainGroup AND PARENT = 'MI'";
                    var mCode = sqlcon.ExecuteScalar<string>(query, new { MainGroup = MainGroup.MainGroup });
                    if (string.IsNullOrEmpty(mCode))
                    {
                        // A group "Grocery", for example, gets PATH "PRODUCTS\Grocery" and the
                        // same number as both MENUCODE and FCODE.
                        Product prod = new Product()
                        {
                            DESCA = MainGroup.MainGroup.Trim(),
                            PARENT = "MI",
                            LEVELS = 1,
                            TYPE = "G",
                            PATH = @"PRODUCTS\" + MainGroup.MainGroup.Trim(),
                            MENUCODE = code.ToString(),
                            FCODE = Convert.ToDecimal(code)
                        };
                        new ProductSaveAndUpdate() { product = prod }.SaveAll();
                        code++;
                    }
                }
                return new FunctionResponse() { status = "ok" };
            }
            catch (Exception ex)
            {
                return new FunctionResponse() { status = "error", result = ex.GetBaseException().Message };
            }
        }
        /// <summary>
        /// Creates a second-level group for each distinct pair of Main Category and Main Group that
        /// is not already a child of a group with that description.
        /// </summary>
        public FunctionResponse SaveMainCategory(OleDbConnection conn, SqlConnection sqlcon)
        {
            try
            {
                var MainCategoryList = conn.Query<ExcelFormatModel>("select DISTINCT [Main Category] AS MainCategory, [Main Group] AS MainGroup  from [Sheet1$] WHERE [Main Group] IS NOT NULL AND [Main Category] IS NOT NULL").ToList();
                foreach (var MainCategory in MainCategoryList)
                {
                    var query = "select M.mcode from menuitem M JOIN MENUITEM P ON M.PARENT = P.MCODE where M.desca = @MainCategory and P.DESCA = @MainGroup";
                    // The row object itself is the parameter source, so Dapper fills @MainCategory
                    // and @MainGroup from its properties of those names.
                    var mCode = sqlcon.ExecuteScalar<string>(query, MainCategory);

                    if (string.IsNullOrEmpty(mCode))
                    {
                        // The parent is the top-level group found or created by SaveMainGroup,
                        // which is why that step must run first.
                        var parent = sqlcon.Query<TMenuitem>("SELECT MCODE, MGROUP, LEVELS, PATH, FCODE FROM MENUITEM WHERE DESCA = @MainGroup AND PARENT = 'MI'", MainCategory).FirstOrDefault();
                        // The child copies the parent's MGROUP and FCODE and extends its level and
                        // path. For example, a parent at LEVELS 1 with PATH "PRODUCTS\Grocery"
                        // gives LEVELS 2 and PATH "PRODUCTS\Grocery\Rice". The pre-increment
                        // changes only the local parent object.
                        Product prod = new Product()
                        {
                            DESCA = MainCategory.MainCategory.Trim(),
                            PARENT = parent.MCODE,
                            MGROUP = parent.MGROUP,
                            LEVELS = ++parent.LEVELS,
                            FCODE = parent.FCODE,
                            TYPE = "G",
                            PATH = parent.PATH + "\\" + MainCategory.MainCategory.Trim(),
                        };
                        new ProductSaveAndUpdate() { product = prod }.SaveAll();
                    }
                }
                return new FunctionResponse() { status = "ok" };
            }
            catch (Exception ex)
            {
                return new FunctionResponse() { status = "error", result = ex.GetBaseException().Message };
            }
        }
        /// <summary>
        /// Same pattern one level deeper. A sub category counts as existing only if the chain sub
        /// category, main category, main group matches all three descriptions, so the same name
        /// under a different main category is created separately.
        /// </summary>
        public FunctionResponse SaveSubCategory(OleDbConnection conn, SqlConnection sqlcon)
        {
            try
            {
                var SubCategoryList = conn.Query<ExcelFormatModel>("select DISTINCT [Sub Category] AS SubCategory, [Main Category] AS MainCategory, [Main Group] AS MainGroup  from [Sheet1$] WHERE [Main Group] IS NOT NULL AND [Main Category] IS NOT NULL AND [Sub Category] IS NOT NULL").ToList();
                foreach (var SubCategory in SubCategoryList)
                {
                    var query = "select MC.mcode from menuitem SC JOIN MENUITEM MC  ON SC.PARENT = MC.MCODE JOIN MENUITEM MG ON MC.PARENT = MG.MCODE where SC.desca = @SubCategory and MC.DESCA = @MainCategory AND MG.DESCA = @MainGroup";
                    var mCode = sqlcon.ExecuteScalar<string>(query, SubCategory);

                    if (string.IsNullOrEmpty(mCode))
                    {
                        // The parent main category is found by its own description together with
                        // its parent's description.
                        var parent = sqlcon.Query<TMenuitem>(
                                "SELECT MC.MCODE, MC.MGROUP, MC.LEVELS, MC.PATH, MC.FCODE FROM MENUITEM MC JOIN MENUITEM MG ON MC.PARENT = MG.MCODE WHERE MC.DESCA = @MainCategory AND MG.DESCA = @MainGroup"
                                , SubCategory).FirstOrDefault();
                        Product prod = new Product()
                        {
                            DESCA = SubCategory.SubCategory.Trim(),
                            PARENT = parent.MCODE,
                            FCODE = parent.FCODE,
                            MGROUP = parent.MGROUP,
                            TYPE = "G",
                            LEVELS = ++parent.LEVELS,
                            PATH = parent.PATH + "\\" + SubCategory.SubCategory.Trim(),
                        };
                        new ProductSaveAndUpdate() { product = prod }.SaveAll();
                    }
                }
                return new FunctionResponse() { status = "ok" };
            }
            catch (Exception ex)
            {
                return new FunctionResponse() { status = "error", result = ex.GetBaseException().Message };
            }
        }
        /// <summary>
        /// Fourth level: a super category is matched through all of its ancestors with a four-row
        /// join, and created under the sub category found through a three-row join.
        /// </summary>
        public FunctionResponse SaveSuperCategory(OleDbConnection conn, SqlConnection sqlcon)
        {
            try
            {
                // Only rows with all four category columns filled are considered, so items without
                // a super category add nothing at this level.
                var SuperCategoryList = conn.Query<ExcelFormatModel>("SELECT DISTINCT [Super Category] AS SuperCategory, [Sub Category] AS SubCategory, [Main Category] AS MainCategory, [Main Group] AS MainGroup  from [Sheet1$] WHERE [Main Group] IS NOT NULL AND [Main Category] IS NOT NULL AND [Sub Category] IS NOT NULL AND [Super Category] IS NOT NULL").ToList();
                foreach (var SuperCategory in SuperCategoryList)
                {
                    var query = "SELECT MC.MCODE FROM MENUITEM SS JOIN MENUITEM SC ON SS.PARENT = SC.MCODE JOIN MENUITEM MC  ON SC.PARENT = MC.MCODE JOIN MENUITEM MG ON MC.PARENT = MG.MCODE WHERE SS.DESCA = @SuperCategory AND SC.DESCA = @SubCategory AND MC.DESCA = @MainCategory AND MG.DESCA = @MainGroup";
                    var mCode = sqlcon.ExecuteScalar<string>(query, SuperCategory);

                    if (string.IsNullOrEmpty(mCode))
                    {
                        query = "SELECT SC.MCODE, SC.MGROUP, SC.LEVELS, SC.PATH, SC.FCODE FROM MENUITEM SC JOIN MENUITEM MC ON SC.PARENT = MC.MCODE JOIN MENUITEM MG ON MC.PARENT = MG.MCODE WHERE SC.DESCA = @SubCategory AND MC.DESCA = @MainCategory AND MG.DESCA = @MainGroup";
                        var parent = sqlcon.Query<TMenuitem>(query, SuperCategory).FirstOrDefault();
                        Product prod = new Product()
                        {
                            DESCA = SuperCategory.SuperCategory.Trim(),
                            PARENT = parent.MCODE,
                            MGROUP = parent.MGROUP,
                            FCODE = parent.FCODE,
                            TYPE = "G",
                            LEVELS = ++parent.LEVELS,
                            PATH = parent.PATH + "\\" + SuperCategory.SuperCategory.Trim(),
                        };
                        new ProductSaveAndUpdate() { product = prod }.SaveAll();
                    }
                }
                return new FunctionResponse() { status = "ok" };
            }
            catch (Exception ex)
            {
                return new FunctionResponse() { status = "error", result = ex.GetBaseException().Message };
            }
        }
        /// <summary>
        /// Creates items (TYPE "A") under the group whose PATH equals each item's Parent, with
        /// their barcodes, optional supplier and alternate unit. It then records the new MCODE on
        /// every sheet row of that item. An item that already exists under the same Path, and the
        /// same item code when one is given, is not saved again; its MCODE is only copied onto the
        /// rows.
        /// </summary>
        public FunctionResponse SaveItem(OleDbConnection conn, SqlConnection sqlcon)
        {
            try
            {
                string query = null;
                string SupId = null;

                // ItemList holds one entry per distinct combination of category columns, item code
                // and description, so an item spread over several barcode rows appears here once.
                var ItemList = conn.Query<ExcelFormatModel>("SELECT DISTINCT [Super Category] AS SuperCategory, [Sub Category] AS SubCategory, [Main Category] AS MainCategory, [Main Group] AS MainGroup, [Item Code] AS ItemCode, [Item Description] AS ItemDescription from [Sheet1$] WHERE [Main Group] IS NOT NULL  AND [Item Description] IS NOT NULL").ToList();

                // With manual codes disabled, any item code in the sheet rejects the whole item
                // step before any item is saved. Groups saved by the earlier steps remain.
                if (GlobalSetting.GblManualCode == 0)
                {
                    if (ItemList.Any(x => !string.IsNullOrEmpty(x.ItemCode)))
                    {
                        return new FunctionResponse() { status = "error", result = "Manual Item code is not Enabled" };
                    }
                }
                // check for the column existence
                conn.Open();
                // The schema read needs an open connection, which is why the connection is opened
                // above. It lists the columns of Sheet1$ so optional headers can be detected.
                DataTable dtsheet = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, "Sheet1$", null });
                // Each optional column is selected only when exactly one schema row has that name;
                // otherwise a single space is appended so the SQL stays well formed. Missing
                // optional columns leave the matching model properties at their defaults.
                string prodquery = "SELECT [Main Group] AS MainGroup, [Main Category] AS MainCategory, [Sub Category] AS SubCategory, [Super Category] AS SuperCategory, [Item Code] AS ItemCode, [Item Description] as ItemDescription, [Barcode], "
                        + "[Colour], [Size], [Materials], [Gender], [Season], Measurement, Qty, [P-Rate] AS PRate, [Ex-Rate] AS ExRate, MRP, MCAT, VAT"
                        + (dtsheet.Select("COLUMN_NAME = 'Supplier Code'").Length == 1 ? ", [Supplier Code] AS SupCode " : " ")
                        + (dtsheet.Select("COLUMN_NAME = 'Wholesale Rate'").Length == 1 ? ", [Wholesale Rate] AS RATE_B " : " ")
                        + (dtsheet.Select("COLUMN_NAME = 'Labeled MRP'").Length == 1 ? ", [Labeled MRP] AS LabeledMRP " : " ")
                        + (dtsheet.Select("COLUMN_NAME = 'Generic Name'").Length == 1 ? ", [Generic Name] AS Generic " : " ")
                        + (dtsheet.Select("COLUMN_NAME = 'Supplier Name'").Length == 1 ? ", [Supplier Name] AS SupName " : " ")
                        + (dtsheet.Select("COLUMN_NAME = 'Manufacturer'").Length == 1 ? ", [Manufacturer] AS Manufacturer " : " ")
                        + (dtsheet.Select("COLUMN_NAME = 'Supplier DDA'").Length == 1 ? ", [Supplier DDA] AS SupDDA " : " ")
                        + (dtsheet.Select("COLUMN_NAME = 'Supplier NCDA'").Length == 1 ? ", [Supplier NCDA] AS SupNCDA " : " ")
                        + (dtsheet.Select("COLUMN_NAME = 'Lead Period'").Length == 1 ? ", [Lead Period] AS LeadTime " : " ")
                        + (dtsheet.Select("COLUMN_NAME = 'Base Unit'").Length == 1 ? ", [Base Unit] AS Unit " : " ")
                        + (dtsheet.Select("COLUMN_NAME = 'Alternate Unit'").Length == 1 ? ", [Alternate Unit] AS AltUnit " : " ")
                        + (dtsheet.Select("COLUMN_NAME = 'Pack Size'").Length == 1 ? ", [Pack Size] AS ConFactor " : " ")
                        + "FROM [Sheet1$] WHERE [Main Group] IS NOT NULL AND[Item Description] IS NOT NULL";

                // The same list serves both as the barcode source and as ImportedItems, so the
                // MCODE values set below are visible to PopulateInProdList.
                var barcodelist = ImportedItems = conn.Query<ExcelFormatModel>(prodquery).ToList();
                var itemN = conn.Query<ExcelFormatModel>("select DISTINCT [Item Code] AS Itemcode from [Sheet1$]").ToList();
                foreach (var item in ItemList)
                {
                    // The first full row with the same Path supplies the item-level values: unit,
                    // MRP, purchase rate, supplier, VAT flag and the optional columns.
                    var mrate = barcodelist.FirstOrDefault(x => x.Path == item.Path);
                    IList<Barcode> bcs = new List<Barcode>();
                    // The item code condition is added only when the sheet gives a code, so an
                    // item without a code matches an existing one by path alone.
                    var mcode = sqlcon.ExecuteScalar<string>($"SELECT MCODE FROM MENUITEM WHERE TYPE = 'A' AND PATH = @Path" + (string.IsNullOrEmpty(item.ItemCode) ? "" : " AND MENUCODE = @ItemCode"), new { Path = item.Path, ItemCode = item.ItemCode });
                    if (!string.IsNullOrEmpty(mcode))
                    {
                        // set MCODE for every barcode for the item
                        foreach (var i in ImportedItems.Where(x => x.Path == item.Path))
                        {
                            i.MCODE = mcode;
                        }
                        continue;
                    }
                    else
                    {
                        SupId = null;
                        // The MRP counts as VAT-inclusive when the item is taxable and
                        // MrpExclusiveVat is off. An item is always taxable when non-taxable sales
                        // are not enabled; otherwise it follows the sheet's VAT column. For
                        // example, with VatConRate 1.13 an inclusive MRP of 113 becomes a rate of
                        // 100, while an exclusive MRP of 113 stays 113.
                        bool mrpIncludesVat = Convert.ToByte(GlobalSetting.EnableNonTaxableSales != 1 ? 1 : mrate.VAT) == 1 && !MrpExclusiveVat;
                        // Barcode rows must share the item's Path and item code, with a missing
                        // code treated as an empty string on both sides. Rows without a barcode
                        // are skipped.
                        foreach (var barc in barcodelist.Where(x => x.Path == item.Path && (x.ItemCode ?? "") == (item.ItemCode ?? "") && !string.IsNullOrEmpty(x.Barcode)))
                        {
                            Barcode bc = new Barcode()
                            {
                                BCODE = barc.Barcode,
                                UNIT = barc.Unit,
                                SRATE = Convert.ToDouble(mrpIncludesVat ? barc.MRP / GlobalSetting.VatConRate : barc.MRP),
                            };
                            IList<BarcodeDetail> bcd = new List<BarcodeDetail>();
                            // The detail values are stored as quoted SQL literals built by
                            // QuoteLiteral.
                            bcd.Add(new BarcodeDetail() { COLUMN_NAME = "SEASON", VALUE = QuoteLiteral(barc.Season) });
                            bcd.Add(new BarcodeDetail() { COLUMN_NAME = "SIZE", VALUE = QuoteLiteral(barc.Size) });
                            bcd.Add(new BarcodeDetail() { COLUMN_NAME = "COLOR", VALUE = QuoteLiteral(barc.Colour) });
                            bcd.Add(new BarcodeDetail() { COLUMN_NAME = "MAKE", VALUE = QuoteLiteral(barc.Materials) });
                            bcd.Add(new BarcodeDetail() { COLUMN_NAME = "GENDER", VALUE = QuoteLiteral(barc.Gender) });
                            bcd.Add(new BarcodeDetail() { COLUMN_NAME = "MEASUREMENT", VALUE = QuoteLiteral(barc.Measurement) });
                            bc.BCodeDetails = bcd;
                            bcs.Add(bc);
                        }
                        // That extra barcode has no detail rows and takes its unit and rate from
                        // the item-level row.
                        if (!string.IsNullOrEmpty(item.ItemCode) && !bcs.Any(x => x.BCODE == item.ItemCode))
                        {
                            // if the item code is not among the barcodes, use the item code as barcode as well
                            bcs.Add(new Barcode()
                            {
                                BCODE = item.ItemCode,
                                UNIT = mrate.Unit,
                                SRATE = Convert.ToDouble(mrpIncludesVat ? mrate.MRP / GlobalSetting.VatConRate : mrate.MRP),
                            });
                        }
                        // The lookup by supplier code runs first. When a supplier name is also
                        // given, the lookup by name below replaces its result.
                        if (!string.IsNullOrEmpty(mrate.SupCode))
                        {
                            SupId = sqlcon.ExecuteScalar<string>("SELECT ACID FROM RMD_ACLIST WHERE ACCODE = @SupCode", mrate);

                        }
                        if (!string.IsNullOrEmpty(mrate.SupName))
                        {
                            SupId = sqlcon.ExecuteScalar<string>("SELECT ACID FROM RMD_ACLIST WHERE ACNAME = @SupName", mrate);
                            // The configured default supplier group becomes the parent only if an
                            // account with that ACID exists; otherwise "PA" is used.
                            var ParentGroup = sqlcon.ExecuteScalar<string>("SELECT ACID FROM RMD_ACLIST WHERE ACID = @ACID", new { ACID = GlobalSetting.ItemImportDefaultSupGroup }) ?? "PA";
                            if (string.IsNullOrEmpty(SupId))
                            {
                                // A supplier that is named in the sheet but not found is created
                                // as a vendor account. Its DDA number fills both CrmCode and
                                // DDA_NO.
                                var supplier = new Account()
                                {
                                    ACCODE = mrate.SupCode,
                                    ACNAME = mrate.SupName,
                                    TYPE = "A",
                                    PType = "V",
                                    CrmCode = mrate.SupDDA,
                                    LEADTIME = mrate.LeadTime,
                                    DDA_NO = mrate.SupDDA,
                                    NCDA_NO = mrate.SupNCDA,
                                    PARENT = ParentGroup,
                                };
                                new AccountSaveAndUpdate(supplier).SavePartyAccount(supplier);
                                // The new ID is read back from the same account object after it
                                // has been saved.
                                SupId = supplier.ACID;
                            }
                        }
                        query = "SELECT SS.MCODE, SS.MGROUP, SS.LEVELS, SS.PATH, SS.FCODE FROM MENUITEM SS WHERE SS.TYPE = 'G' AND SS.PATH = @Parent";
                        // The item itself is the parameter source, so @Parent comes from its
                        // Parent property. Only a group row (TYPE "G") with exactly that PATH
                        // qualifies.
                        var parent = sqlcon.Query<TMenuitem>(query, item).FirstOrDefault();
                        // A missing group ends the whole step with an error, and items saved
                        // earlier in the loop stay.
                        if (parent == null)
                        {
                            return new FunctionResponse() { status = "error", result = "Group path '" + item.Parent + "' is not valid." };
                        }
                        // mg is the row whose MCODE equals the parent's MGROUP; its RECRATE and
                        // RECWRATE are copied to the item.
                        var mg = sqlcon.QueryFirstOrDefault<TMenuitem>("SELECT * FROM MENUITEM WHERE MCODE = @MGROUP", parent);
                        // As with the groups, the item's LEVELS is one above its parent's and its
                        // PATH is the parent path plus the untrimmed item description.
                        Product prod = new Product()
                        {
                            MENUCODE = item.ItemCode,
                            DESCA = item.ItemDescription,
                            TYPE = "A",
                            BASEUNIT = mrate.Unit,
                            PARENT = parent.MCODE,
                            MGROUP = parent.MGROUP,
                            FCODE = parent.FCODE,
                            LEVELS = ++parent.LEVELS,
                            PATH = parent.PATH + "\\" + item.ItemDescription,
                            PRATE_A = mrate.PRate,
                            MCAT = mrate.MCAT,
                            PTYPE = 0,
                            VAT = Convert.ToByte(GlobalSetting.EnableNonTaxableSales != 1 ? 1 : mrate.VAT),
                            SUPCODE = SupId,
                            RATE_B = mrate.RATE_B,
                            LabeledMRP = mrate.LabeledMRP,
                            GENERIC = mrate.Generic,
                            CBM = mrate.Manufacturer,
                            RECRATE = mg.RECRATE,
                            RECWRATE = mg.RECWRATE,
                        };
                        // RATE_A follows the same VAT rule as the barcode rates above, so the item
                        // and its barcodes carry the same selling rate.
                        prod.RATE_A = mrpIncludesVat ? (mrate.MRP / GlobalSetting.VatConRate) : mrate.MRP;
                        var aUnit = new List<AlternateUnit>();
                        // An alternate unit is saved only when both its name and a nonzero pack
                        // size are present.
                        if (!string.IsNullOrEmpty(mrate.AltUnit) && mrate.ConFactor != 0)
                        {
                            aUnit.Add(new AlternateUnit
                            { ALTUNIT = mrate.AltUnit, CONFACTOR = mrate.ConFactor });
                        }
                        ProductSaveAndUpdate psvm = new ProductSaveAndUpdate(prod, barcodes: bcs, alternateUnits: aUnit);
                        var ret = psvm.SaveAll();
                        // A failed save returns its response unchanged, stopping the step.
                        if (ret.status != "ok") { return ret; }

                        // set MCODE for every barcode for the item
                        foreach (var i in ImportedItems.Where(x => x.Path == item.Path))
                        {
                            i.MCODE = prod.MCODE;
                        }

                        // SaveMCat receives a dynamic object whose name property carries the
                        // item's MCAT.
                        dynamic outputExpando = new ExpandoObject();
                        outputExpando.name = prod.MCAT;

                        psvm.SaveMCat(outputExpando);

                        // BASEUNIT is trimmed, and an item without a base unit saves no unit.
                        if (!string.IsNullOrEmpty(prod.BASEUNIT))
                            psvm.SaveNewUnit(prod.BASEUNIT.Trim());
                    }
                }
                // Refreshes the product cache at the end of this step as well as in ImportItem.
                StaticCollection.Refresh("product");
                return new FunctionResponse() { status = "ok" };
            }
            catch (Exception ex)
            {
                return new FunctionResponse() { status = "error", result = ex.GetBaseException().Message };
            }
        }
        /// <summary>
        /// Alternative item import. It matches items by item code alone, always puts the item code
        /// first among the barcodes, and finds the parent group by the deepest non-null category
        /// level instead of by path. It handles no supplier, no alternate unit and no optional
        /// columns.
        /// </summary>
        public FunctionResponse SaveItem_Old(OleDbConnection conn, SqlConnection sqlcon)
        {
            try
            {
                var ItemList = conn.Query<ExcelFormatModel>("SELECT DISTINCT [Super Category] AS SuperCategory, [Sub Category] AS SubCategory, [Main Category] AS MainCategory, [Main Group] AS MainGroup, [Item Code] AS ItemCode, [Item Description] AS ItemDescription from [Sheet1$] WHERE [Main Group] IS NOT NULL  AND [Item Description] IS NOT NULL").ToList();
                // Reads only the fixed column set; no schema check is made.
                string query = "SELECT [Main Group] AS MainGroup, [Main Category] AS MainCategory, [Sub Category] AS SubCategory, [Super Category] AS SuperCategory, [Item Code] AS ItemCode, [Item Description] as ItemDescription, [Barcode], [Colour], [Size], [Materials], [Gender], [Season], Measurement, Qty, [P-Rate] AS PRate, [Ex-Rate] AS ExRate, MRP, MCAT, VAT " +
                    " FROM [Sheet1$] WHERE [Main Group] IS NOT NULL AND[Item Description] IS NOT NULL";

                var barcodelist = ImportedItems = conn.Query<ExcelFormatModel>(query).ToList();
                var itemN = conn.Query<ExcelFormatModel>("select DISTINCT [Item Code] AS Itemcode from [Sheet1$]").ToList();
                foreach (var item in ItemList)
                {
                    // The first row with the same item code supplies the item-level values.
                    var mrate = barcodelist.FirstOrDefault(x => x.ItemCode == item.ItemCode);
                    // The barcode list always starts with the item code, and here SRATE is always
                    // MRP divided by VatConRate, whatever the VAT flag.
                    IList<Barcode> bcs = new List<Barcode>();
                    // use the itemcode as barcode so that the barcode field for the item is not empty
                    bcs.Add(new Barcode()
                    {
                        BCODE = item.ItemCode,
                        UNIT = mrate.Unit,
                        SRATE = Convert.ToDouble(mrate.MRP / GlobalSetting.VatConRate),
                    });
                    // the main barcode is set by the itemcode
                    var str = "select mcode from menuitem where type = 'A' and menucode = @ItemCode";
                    // A null item code is sent as an empty string.
                    var mcode = sqlcon.ExecuteScalar<string>(str, new { ItemCode = item.ItemCode ?? "" });
                    if (!string.IsNullOrEmpty(mcode))
                    {
                        // set MCODE for every barcode for the item
                        foreach (var i in ImportedItems.Where(x => x.ItemCode == item.ItemCode && x.ItemDescription == item.ItemDescription))
                        {
                            i.MCODE = mcode;
                        }
                        continue;
                    }
                    else
                    {
                        foreach (var barc in barcodelist.Where(x => x.ItemCode == item.ItemCode && !string.IsNullOrEmpty(x.Barcode)))
                        {
                            // A barcode equal to the item code is skipped, because the item code
                            // is already the first barcode.
                            if (item.ItemCode != barc.Barcode)
                            {
                                Barcode bc = new Barcode()
                                {
                                    BCODE = barc.Barcode,
                                    UNIT = barc.Unit,
                                    SRATE = Convert.ToDouble(barc.MRP / GlobalSetting.VatConRate),
                                };
                                IList<BarcodeDetail> bcd = new List<BarcodeDetail>();
                                bcd.Add(new BarcodeDetail() { COLUMN_NAME = "SEASON", VALUE = QuoteLiteral(barc.Season) });
                                bcd.Add(new BarcodeDetail() { COLUMN_NAME = "SIZE", VALUE = QuoteLiteral(barc.Size) });
                                bcd.Add(new BarcodeDetail() { COLUMN_NAME = "COLOR", VALUE = QuoteLiteral(barc.Colour) });
                                bcd.Add(new BarcodeDetail() { COLUMN_NAME = "MAKE", VALUE = QuoteLiteral(barc.Materials) });
                                bcd.Add(new BarcodeDetail() { COLUMN_NAME = "GENDER", VALUE = QuoteLiteral(barc.Gender) });
                                bcd.Add(new BarcodeDetail() { COLUMN_NAME = "MEASUREMENT", VALUE = QuoteLiteral(barc.Measurement) });
                                bc.BCodeDetails = bcd;
                                bcs.Add(bc);
                            }
                        }
                        // Picks the deepest level for which all category names are present: super
                        // category, then sub category, then main category, else the main group
                        // alone, which ItemList always has.
                        if (item.SuperCategory != null && item.SubCategory != null && item.MainCategory != null)
                        {
                            query = "SELECT SS.MCODE, SS.MGROUP, SS.LEVELS, SS.PATH FROM MENUITEM SS JOIN MENUITEM SC ON SS.PARENT = SC.MCODE JOIN MENUITEM MC ON SC.PARENT = MC.MCODE JOIN MENUITEM MG ON MC.PARENT = MG.MCODE WHERE SS.TYPE = 'G' AND SS.DESCA = @SuperCategory AND SC.DESCA = @SubCategory AND MC.DESCA = @MainCategory AND MG.DESCA = @MainGroup";
                        }
                        else if (item.SubCategory != null && item.MainCategory != null)
                        {
                            query = "SELECT SC.MCODE, SC.MGROUP, SC.LEVELS, SC.PATH FROM MENUITEM SC JOIN MENUITEM MC ON SC.PARENT = MC.MCODE JOIN MENUITEM MG ON MC.PARENT = MG.MCODE WHERE SC.TYPE = 'G' AND SC.DESCA = @SubCategory AND MC.DESCA = @MainCategory AND MG.DESCA = @MainGroup";
                        }
                        else if (item.MainCategory != null)
                        {
                            query = "SELECT MC.MCODE, MC.MGROUP, MC.LEVELS, MC.PATH FROM MENUITEM MC JOIN MENUITEM MG ON MC.PARENT = MG.MCODE WHERE MC.TYPE = 'G' AND MC.DESCA = @MainCategory AND MG.DESCA = @MainGroup";
                        }
                        else
                        {
                            // At top level the group is matched by description and TYPE only,
                            // without a PARENT condition.
                            query = "SELECT MCODE, MGROUP, LEVELS, PATH FROM MENUITEM MG WHERE MG.TYPE = 'G' AND MG.DESCA = @MainGroup";
                        }

                        var parent = sqlcon.Query<TMenuitem>(query, item).FirstOrDefault();
                        // The barcodes go in through the constructor, and the product is attached
                        // just before SaveAll.
                        ProductSaveAndUpdate psvm = new ProductSaveAndUpdate(barcodes: bcs);
                        Product prod = new Product()
                        {
                            MENUCODE = item.ItemCode,
                            DESCA = item.ItemDescription,
                            TYPE = "A",
                            BASEUNIT = mrate.Unit,
                            PARENT = parent.MCODE,
                            MGROUP = parent.MGROUP,
                            LEVELS = ++parent.LEVELS,
                            PATH = parent.PATH + "\\" + item.ItemDescription,
                            PRATE_A = mrate.PRate,
                            PTYPE = 0,
                            MCAT = mrate.MCAT,
                            VAT = Convert.ToByte(GlobalSetting.EnableNonTaxableSales != 1 ? 1 : mrate.VAT),
                        };
                        // Here RATE_A depends only on the item's VAT flag; MrpExclusiveVat is not
                        // consulted.
                        prod.RATE_A = prod.VAT == 1 ? (mrate.MRP / GlobalSetting.VatConRate) : mrate.MRP;
                        psvm.product = prod;
                        psvm.SaveAll();

                        // set MCODE for every barcode for the item
                        foreach (var i in ImportedItems.Where(x => x.ItemCode == item.ItemCode))
                        {
                            i.MCODE = prod.MCODE;
                        }

                        dynamic outputExpando = new ExpandoObject();
                        outputExpando.name = prod.MCAT;

                        psvm.SaveMCat(outputExpando);

                        // Only the text after the first space of BASEUNIT is saved as a unit, so
                        // "1 PCS" gives "PCS". A unit with no space makes the index throw, and the
                        // catch returns an error.
                        psvm.SaveNewUnit(prod.BASEUNIT.Split(' ')[1]);
                    }
                }
                StaticCollection.Refresh("product");
                return new FunctionResponse() { status = "ok" };
            }
            catch (Exception ex)
            {
                return new FunctionResponse() { status = "error", result = ex.GetBaseException().Message };
            }
        }
        /// <summary>
        /// Posts one opening stock voucher for all imported rows through OpeningStockBLViewModel.
        /// NewMethod prepares a fresh voucher, its product list is replaced, and SaveMethod saves
        /// it. Each ImportedItems row becomes one line, so SaveItem must have filled MCODE first.
        /// </summary>
        public FunctionResponse PopulateInProdList(OleDbConnection conn, SqlConnection sqlcon)
        {
            try
            {
                plist = new ObservableCollection<TrnProd>();
                OpeningStockBLViewModel osl = new OpeningStockBLViewModel(VoucherTypeEnum.StockUploadOpening);
                osl.NewMethod(null);
                // The purchase rate fills all three rate fields and the quantity fills all three
                // inbound quantity fields, in the current warehouse. GENERIC holds the line amount
                // as text: PRate 12.5 and QTY 4 give "50.00".
                osl.TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>(
                    ImportedItems.Select(x => new TrnProd
                    {
                        ISVAT = Convert.ToByte(GlobalSetting.EnableNonTaxableSales != 1 ? 1 : x.VAT),
                        BC = x.Barcode,
                        MENUCODE = x.ItemCode,
                        MCODE = x.MCODE,
                        ITEMDESC = x.ItemDescription,
                        RATE = x.PRate,
                        REALRATE = x.PRate,
                        ALTRATE = x.PRate,
                        Quantity = x.QTY,
                        REALQTY_IN = x.QTY,
                        ALTQTY_IN = x.QTY,
                        WAREHOUSE = GlobalClass.CurWarehouse,
                        UNIT = x.Unit,
                        GENERIC = (x.PRate * x.QTY).ToString("#0.00"),
                    }
                ));
                osl.SaveMethod(null);
                return new FunctionResponse() { status = "ok" };
            }
            catch (Exception ex)
            {
                // The result is the exception itself rather than its message, so the caller's
                // ToString shows the full exception text.
                return new FunctionResponse() { status = "error", result = ex };
            }
        }
        /// <summary>
        /// Wraps a value in single quotes and doubles any quote inside it, so O'Neil becomes
        /// 'O''Neil'. A null value converts to an empty string and yields ''.
        /// </summary>
        private static string QuoteLiteral(object value)
        {
            return "'" + Convert.ToString(value).Replace("'", "''") + "'";
        }
        #endregion
    }
}
