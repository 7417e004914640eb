/*
 * Imports item master data from a user-chosen file in one of two ways. An .xml path goes to a
 * stored procedure picked by MenuName; an .xlsx sheet is read into ExcelFormatModel rows. For a
 * sheet, the required headers are checked first. The menu tree is then built top-down: main
 * groups, main categories, sub-categories and super-categories are created only where missing, and
 * each level finds its parent by description under the level above. Items are then created under
 * the group whose PATH matches, with barcodes, alternate units, a supplier and VAT-adjusted rates,
 * and each saved MCODE is written back onto the shared row list that an optional opening stock
 * voucher is built from. ExcelItemsCollection and ImportedItems carry state between the steps, so
 * ExcelImport must run before ImportItem.
 */
using Dapper;
using ExcelDataReader;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using NLog;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using POS.Library;
using POS.Library.Helpers;
using POS.Models;
using Syncfusion.Windows.Tools.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace POS.ViewModel
{
    /// <summary>
    /// Holds the import options bound from the view and the rows read from the sheet. Every save
    /// step reads ExcelItemsCollection, and SaveItem fills ImportedItems for the opening stock
    /// step.
    /// </summary>
    public class NewImportViewModels : BaseViewModel
    {

        /// <summary>
        /// Becomes true only after every group level and all items have saved without an error
        /// response. Nothing here sets it back to false.
        /// </summary>
        public bool ImportSuccess { get; set; }

        /// <summary>
        /// This is the same list object that SaveItem walks as excelfiltered, so MCODE values
        /// written during the save are visible here. Rows with an empty Main Group or Item
        /// Description are not in it.
        /// </summary>
        public List<ExcelFormatModel> ImportedItems { get; set; }

        bool _IncludeInOpeningStock;
        /// <summary>
        /// When true, ImportItem turns the imported rows into an opening stock voucher after the
        /// items have saved.
        /// </summary>
        public bool IncludeInOpeningStock
        {
            get
            {
                return _IncludeInOpeningStock;
            }

            set
            {
                _IncludeInOpeningStock = value;
                OnPropertyChanged("IncludeInOpeningStock");
            }
        }

        /// <summary>
        /// When true, MRP is treated as already excluding VAT and is stored as the sale rate
        /// without being divided by VatConRate.
        /// </summary>
        public bool MrpExclusiveVat { get; set; }

        string _FileName;
        /// <summary>
        /// The extension of this path picks the import route. An empty value makes the import
        /// command return at once without touching the database.
        /// </summary>
        public string FileName
        {
            get
            {
                return _FileName;
            }

            set
            {
                _FileName = value;
                OnPropertyChanged("FileName");
            }
        }

        /// <summary>
        /// Rows mapped from the sheet. It stays null until ExcelImport runs, and each Save method
        /// queries it again from the start.
        /// </summary>
        public ObservableCollection<ExcelFormatModel> ExcelItemsCollection;
        /// <summary>
        /// Raw sheet contents returned by CsvToDataTable; it is read only to build
        /// ExcelItemsCollection.
        /// </summary>
        DataTable _dataTable;
        /// <summary>
        /// PopulateInProdList replaces this with a new empty collection each time it runs.
        /// </summary>
        public ObservableCollection<TrnProd> plist = new ObservableCollection<TrnProd>();
        public NewImportViewModels()
        {

            ImportCommand = new RelayCommand(ExecuteImportCommand);
        }
        /// <summary>
        /// The extension match is exact, so ".XLSX", ".xls" or any other extension matches neither
        /// branch and the command ends without importing anything.
        /// </summary>
        private void ExecuteImportCommand(object obj)
        {
            if (string.IsNullOrEmpty(FileName))
            {
                return;
            }
            try
            {
                // The connection opened here serves only the XML procedure call. The spreadsheet
                // route creates its own connection inside ImportItem.
                using (SqlConnection sqlcon = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    sqlcon.Open();
                    var ext = Path.GetExtension(FileName);
                    if (ext == ".xml")
                    {
                        using (var scom = sqlcon.CreateCommand())
                        {
                            scom.CommandType = CommandType.StoredProcedure;

                            // MenuName chooses which stored procedure reads the XML. An
                            // unrecognised name shows a message and returns before any command is
                            // executed.
                            if (MenuName == "ItemList Import")
                            {
                                scom.CommandText = "sp_ImportItemFromXml";
                            }
                            else if (MenuName == "Barcode Import")
                            {
                                scom.CommandText = "sp_ImportBarcodeFromXml";
                            }
                            else if (MenuName == "Sales Record Import")
                            {
                                scom.CommandText = "sp_ImportFromXml";
                            }
                            else
                            {
                                MessageBox.Show("Incorrect MenuName");
                                return;
                            }
                            // The procedure receives the file path itself, not the file contents.
                            // The parameter is sized at 200 characters, and ADO.NET truncates a
                            // longer string value to that size.
                            scom.Parameters.Add("@XMLFILE", SqlDbType.VarChar, 200).Value = FileName;
                            scom.Parameters.Add("@DeleteOld", SqlDbType.TinyInt).Value = 0;

                            scom.ExecuteNonQuery();
                        }
                    }
                    if (ext == ".xlsx")
                    {
                        // ExcelImport must come first because ImportItem reads the
                        // ExcelItemsCollection it builds. A missing-header exception thrown by
                        // ExcelImport skips ImportItem and lands in the catch below.
                        ExcelImport();
                        ImportItem();
                    }
                }
            }
            catch (Exception ex)
            {
                // ImportItem catches its own exceptions, so this handler reports failures from
                // opening the connection, from the XML procedure and from reading or mapping the
                // sheet.
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Loads the workbook at FileName into a DataTable, passing the bare file name as the
        /// second argument, then maps every row into ExcelItemsCollection.
        /// </summary>
        public void ExcelImport()
        {
            _dataTable = CsvToDataTable.getExcelDataToDataTable(FileName, Path.GetFileName(FileName));
            convertDataTableToObsCollection();
        }

        private void convertDataTableToObsCollection()
        {
            DataColumnCollection dcc = _dataTable.Columns;

            // The Where is lazy, so Any and string.Join below each evaluate it against the
            // columns. Example: a sheet lacking the VAT and P-Rate headers throws with
            // "VAT,P-Rate" on the second line of the message.
            IEnumerable<string> requiredfields =
                new List<string>
            {
                "Main Group",
                "item code",
                "Item description",
                "Barcode",
                "BASE UNIT",
                "MRP",
                "VAT",
                "P-Rate"
            }.Where(x => !dcc.Contains(x));

            if (requiredfields.Any())
            {
                throw new Exception("One or More required fields are missing." + Environment.NewLine + string.Join(",", requiredfields));
            }
            
            // Optional columns fall back to the given defaults: text fields empty, Qty, rates and
            // MRP 0, Ex-Rate and Pack Size 1, VAT 1. Numeric cells are read as double and cast, so
            // a VAT of 0.6 rounds to 1 through Convert.ToByte, and a VAT above 255 throws an
            // OverflowException.
            ExcelItemsCollection = new ObservableCollection<ExcelFormatModel>((from i in _dataTable.AsEnumerable()
                                                                               select new ExcelFormatModel
                                                                               {
                                                                                   MainGroup = i.GetFieldValue("Main Group", ""),
                                                                                   MainCategory = i.GetFieldValue("Main Category", string.Empty),
                                                                                   SubCategory = i.GetFieldValue("Sub Category", string.Empty),
                                                                                   SuperCategory = i.GetFieldValue("Super Category", string.Empty),
                                                                                   ItemCode = i.GetFieldValue("Item code", ""),
                                                                                   ItemDescription = i.GetFieldValue("Item Description", ""),
                                                                                   Barcode = i.GetFieldValue("Barcode", ""),
                                                                                   Unit = i.GetFieldValue("Base Unit", ""),
                                                                                   QTY = (decimal)i.GetFieldValue("Qty", 0.0),
                                                                                   PRate = (decimal)i.GetFieldValue("P-Rate", 0.0),
                                                                                   ExRate = (decimal)i.GetFieldValue("Ex-Rate", 1.0),
                                                                                   MRP = (decimal)i.GetFieldValue("MRP", 0.0),
                                                                                   RATE_B = (decimal)i.GetFieldValue("Wholesale Rate", 0.0),
                                                                                   VAT = Convert.ToByte(i.GetFieldValue("VAT", 1.0)),
                                                                                   MCAT = i.GetFieldValue("MCAT", string.Empty),
                                                                                   SupName = i.GetFieldValue("Supplier Name", string.Empty),
                                                                                   AltUnit = i.GetFieldValue("Alternate Unit", string.Empty),
                                                                                   ConFactor = (decimal)i.GetFieldValue("Pack Size", 1.0),
                                                                                   Manufacturer = i.GetFieldValue("Manufacture Name", string.Empty),
                                                                                   LeadTime = Convert.ToInt32(i.GetFieldValue("Lead Period", 0.0)),
                                                                                   Colour = i.GetFieldValue("Colour", string.Empty),
                                                                                   Size = i.GetFieldValue("Size", string.Empty),
                                                                                   Materials = i.GetFieldValue("Materials", string.Empty),
                                                                                   Gender = i.GetFieldValue("Gender", string.Empty),
                                                                                   Season = i.GetFieldValue("Season", string.Empty),
                                                                                   Measurement = i.GetFieldValue("Measurement", string.Empty),
                                                                                   TopBottom = i.GetFieldValue("Top/Bottom", string.Empty),
                                                                                   SupDDA = i.GetFieldValue("Supplier DDA", string.Empty),
                                                                                   SupNCDA = i.GetFieldValue("Supplier NCDA", string.Empty),
                                                                                   LabeledMRP = (decimal)i.GetFieldValue("Labeled MRP", 0.0),
                                                                                   Generic = i.GetFieldValue("Generic Name", string.Empty)
                                                                               }));
        }

        /// <summary>
        /// Runs the save steps parent-before-child, because each level looks up its parent by
        /// description in MENUITEM. The first error response stops the chain, and the levels
        /// already saved stay in the database.
        /// </summary>
        public void ImportItem()
        {
            try
            {
                // The connection is never opened explicitly. Dapper opens a closed connection for
                // each query and closes it again afterwards.
                using (var sqlcon = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    var res = SaveMainGroup(sqlcon);
                    if (res.status == "error")
                    {
                        MessageBox.Show(res.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    res = SaveMainCategory(sqlcon);
                    if (res.status == "error")
                    {
                        MessageBox.Show(res.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    res = SaveSubCategory(sqlcon);
                    if (res.status == "error")
                    {
                        MessageBox.Show(res.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    res = SaveSuperCategory(sqlcon);
                    if (res.status == "error")
                    {
                        MessageBox.Show(res.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    res = SaveItem(sqlcon);
                    if (res.status == "error")
                    {
                        MessageBox.Show(res.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    // Reloads the cached product list so lookups elsewhere see the new groups and
                    // items.
                    StaticCollection.Refresh("product");

                    // Set before the opening stock step, so a later opening stock failure still
                    // leaves the import marked successful.
                    ImportSuccess = true;

                    MessageBox.Show("Items were Imported Successfull.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Information);

                    // Opening stock runs only after the items have saved and the success message
                    // has been shown. Its failure is reported on its own and does not undo the
                    // items.
                    if (IncludeInOpeningStock)
                    {
                        var inprslt = PopulateInProdList(sqlcon);
                        if (inprslt.status == "ok")
                        {
                            MessageBox.Show("Opening Stocks for imported items saved successfully", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            // result holds the exception object from PopulateInProdList, so
                            // ToString shows the full exception text, including its type and stack
                            // trace.
                            MessageBox.Show(inprslt.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the top-level message is shown here, unlike the base-exception messages
                // returned by the Save methods.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Creates a top-level group (PARENT 'MI') for each distinct non-empty Main Group that has
        /// no top-level row with the same description yet.
        /// </summary>
        public FunctionResponse SaveMainGroup(SqlConnection sqlcon)
        {
            try
            {
                var maingrouplists = ExcelItemsCollection
                    .Where(x => !string.IsNullOrEmpty(x.MainGroup))
                    .Select(x => new ExcelFormatModel
                    {
                        MainGroup = x.MainGroup
                    })
                    .Distinct(ItemExcelModelEqualityComparer.Instance);

                // The next free FCODE among top-level groups is computed once and increases only
                // when a group is created. Example: if the highest FCODE is 7 and two groups are
                // new, they get MENUCODE and FCODE 8 and 9.
                int mnfcode = sqlcon.ExecuteScalar<int>("SELECT ISNULL(MAX(FCODE), 0) + 1 FROM MENUITEM WHERE PARENT = 'MI'");

                foreach (var i in maingrouplists)
                {
                    //check if exist
                    var examcode = "select MCODE from menuitem where desca = @MainGroup AND PARENT = 'MI'";
                    // A null or empty MCODE means no top-level row has this description, so one is
                    // created. Groups that already exist keep their codes and use up no FCODE.
                    if (string.IsNullOrEmpty(sqlcon.ExecuteScalar<string>(examcode, new { i.MainGroup }))) //not yet created then create
                    {
                        //save
                        var prdt = new Product
                        {
                            DESCA = i.MainGroup.Trim(),
                            PARENT = "MI",
                            LEVELS = 1, //don't have subsidiary
                            TYPE = "G",
                            PATH = @"PRODUCTS\" + i.MainGroup.Trim(),
                            MENUCODE = mnfcode.ToString(),
                            FCODE = mnfcode
                        };
                        // The first response whose status is not "ok" is returned unchanged, and
                        // any groups created before it remain.
                        var pp_obj = new ProductSaveAndUpdate() { product = prdt };
                        var rs = pp_obj.SaveAll();
                        if (rs.status != "ok")
                        {
                            return rs;
                        }
                        mnfcode++;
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
        /// Creates each missing (Main Group, Main Category) pair as a child of its main group,
        /// which SaveMainGroup must already have created.
        /// </summary>
        public FunctionResponse SaveMainCategory(SqlConnection sqlcon)
        {
            try
            {
                // Projecting to just these two fields lets Distinct collapse rows that share the
                // pair, so a category repeated across many items is checked once.
                var maincategorylist = ExcelItemsCollection
                    .Where(x => !string.IsNullOrEmpty(x.MainGroup) && !string.IsNullOrEmpty(x.MainCategory))
                    .Select(x => new ExcelFormatModel
                    {
                        MainCategory = x.MainCategory,
                        MainGroup = x.MainGroup
                    })
                    .Distinct(ItemExcelModelEqualityComparer.Instance);
                foreach (var i in maincategorylist)
                {
                    // The join on PARENT scopes the description match to this main group, so the
                    // same category name under two different groups yields two separate rows.
                    var examcode = "select M.mcode from menuitem M JOIN MENUITEM P ON M.PARENT = P.MCODE where M.desca = @MainCategory and P.DESCA = @MainGroup";
                    if (string.IsNullOrEmpty(sqlcon.ExecuteScalar<string>(examcode, i)))
                    {
                        // mgp is null if the main group row is absent; the member access below
                        // then throws, and the catch turns that into an error response.
                        var mgp = sqlcon.QueryFirstOrDefault<TMenuitem>("SELECT MCODE, MGROUP, LEVELS, PATH, FCODE FROM MENUITEM WHERE DESCA = @MainGroup AND PARENT = 'MI'", i);

                        //save
                        var prdt = new Product
                        {
                            DESCA = i.MainCategory.Trim(),
                            PARENT = mgp.MCODE,
                            MGROUP = mgp.MGROUP,
                            LEVELS = ++mgp.LEVELS, //don't have subsidiary
                            FCODE = mgp.FCODE,
                            TYPE = "G",
                            PATH = mgp.PATH + @"\" + i.MainCategory.Trim()
                        };
                        var pp_obj = new ProductSaveAndUpdate() { product = prdt };
                        var rs = pp_obj.SaveAll();
                        if (rs.status != "ok")
                        {
                            return rs;
                        }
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
        /// Creates each missing sub-category under its main category, with the same
        /// lookup-then-create pattern one level further down.
        /// </summary>
        public FunctionResponse SaveSubCategory(SqlConnection sqlcon)
        {
            try
            {
                var subcategorylist = ExcelItemsCollection
                    .Where(x => !string.IsNullOrEmpty(x.MainGroup) && !string.IsNullOrEmpty(x.MainCategory) && !string.IsNullOrEmpty(x.SubCategory))
                    .Select(x => new ExcelFormatModel
                    {
                        MainCategory = x.MainCategory,
                        MainGroup = x.MainGroup,
                        SubCategory = x.SubCategory
                    }).Distinct(ItemExcelModelEqualityComparer.Instance);
                foreach (var i in subcategorylist)
                {
                    // A match requires the whole chain: sub-category under main category under
                    // main group. The selected column is only tested for emptiness.
                    var examcode = "select MC.mcode from menuitem SC JOIN MENUITEM MC  ON SC.PARENT = MC.MCODE JOIN MENUITEM MG ON MC.PARENT = MG.MCODE where SC.desca = @SubCategory and MC.DESCA = @MainCategory AND MG.DESCA = @MainGroup";
                    if (string.IsNullOrEmpty(sqlcon.ExecuteScalar<string>(examcode, i)))
                    {
                        // The parent main category is located through its main group, so a
                        // category with the same name in another group is not picked.
                        var mgp = sqlcon.QueryFirstOrDefault<TMenuitem>("SELECT MC.MCODE, MC.MGROUP, MC.LEVELS, MC.PATH, MC.FCODE FROM MENUITEM MC JOIN MENUITEM MG ON MC.PARENT = MG.MCODE WHERE MC.DESCA = @MainCategory AND MG.DESCA = @MainGroup", i);

                        //save
                        var prdt = new Product
                        {
                            DESCA = i.SubCategory.Trim(),
                            PARENT = mgp.MCODE,
                            FCODE = mgp.FCODE,
                            MGROUP = mgp.MGROUP,
                            LEVELS = ++mgp.LEVELS, //don't have subsidiary
                            TYPE = "G",
                            PATH = mgp.PATH + @"\" + i.SubCategory.Trim()
                        };
                        var pp_obj = new ProductSaveAndUpdate() { product = prdt };
                        var rs = pp_obj.SaveAll();
                        if (rs.status != "ok")
                        {
                            return rs;
                        }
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
        /// Creates each missing super-category under its sub-category, matching the full four-level
        /// chain of descriptions.
        /// </summary>
        public FunctionResponse SaveSuperCategory(SqlConnection sqlcon)
        {
            try
            {
                var supercategorylist = ExcelItemsCollection
                    .Where(x => !string.IsNullOrEmpty(x.MainGroup) && !string.IsNullOrEmpty(x.MainCategory) && !string.IsNullOrEmpty(x.SubCategory) && !string.IsNullOrEmpty(x.SuperCategory))
                    .Select(x => new ExcelFormatModel
                    {
                        MainCategory = x.MainCategory,
                        MainGroup = x.MainGroup,
                        SubCategory = x.SubCategory,
                        SuperCategory = x.SuperCategory
                    })
                    .Distinct(ItemExcelModelEqualityComparer.Instance);
                foreach (var i in supercategorylist)
                {
                    var examcode = "SELECT MC.MCODE FROM MENUITEM SS JOIN MENUITEM SC ON SS.PARENT = SC.MCODE JOIN MENUITEM MC  ON SC.PARENT = MC.MCODE JOIN MENUITEM MG ON MC.PARENT = MG.MCODE WHERE SS.DESCA = @SuperCategory AND SC.DESCA = @SubCategory AND MC.DESCA = @MainCategory AND MG.DESCA = @MainGroup";
                    if (string.IsNullOrEmpty(sqlcon.ExecuteScalar<string>(examcode, i)))
                    {
                        // The parent sub-category is found through its main category and main
                        // group, as in the lookups of the levels above.
                        examcode = "SELECT SC.MCODE, SC.MGROUP, SC.LEVELS, SC.PATH, SC.FCODE FROM MENUITEM SC JOIN MENUITEM MC ON SC.PARENT = MC.MCODE JOIN MENUITEM MG ON MC.PARENT = MG.MCODE WHERE SC.DESCA = @SubCategory AND MC.DESCA = @MainCategory AND MG.DESCA = @MainGroup";
                        var mgp = sqlcon.QueryFirstOrDefault<TMenuitem>(examcode, i);

                        //save
                        var prdt = new Product
                        {
                            DESCA = i.SuperCategory.Trim(),
                            PARENT = mgp.MCODE,
                            MGROUP = mgp.MGROUP,
                            FCODE = mgp.FCODE,
                            LEVELS = ++mgp.LEVELS, //don't have subsidiary
                            TYPE = "G",
                            PATH = mgp.PATH + @"\" + i.SuperCategory.Trim()
                        };
                        var pp_obj = new ProductSaveAndUpdate() { product = prdt };
                        var rs = pp_obj.SaveAll();
                        if (rs.status != "ok")
                        {
                            return rs;
                        }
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
        /// Creates one product for each distinct item among rows that have a group and a
        /// description, skipping items already in MENUITEM. It writes the resulting MCODE back onto
        /// every matching row so the opening stock step can reference it.
        /// </summary>
        public FunctionResponse SaveItem(SqlConnection sqlcon)
        {
            try
            {
                // Reset for each item, so a supplier resolved for one item never carries over to
                // the next.
                string supcode = null;
                // This query is lazy: each Any below and the foreach re-run the projection and the
                // Distinct over ExcelItemsCollection.
                var lexcelitem = ExcelItemsCollection
                    .Where(x => !string.IsNullOrEmpty(x.MainGroup) && !string.IsNullOrEmpty(x.ItemDescription))
                    .Select(x => new ExcelFormatModel
                    {
                        MainGroup = x.MainGroup,
                        MainCategory = x.MainCategory,
                        SubCategory = x.SubCategory,
                        SuperCategory = x.SuperCategory,
                        ItemCode = x.ItemCode,
                        ItemDescription = x.ItemDescription,
                        Unit = x.Unit
                    })
                    .Distinct(ItemExcelModelEqualityComparer.Instance);

                // A GblManualCode of 0 rejects any item code, and 1 requires a code on every item;
                // other values run neither check. All these checks run before anything is saved.
                if (GlobalSetting.GblManualCode == 0)
                {
                    if (lexcelitem.Any(x => !string.IsNullOrEmpty(x.ItemCode)))
                    {
                        return new FunctionResponse() { status = "error", result = "Manual Item code is not Enabled" };
                    }
                }

                if (GlobalSetting.GblManualCode == 1)
                {
                    if (lexcelitem.Any(x => string.IsNullOrEmpty(x.ItemCode)))
                    {
                        return new FunctionResponse() { status = "error", result = "Cannot have empty Item code." };
                    }
                }

                if (lexcelitem.Any(x => string.IsNullOrEmpty(x.ItemDescription)))
                {
                    return new FunctionResponse() { status = "error", result = "Cannot have empty Item Description." };
                }

                if (lexcelitem.Any(x => string.IsNullOrEmpty(x.Unit)))
                {
                    return new FunctionResponse() { status = "error", result = "Cannot have empty Base Unit." };
                }

                // The chained assignment makes excelfiltered and ImportedItems the same list, so
                // MCODE written through either one is seen by the opening stock step.
                var excelfiltered = ImportedItems = ExcelItemsCollection
                    .Where(x => !string.IsNullOrEmpty(x.MainGroup) && !string.IsNullOrEmpty(x.ItemDescription))
                    .ToList();

                foreach (var i in lexcelitem)
                {
                    // f is the first full row sharing this item's Path. Its unit, prices, VAT,
                    // supplier and extra fields define the product even when later rows of the
                    // same item differ.
                    var f = excelfiltered.FirstOrDefault(x => x.Path == i.Path);

                    List<Barcode> Barcodes = new List<Barcode>();
                    supcode = null;
                    // With non-taxable sales enabled, the row's VAT decides; otherwise every item
                    // counts as taxable. Example: EnableNonTaxableSales 1 and VAT 0 give false, so
                    // MRP is stored as given; VAT 1 with MrpExclusiveVat false gives true.
                    bool mrpIncludesVat = (GlobalSetting.EnableNonTaxableSales == 1 ? f.VAT : (byte)1) == 1 && !MrpExclusiveVat;

                    // When an item code is present, it narrows the match to MENUCODE as well as
                    // PATH; without one, PATH alone decides.
                    var mcode = sqlcon.ExecuteScalar<string>("SELECT MCODE FROM MENUITEM WHERE TYPE = 'A' AND PATH = @Path" + (string.IsNullOrEmpty(i.ItemCode) ? "" : " AND MENUCODE = @ItemCode"), new { Path = i.Path, ItemCode = i.ItemCode });

                    // For an existing item, its rows receive the MCODE so opening stock still
                    // covers them, and no product, barcode or supplier is created.
                    if (!string.IsNullOrEmpty(mcode))
                    {
                        foreach (var x in excelfiltered.Where(x => x.Path == i.Path))
                        {
                            x.MCODE = mcode;
                        }
                        continue;
                    }
                    
                    // Produces one barcode per row of this item that has a non-empty barcode. Null
                    // and empty item codes compare as equal through the ?? "" fallbacks.
                    foreach (var x in excelfiltered.Where(x => x.Path == i.Path && (x.ItemCode ?? "") == (i.ItemCode ?? "") && !string.IsNullOrEmpty(x.Barcode)))
                    {
                        // SRATE example: an MRP of 113 with VatConRate 1.13 and mrpIncludesVat
                        // true gives 100; otherwise the rate stays 113.
                        var b = new Barcode
                        {
                            BCODE = x.Barcode,
                            UNIT = x.Unit,
                            SRATE = Convert.ToDouble(mrpIncludesVat ? x.MRP / GlobalSetting.VatConRate : x.MRP)
                        };
                        // The detail values are stored pre-quoted as SQL string literals by
                        // ToSqlStringLiteral, not as raw text.
                        var bcd = new List<BarcodeDetail>();

                        bcd.Add(new BarcodeDetail
                        {
                            COLUMN_NAME = "SEASON",
                            VALUE = ToSqlStringLiteral(x.Season)
                        });

                        bcd.Add(new BarcodeDetail
                        {
                            COLUMN_NAME = "SIZE",
                            VALUE = ToSqlStringLiteral(x.Size)
                        });

                        bcd.Add(new BarcodeDetail
                        {
                            COLUMN_NAME = "COLOR",
                            VALUE = ToSqlStringLiteral(x.Colour)
                        });

                        bcd.Add(new BarcodeDetail
                        {
                            COLUMN_NAME = "MAKE",
                            VALUE = ToSqlStringLiteral(x.Materials)
                        });

                        bcd.Add(new BarcodeDetail
                        {
                            COLUMN_NAME = "GENDER",
                            VALUE = ToSqlStringLiteral(x.Gender)
                        });

                        bcd.Add(new BarcodeDetail
                        {
                            COLUMN_NAME = "MEASUREMENT",
                            VALUE = ToSqlStringLiteral(x.Measurement)
                        });

                        b.BCodeDetails = bcd;
                        Barcodes.Add(b);
                    }

                    // The item code also becomes a barcode, using the first row's unit and rate,
                    // unless one of the rows already lists it as a barcode.
                    if (!string.IsNullOrEmpty(i.ItemCode) && !Barcodes.Any(x => x.BCODE == i.ItemCode))
                    {
                        Barcodes.Add(new Barcode
                        {
                            BCODE = i.ItemCode,
                            UNIT = f.Unit,
                            SRATE = Convert.ToDouble(mrpIncludesVat ? f.MRP / GlobalSetting.VatConRate : f.MRP)
                        });
                    }

                    // A lookup by supplier code runs first, but the name lookup below overwrites
                    // its result whenever a Supplier Name is given.
                    if (!string.IsNullOrEmpty(f.SupCode))
                    {
                        supcode = sqlcon.ExecuteScalar<string>("SELECT ACID FROM RMD_ACLIST WHERE ACCODE = @SupCode", f);
                    }

                    if (!string.IsNullOrEmpty(f.SupName))
                    {
                        supcode = sqlcon.ExecuteScalar<string>("SELECT ACID FROM RMD_ACLIST WHERE ACNAME = @SupName", f);
                        // A new supplier goes under the configured default group when that group
                        // exists in RMD_ACLIST, and under "PA" otherwise.
                        var pp = sqlcon.ExecuteScalar<string>("SELECT ACID FROM RMD_ACLIST WHERE ACID = @ACID", new { ACID = GlobalSetting.ItemImportDefaultSupGroup }) ?? "PA";
                        // When the name is not found, a vendor account is created from the row's
                        // code, name, DDA, NCDA and lead time, and supcode is then read from
                        // account.ACID after SavePartyAccount returns.
                        if (string.IsNullOrEmpty(supcode))
                        {
                            var account = new Account
                            {
                                ACCODE = f.SupCode,
                                ACNAME = f.SupName,
                                TYPE = "A",
                                PType = "V",
                                CrmCode = f.SupDDA,
                                LEADTIME = f.LeadTime,
                                DDA_NO = f.SupDDA,
                                NCDA_NO = f.SupNCDA,
                                PARENT = pp
                            };
                            var acsvnp = new AccountSaveAndUpdate(account, null);
                            acsvnp.SavePartyAccount(account);
                            supcode = account.ACID;
                        }
                    }

                    // The parent group is found by exact PATH equality against i.Parent and must
                    // be a group row (TYPE 'G').
                    var groupexamcode = "SELECT SS.MCODE, SS.MGROUP, SS.LEVELS, SS.PATH, SS.FCODE FROM MENUITEM SS WHERE SS.TYPE = 'G' AND SS.PATH = @Parent";
                    var parententriy = sqlcon.Query<TMenuitem>(groupexamcode, i).FirstOrDefault();

                    if (parententriy == null) 
                    {
                        // Items saved in earlier iterations stay in the database when this error
                        // is returned.
                        return new FunctionResponse() { status = "error", result = "Group path '" + i.Parent + "' is not valid." };
                    }

                    // The parent's MGROUP row supplies RECRATE and RECWRATE to the new product.
                    var mgroup = sqlcon.QueryFirstOrDefault<TMenuitem>("SELECT * FROM MENUITEM WHERE MCODE = @MGROUP", parententriy);
                    //create item
                    var prdt = new Product
                    {
                        MENUCODE = i.ItemCode,
                        DESCA = i.ItemDescription,
                        TYPE = "A",
                        BASEUNIT = f.Unit,
                        PARENT = parententriy.MCODE,
                        MGROUP = parententriy.MGROUP,
                        FCODE = parententriy.FCODE,
                        LEVELS = ++parententriy.LEVELS, //don't have subsidiary
                        PATH = parententriy.PATH + @"\" + i.ItemDescription,
                        PRATE_A = f.PRate,
                        MCAT = f.MCAT,
                        PTYPE = 0,
                        VAT = GlobalSetting.EnableNonTaxableSales == 1 ? f.VAT : (byte)1,
                        SUPCODE = supcode,
                        RATE_B = f.RATE_B,
                        LabeledMRP = f.LabeledMRP,
                        GENERIC = f.Generic,
                        CBM = f.Manufacturer,
                        RECRATE = mgroup.RECRATE,
                        RECWRATE = mgroup.RECWRATE
                    };
                    // RATE_A uses the same division as the barcode SRATE values, so the product
                    // and its barcodes carry the same sale rate.
                    prdt.RATE_A = mrpIncludesVat ? f.MRP / GlobalSetting.VatConRate : f.MRP;

                    var alternateUnits = new List<AlternateUnit>();
                    // ConFactor is read with a default of 1.0, so rows without a Pack Size still
                    // get an entry here, even with an empty AltUnit.
                    if (!string.IsNullOrEmpty(f.AltUnit) || f.ConFactor > 0m)
                    {
                        alternateUnits.Add(new AlternateUnit
                        {
                            ALTUNIT = f.AltUnit,
                            CONFACTOR = f.ConFactor
                        });
                    }

                    // SaveAll stores the product together with its barcodes and alternate units. A
                    // response that is not "ok" ends the whole loop, with earlier items kept.
                    var pp_obj = new ProductSaveAndUpdate(product: prdt, Barcodes: Barcodes, AlternateUnits: alternateUnits);
                    var rs = pp_obj.SaveAll();

                    if (rs.status != "ok")
                    {
                        return rs;
                    }

                    //update the mcode on all excel items saved
                    foreach (var x in ImportedItems.Where(x => x.Path == i.Path))
                    {
                        // Uses prdt.MCODE as it stands after SaveAll, and updates every row of
                        // this item so each one can become an opening stock line.
                        x.MCODE = prdt.MCODE;
                    }

                    // SaveMCat receives a dynamic object whose only member, name, carries the
                    // item's MCAT.
                    dynamic edc = new System.Dynamic.ExpandoObject();

                    edc.name = prdt.MCAT;

                    pp_obj.SaveMCat(edc);

                    //save new unit
                    pp_obj.SaveNewUnit(prdt.BASEUNIT);
                }

                // Refreshes the product cache once all items are in; ImportItem refreshes it again
                // afterwards.
                StaticCollection.Refresh("product");

                return new FunctionResponse() { status = "ok" };
            }
            catch (Exception ex)
            {
                return new FunctionResponse() { status = "error", result = ex.GetBaseException().Message };
            }
        }


        /// <summary>
        /// Wraps the text in single quotes and doubles any embedded quote, with null treated as
        /// empty. Example: it's becomes 'it''s'.
        /// </summary>
        private static string ToSqlStringLiteral(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Builds and saves one opening stock voucher from ImportedItems, using the MCODE values
        /// SaveItem wrote onto them.
        /// </summary>
        public FunctionResponse PopulateInProdList(SqlConnection sqlcon)
        {
            try
            {
                //insert invproducts
                this.plist = new ObservableCollection<TrnProd>();

                var clpViewModel = new OpeningStockBLViewModel(VoucherTypeEnum.OpeningStockBaseList);


                // NewMethod prepares a fresh voucher before ProdList is replaced, so the list set
                // below is the one in place when SaveMethod runs.
                clpViewModel.NewMethod(null);

                // Every row in ImportedItems becomes a line, including rows with a QTY of 0 and
                // repeated rows of one item. The rate fields all take P-Rate, and GENERIC carries
                // the line amount as text. Example: P-Rate 12.5 and QTY 4 give "50.00".
                clpViewModel.TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>(
                                    ImportedItems.Select(x => new TrnProd
                                    {
                                        ISVAT = GlobalSetting.EnableNonTaxableSales == 1 ? x.VAT : (byte)1,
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
                                        GENERIC = (x.PRate * x.QTY).ToString("#0.00")
                                    }));

                clpViewModel.SaveMethod(null);

                return new FunctionResponse() { status = "ok" };
            }
            catch (Exception ex)
            {
                // result carries the whole exception object rather than its message, which is why
                // ImportItem calls ToString on it.
                return new FunctionResponse() { status = "error", result = ex };
            }
        }
    }
}
