/*
 * Imports a supplier workbook into purchase lines and creates the products and groups that are
 * missing from the database. GetExcelDatasToList first picks the file, decrypting .enc files into
 * a fixed app-data CSV path, and then calls CreateGroupOfProducts and LoadDatas in that order.
 * LoadDatas fills MatchedProductList with known products and shows MissedPopUp for the rest. From
 * that popup, ExecuteImportMissedProduct saves each missed product whose group exists and collects
 * the others for MissedPopUp1. The static AppDataPath is shared by every step: the loader,
 * ExecuteSaveCommand and LoadMissedMatchedStatus all read or overwrite it.
 */
using Dapper;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.UserInterfaces.Transaction;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace POS.ViewModel
{
    public class ImportFile : ImsPosLibrary.Helpers.BaseViewModel
    {

        #region Public Properties + Commands

        /// <summary>
        /// Holds the dynamic Dat File rows with no database product. ShowMissedGroupProducts
        /// replaces it with the products whose group is unknown, so the same popup can list either
        /// set.
        /// </summary>
        public List<object> MissedProductList { get => _MissedProductList; set { _MissedProductList = value; OnPropertyChanged("MissedProductList"); } }


        /// <summary>
        /// Purchase lines built for the transaction. LoadDatas adds lines for products already in
        /// the database and ExecuteImportMissedProduct adds lines for products it has just saved.
        /// </summary>
        public ObservableCollection<ImsPosLibraryCore.Models.TrnProd> MatchedProductList { get => _MatchedProductList; set { _MatchedProductList = value; OnPropertyChanged("MatchedProductList"); } }
        public bool ShowPopUp { get => _ShowPopUp; set { _ShowPopUp = value; OnPropertyChanged("ShowPopUp"); } }
        public bool MissedImportButtonEnabled { get => _MissedImportButtonEnabled; set { _MissedImportButtonEnabled = value; OnPropertyChanged("MissedImportButtonEnabled"); } }
        public bool MissedSaveButtonEnabled { get => _MissedSaveButtonEnabled; set { _MissedSaveButtonEnabled = value; OnPropertyChanged("MissedSaveButtonEnabled"); } }
        public Product product { get => _product; set { _product = value; OnPropertyChanged("product"); } }
        public string MessageToBeDisplayed { get => _MessageToBeDisplayed; set { _MessageToBeDisplayed = value; OnPropertyChanged("MessageToBeDisplayed"); } }

        public ImsPosLibrary.Helpers.RelayCommand ImportCommand { get; set; }
        public ImsPosLibrary.Helpers.RelayCommand CancelButtonCommand { get; set; }
        public ImsPosLibrary.Helpers.RelayCommand ImportMissedProductCommand { get; set; }
        public ImsPosLibrary.Helpers.RelayCommand SaveCommand { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Both popups get this instance as their context. MissedPopUp lists missing products and
        /// MissedPopUp1 lists products whose group is also missing; the cancel and save commands
        /// close both.
        /// </summary>
        public ImportFile()
        {
            this.ShowPopUp = true;
            CancelButtonCommand = new ImsPosLibrary.Helpers.RelayCommand(ExecuteCancelButton);
            ImportMissedProductCommand = new ImsPosLibrary.Helpers.RelayCommand(ExecuteImportMissedProduct);
            SaveCommand = new ImsPosLibrary.Helpers.RelayCommand(ExecuteSaveCommand);
            MissedPopUp = new MissedProductPopUp(this);
            MissedPopUp1 = new MissedProductPopUp(this);
            MessageToBeDisplayed = "The following products were not found!!!";
            MissedImportButtonEnabled = true;
        }
        #endregion

        #region Properties
        bool _MissedImportButtonEnabled;
        bool _MissedSaveButtonEnabled;
        List<object> _MissedProductList = new List<object>();
        /// <summary>
        /// New groups from the Group sheet. The list is never cleared, so every call to
        /// CreateGroupOfProducts on this instance saves again any entries added by earlier calls.
        /// </summary>
        public List<TMenuitem> MissedProductGroupList = new List<TMenuitem>();
        public List<object> ProductGroupFoundList = new List<object>();
        /// <summary>
        /// Static, so every ImportFile instance shares the current workbook or text file path.
        /// </summary>
        public static string AppDataPath;
        string _MessageToBeDisplayed;
        public string DataToBeDecrypted;
        ImsPosLibraryCore.Models.Product _product;
        public POS.UserInterfaces.Transaction.MissedProductPopUp MissedPopUp;
        public POS.UserInterfaces.Transaction.MissedProductPopUp MissedPopUp1;
        ObservableCollection<ImsPosLibraryCore.Models.TrnProd> _MatchedProductList = new ObservableCollection<ImsPosLibraryCore.Models.TrnProd>();
        bool _ShowPopUp;
        /// <summary>
        /// Products from MissedProductList whose groupcode matches no entry in ProductGroupList.
        /// They are written to the text report and marked 'Missed' in the workbook.
        /// </summary>
        List<dynamic> UnknownGroupProducts = new List<dynamic>();
        /// <summary>
        /// Products whose group was found. They are added here before their receipt row is read, so
        /// a product that later fails to save still gets marked 'Matched'.
        /// </summary>
        List<dynamic> KnownGroupProducts = new List<dynamic>();
        public string ChalanNO;
        /// <summary>
        /// Set to true once every row is matched or imported, and to false when a popup is
        /// cancelled or group problems remain.
        /// </summary>
        public bool LoadList = true;
        /// <summary>
        /// Rows of the Receipt (2) sheet, looked up by dskuid to get quantity (skuqtygood),
        /// purchase rate (prate) and invoice number.
        /// </summary>
        List<dynamic> QuantityAndRateList = new List<dynamic>();
        #endregion

        #region Methods

        public void ExecuteSaveCommand(object obj)
        {
            try
            {


                // Writes one line per product with an unknown group to a text file the user picks,
                // so the groups can be fixed before importing again.
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = " Text Files(.txt)|*.txt";

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // This overwrites the shared path, so a later LoadMissedMatchedStatus opens
                    // this text file instead of the workbook.
                    AppDataPath = dialog.FileName;
                    
                    using (TextWriter tw = new StreamWriter(AppDataPath))
                    {
                    
                        
                        foreach (var Pro in UnknownGroupProducts)
                        {
                            tw.WriteLine(string.Format("Menucode: {0} - Product Name: {1}", Pro.skucode.ToString(), Pro.designcode));
                        }

                    }



                    System.Windows.MessageBox.Show("Data saved in text file succussfully");
                }
                else
                {
                    // On cancel the popups stay open and nothing is written.
                    return;
                }




                MissedPopUp.Close();
                MissedPopUp1.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Products are handled one at a time. An exception is reported for that product only, and
        /// the loop goes on with the next one.
        /// </summary>
        public void ExecuteImportMissedProduct(object obj)
        {
            MissedImportButtonEnabled = false;
            MissedSaveButtonEnabled = true;
            MissedPopUp.Close();

            foreach (dynamic product in MissedProductList)
            {
                try
                {
                    var change = product.groupcode;
                    Product item = new Product();
                    // If no receipt row has this dskuid, QandR is null and reading its members
                    // below throws, so the product is reported through the catch and is not saved.
                    var QandR = QuantityAndRateList.FirstOrDefault(x => x.dskuid == product.dskuid);
                    // The groups that CreateGroupOfProducts has just created were appended to
                    // ProductGroupList, so groups from the Group sheet are found here.
                    var pg = base.ProductGroupList.FirstOrDefault(x => x.MCODE == product.groupcode.ToString());
                    if (pg == null)
                    {
                        UnknownGroupProducts.Add(product);
                        Console.Write("unknowngroupproduct" + UnknownGroupProducts?.ToString());
                    }
                    else
                    {
                        KnownGroupProducts.Add(product);
                        var skuQUTY = QandR.skuqtygood;
                        var Price = QandR.prate;
                        // Both rates are divided by the VAT conversion rate. For example, an mrp
                        // of 1130 with a rate of 1.13 gives a RATE_A of 1000.
                        item.RATE_A = (decimal)product.mrp / GlobalSetting.VatConRate;
                        item.PRATE_A = Convert.ToDecimal(Price) / GlobalSetting.VatConRate;
                        item.MGROUP = pg.MCODE;
                        item.PARENT = product.groupcode.ToString();
                        item.MENUCODE = product.dskuid.ToString();
                        item.MCODE = product.skucode.ToString();
                        item.DESCA = product.designcode;
                        item.BARCODE = product.barcode.ToString();
                        item.VAT = 1;
                        item.TYPE = "A";
                        item.BASEUNIT = "PC";
                        item.MCAT = product.seasoncode;


                        // These detail values are wrapped in single quotes here, before they are
                        // handed to Barcode.
                        IList<BarcodeDetail> BarDetail = new List<BarcodeDetail>();
                        BarDetail.Add(new BarcodeDetail()
                        {
                            COLUMN_NAME = "SEASON",
                            VALUE = "'" + product.seasoncode + "'"
                        });
                        BarDetail.Add(new BarcodeDetail()
                        {
                            COLUMN_NAME = "SIZE",
                            VALUE = "'" + product.sizecode + "'"
                        });
                        IList<Barcode> bar = new List<Barcode>();
                        var bc1 = new Barcode() { BCODE = item.BARCODE, MCODE = item.MCODE, BCodeDetails = BarDetail };
                        bar.Add(bc1);

                        // Only the barcode list is passed in. The product and its category are set
                        // on the object before SaveAll is called.
                        ProductSaveAndUpdate products = new ProductSaveAndUpdate(null, null, null, null, bar, null, null, null, null, null);
                        products.product = item;
                        dynamic expando = new ExpandoObject();
                        expando.name = product.seasoncode;


                        // The season code becomes the category name, and it is saved before the
                        // product that refers to it through MCAT.
                        products.SaveMCat(expando);
                        // ManualMcode is set so the product keeps the skucode that was assigned as
                        // its MCODE.
                        products.ManualMcode = true;
                        products.SaveAll();

                        

                        // GENERIC holds the line total as text. For example, a PRATE_A of 250 and
                        // a quantity of 4 give "1000".
                        this.MatchedProductList.Add(new ImsPosLibraryCore.Models.TrnProd()
                        {
                            ISVAT = 1,
                            MCODE = item.MCODE,
                            MENUCODE = item.MENUCODE,
                            ITEMDESC = item.DESCA,
                            BC = item.BARCODE,
                            UNIT = "PC",
                            ALTUNIT = "PC",
                            RATE = item.PRATE_A,
                            REALRATE = item.PRATE_A,
                            ALTRATE = item.PRATE_A,
                            PRATE = item.PRATE_A,
                            Quantity = Convert.ToDecimal(skuQUTY),
                            REALQTY_IN = Convert.ToDecimal(skuQUTY),
                            ALTQTY_IN = Convert.ToDecimal(skuQUTY),
                            WAREHOUSE = GlobalClass.CurWarehouse,
                            GENERIC = (item.PRATE_A * Convert.ToDecimal(skuQUTY)).ToString(),
                        });
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }

            }

            // The second popup opens only when some groups are still unknown. Otherwise the import
            // counts as complete.
            if (UnknownGroupProducts.Count > 0)
            {
                ShowMissedGroupProducts();
            }
            else LoadList = true;
        }

        public void ShowMissedGroupProducts()
        {
            // A new list is assigned so the property-change notification fires. The unknown-group
            // products are then copied into it.
            MissedProductList = new List<object>();
            try
            {
                LoadList = false;

                foreach (var item in UnknownGroupProducts)
                {
                    MissedProductList.Add(item);
                }
                MessageToBeDisplayed = "The following product groups were not found.First please correct these issues first!!!";
                // Shown modally, so this call blocks until the user saves, cancels or closes the
                // popup.
                MissedPopUp1.ShowDialog();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        public string GetChalanNo()
        {
            // Holds the invoicenum of the last Dat File row that LoadDatas found in the receipt
            // sheet. It is null before loading.
            return ChalanNO;
        }

        /// <summary>
        /// Writes a 'Matched' or 'Missed' status back into the MissedMatched column of the workbook
        /// at AppDataPath for each product.
        /// </summary>
        public void LoadMissedMatchedStatus()
        {
            try
            {
                List<string> MissedProductSKUCode = GetSkucodeOfMissedProduct();
                List<string> MatchedProductSKUCode = GetSkucodeOfMatchedProduct();

                OleDbCommand cmd = null;

                // There is no IMEX here, unlike the read connection, so the sheet is opened for
                // updates.
                using (OleDbConnection cn = new OleDbConnection($"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={AppDataPath};Extended Properties='" + "Excel 12.0;HDR=YES" + "';"))
                {
                    cn.Open();
                    var sheets = cn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                    // The provider wraps sheet names that contain spaces in single quotes, such as
                    // 'Dat File$', so the quotes are trimmed before comparing.
                    if (!sheets.Rows.Cast<DataRow>().Any(r => Convert.ToString(r["TABLE_NAME"]).Trim('\'') == "Dat File$"))
                        cn.Query("Create Table [Dat File$] (seasoncode Int, dskuid Int, barcode Int,skucode String,designcode String,stylecode String,sizecode String,mrp Int,groupcode Int, MissedMatched String)");
                    using (cmd = cn.CreateCommand())
                    {
                        foreach (var item in KnownGroupProducts)
                        {
                            var skucode = item.skucode;
                            cmd.CommandText = "Update [Dat File$] set MissedMatched = 'Matched' where skucode=?";
                            cmd.Parameters.Clear();
                            // OLE DB parameters are matched by position to '?', so the name has no
                            // effect. A null skucode is sent as an empty string.
                            cmd.Parameters.AddWithValue("skucode", Convert.ToString(skucode) ?? "");
                            cmd.ExecuteNonQuery();
                        }

                        foreach (var item in MatchedProductList)
                        {
                            var skucode = item.MCODE;
                            cmd.CommandText = "Update [Dat File$] set MissedMatched = 'Matched' where skucode=?";
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("skucode", Convert.ToString(skucode) ?? "");
                            cmd.ExecuteNonQuery();
                        }

                        // The 'Missed' updates run last, so a skucode that appears in several
                        // lists ends up marked Missed.
                        foreach (var item in UnknownGroupProducts)
                        {
                            var skucode = item.skucode;
                            cmd.CommandText = "Update [Dat File$] set MissedMatched = 'Missed' where skucode=?";
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("skucode", Convert.ToString(skucode) ?? "");
                            cmd.ExecuteNonQuery();
                        }


                    }
                }

                MissedPopUp.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The rows are dynamic, so Add binds at runtime and each skucode must be a string there.
        /// </summary>
        List<string> GetSkucodeOfMissedProduct()
        {
            List<string> MissedProductSKUCode = new List<string>();
            foreach (dynamic item in MissedProductList)
            {
                MissedProductSKUCode.Add(item.skucode);
            }

            return MissedProductSKUCode;
        }


        List<string> GetSkucodeOfMatchedProduct()
        {
            List<string> MissedProductSKUCode = new List<string>();
            foreach (var item in MatchedProductList)
            {
                MissedProductSKUCode.Add(item.MCODE);
            }

            return MissedProductSKUCode;
        }


        /// <summary>
        /// Get the rows from file and load it into the list
        /// </summary>
        public void GetExcelDatasToList()
        {
            try
            {
                // This default is the target for decrypted files. Choosing a plain file replaces
                // it with that file's path.
                AppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\IMS\\POS\\decryptedText1.csv";



                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "Encrypted File(.enc)|*.enc|All Files (*.*)|*.*";
                if (dialog.ShowDialog() == DialogResult.OK)
                {

                    // The extension check is case-sensitive, so a file ending in ".ENC" is opened
                    // directly without being decrypted.
                    if (Path.GetExtension(dialog.FileName) == ".enc")
                    {
                        string name = dialog.FileName;
                        DecryptFile(name, AppDataPath);

                    }
                    else
                    {

                        AppDataPath = dialog.FileName;

                    }

                }
                else
                {
                    return;
                }

                // The save object is created without any collections and is used here only for its
                // group and product lookups and saves.
                ProductSaveAndUpdate productSaveObject = new ProductSaveAndUpdate(null, null, null, null, null, null, null, null, null, null);
                // IMEX=1 makes the provider read mixed-type columns as text. HDR=YES turns the
                // first row into the column names used by the dynamic rows.
                string connnectionString = $"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={AppDataPath};Extended Properties='" + "Excel 12.0;HDR=YES;" + "IMEX=1;" + "';";

                // Groups must exist before LoadDatas so that missed products can find their group
                // later in ExecuteImportMissedProduct.
                CreateGroupOfProducts(connnectionString, productSaveObject);
                LoadDatas(connnectionString, productSaveObject);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Decrypts a picked file into the app-data CSV path without loading it. Callers must then
        /// read the result themselves.
        /// </summary>
        public void OpenSourceFile()
        {

            
            AppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\IMS\\POS\\decryptedText1.csv";
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Image files (*.png;*.jpeg)|*.png;*.jpeg|All files (*.*)|*.*";
            dialog.InitialDirectory = @"C:\Users\demo\Desktop\";

            if (dialog.ShowDialog() == DialogResult.OK)
            {

                DataToBeDecrypted = dialog.FileName;
            }
            else
            {
                return;
            }

            DecryptFile(DataToBeDecrypted, AppDataPath);
        }

        /// <summary>
        /// Decrypts inputFile into outputFile with Rijndael in its default CBC mode and PKCS7
        /// padding.
        /// </summary>
        void DecryptFile(string inputFile, string outputFile)
        {
            string password = @"KEY-HERE"; // Your Key Here

            UnicodeEncoding UE = new UnicodeEncoding();
            // The UTF-16 bytes of the password serve as both key and IV, so their length must be a
            // valid Rijndael key size and also match the 16-byte default block.
            byte[] key = UE.GetBytes(password);

            FileStream fsCrypt = new FileStream(inputFile, FileMode.Open);

            RijndaelManaged RMCrypto = new RijndaelManaged();

            CryptoStream cs = new CryptoStream(fsCrypt,
                RMCrypto.CreateDecryptor(key, key),
                CryptoStreamMode.Read);

            FileStream fsOut = new FileStream(outputFile, FileMode.Create);

            int data;
            // Copies the decrypted data one byte at a time until the crypto stream returns -1 at
            // its end.
            while ((data = cs.ReadByte()) != -1)
                fsOut.WriteByte((byte)data);

            // The output is closed first so the whole file is flushed before the success message
            // is shown.
            fsOut.Close();
            cs.Close();
            fsCrypt.Close();
            System.Windows.MessageBox.Show("Decryption Success!!");
        }

        /// <summary>
        /// Closes both popups whichever one is open, and marks the load as incomplete.
        /// </summary>
        public void ExecuteCancelButton(object obj)
        {
            MissedPopUp.Close();
            MissedPopUp1.Close();
            LoadList = false;
        }

        /// <summary>
        /// Reads the Group sheet and saves as new menu groups every ProductCategoryID not already
        /// in the database.
        /// </summary>
        public void CreateGroupOfProducts(string oledbConnectionString, ProductSaveAndUpdate productSaveObject)
        {
            using (var conn = new OleDbConnection(oledbConnectionString))
            {
                var rows = conn.Query("select * from [Group$]").ToList();
                List<string> ProductGroups = new List<string>();
                List<string> ProductNames = new List<string>();
                foreach (var row in rows)
                {
                    ProductGroups.Add(row.ProductCategoryID.ToString());
                    ProductNames.Add(row.Descr.ToString());
                }

                // One batch lookup for all IDs, so each row can then be checked in memory.
                var groupList = productSaveObject.GetProductGroups(ProductGroups);


                foreach (var row in rows)
                {
                    // Groups are matched by MCODE against the ID as text. Rows repeated in the
                    // sheet are added again, because the list is not checked for duplicates.
                    if (groupList.Find(x => x.MCODE == row.ProductCategoryID.ToString()) == null)
                    {
                        TMenuitem miGroup = new TMenuitem();


                        // The category ID fills MGROUP, MCODE and MENUCODE. Each group is a
                        // top-level child of "MI", with its path under PRODUCTS.
                        miGroup.MGROUP = row.ProductCategoryID.ToString();
                        miGroup.MCODE = row.ProductCategoryID.ToString();
                        miGroup.MENUCODE = row.ProductCategoryID.ToString();
                        miGroup.DESCA = row.Descr;
                        miGroup.TYPE = "G";
                        miGroup.PARENT = "MI";
                        miGroup.PTYPE = 0;
                        miGroup.PATH = "PRODUCTS\\" + row.Descr;
                        miGroup.LEVELS = 1;

                        MissedProductGroupList.Add(miGroup);
                    }
                }


                productSaveObject.SaveGroupBulk(MissedProductGroupList);

                foreach (var item in MissedProductGroupList)
                {
                    // Adds the new groups to the shared group list so the lookups in
                    // ExecuteImportMissedProduct find them without a reload.
                    base.ProductGroupList.Add(item);
                }
            }
        }

        /// <summary>
        /// Splits the Dat File rows into matched purchase lines and missed products, using the
        /// Receipt (2) sheet for quantities.
        /// </summary>
        public void LoadDatas(string oledbConnectionString, ProductSaveAndUpdate productSaveObject)
        {
            using (var conn = new OleDbConnection(oledbConnectionString))
            {
                var rows2 = conn.Query("select * from [Receipt (2)$]").ToList(); // Select all rows

                foreach (var row in rows2)
                {
                    QuantityAndRateList.Add(row);
                }


                var rows = conn.Query("select * from [Dat File$]").ToList(); // Select all rows
                List<string> ProductSkus = new List<string>();

                foreach (var row in rows)
                {
                    // As with the other dynamic adds, each skucode must be a string at runtime.
                    ProductSkus.Add(row.skucode);
                }

                // One batch database query for all skucodes. Each row is then matched in memory by
                // MCODE.
                var skuList = productSaveObject.GetProductsFromDatabase(ProductSkus); //get the products with same skucode

                foreach (var row in rows)
                {
                    var QandR = QuantityAndRateList.FirstOrDefault(x => x.dskuid == row.dskuid);
                    // A row with no receipt entry is skipped entirely. It is added to neither the
                    // matched list nor the missed list.
                    if (QandR == null)
                        continue;
                    var skuQty = QandR.skuqtygood;

                    // Overwritten on each receipt row, so the last one found is kept.
                    ChalanNO = QandR.invoicenum;
                    var prd = skuList.Find(x => x.MCODE == row.skucode.ToString());
                    if (prd != null)
                    {
                        this.MatchedProductList.Add(new ImsPosLibraryCore.Models.TrnProd()
                        {

                            MCODE = prd.MCODE,
                            PARENT = row.groupcode.ToString(),
                            MENUCODE = prd.MENUCODE,
                            ITEMDESC = prd.DESCA,
                            BC = prd.BARCODE,
                            UNIT = prd.BASEUNIT,
                            ALTUNIT = prd.BASEUNIT,
                            RATE = prd.PRATE_A,
                            REALRATE = prd.PRATE_A,
                            ALTRATE = prd.PRATE_A,
                            PRATE = prd.PRATE_A,
                            ISVAT = prd.VAT,
                            REALQTY_IN = Convert.ToDecimal(skuQty),
                            ALTQTY_IN = Convert.ToDecimal(skuQty),
                            WAREHOUSE = GlobalClass.CurWarehouse,
                            Quantity = (decimal)skuQty,
                            GENERIC = (prd.PRATE_A * (decimal)skuQty).ToString(),

                        });
                    }
                    else if (prd == null)
                    {
                        // The raw dynamic row is kept so that ExecuteImportMissedProduct can read
                        // its columns later.
                        MissedProductList.Add(row);
                    }
                }

                if (MissedProductList.Count > 0)
                {
                    // Modal: the import and cancel commands run from inside this dialog, so they
                    // run before this call returns.
                    MissedPopUp.ShowDialog();
                }
                else
                {
                    System.Windows.MessageBox.Show("Your all products have matched");
                    LoadList = true;
                }
            }
        }


        /// <summary>
        /// Looks up a menu item by menucode through a Dapper parameter and returns null when there
        /// is no such row.
        /// </summary>
        public TMenuitem GetParent(string gcode)
        {

            TMenuitem parent;
            using (var dt = new SqlConnection(GlobalClass.DataConnectionString))
            {
                var query = "SELECT * from menuitem where menucode = @gcode";
                parent = dt.Query<TMenuitem>(query, new { gcode }).FirstOrDefault();

            }

            return parent;
        }
        #endregion
    }
}
