/*
 * Builds a debit note's line items, on top of the purchase-return view model, and saves it as a
 * purchase return. Lines arrive three ways: the RefNo command copies checked rows from an earlier
 * voucher's item dialog, ImportDataLoad pulls a purchase voucher's lines by reference number, and
 * an Excel sheet named "Return Receipt" can be read back into ItemsPresentInDatabase.
 * WriteRetrunProductsToExcelFile writes that same sheet, with the same dskuid, Qty and Rate
 * columns the reader expects. Editing a grid line moves it out of ProdList into the entry fields
 * and recalculates the bill. Saving turns every line outward before the shared save routine runs.
 */
using ExcelDataReader;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Controls.PartyWiseItemList;
using POS.Library;
using POS.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Dapper;

namespace POS.ViewModel
{
    public class DebitNoteItemBaseViewModel : PurchaseReturnViewModel
    {
        #region Constructor
        /// <summary>
        /// Lines read from the Excel sheet whose codes matched a known menu code; it raises change
        /// notification when the whole collection is replaced.
        /// </summary>
        public ObservableCollection<TrnProd> ItemsPresentInDatabase
        {
            get
            {
                return _ItemsPresentInDatabase;
            }
            set
            {
                _ItemsPresentInDatabase = value;
                OnPropertyChanged(nameof(ItemsPresentInDatabase));
            }
        }
        private ObservableCollection<TrnProd> _ItemsPresentInDatabase;

        public List<TMenuitem> ItemsNotPresentInDatabase;

        /// <summary>
        /// Set true as each matching sheet row is added and false when a row's code is not found;
        /// rows added before that row stay in ItemsPresentInDatabase.
        /// </summary>
        public bool LoadData = false;
        public RelayCommand RefNoCommand { get; set; }
        public RelayCommand ImportCommand { get; set; }
        #endregion
        /// <summary>
        /// Enables foreign currency only when the global multi-currency setting equals 1. Branch
        /// and fiscal year come from the current division and fiscal year at construction time, so
        /// later changes to those globals do not reach this instance.
        /// </summary>
        public DebitNoteItemBaseViewModel(VoucherTypeEnum vouchertype) : base(vouchertype)
        {
            _ItemsPresentInDatabase = new ObservableCollection<TrnProd>();
            ItemsNotPresentInDatabase=new List<TMenuitem>();
            if (ImsPosLibraryCore.Helper.GlobalSetting.ENABLEMULTICURRENCY == 1)
            {
                EnableForex = true;
            }
            RefNoCommand = new RelayCommand(ExecuteRefNoCommand);      
            ImportCommand = new RelayCommand(ExecuteImport);
            Branch = ImsPosLibraryCore.Helper.GlobalClass.CurDivision.INITIAL;
            PhiscalYear = ImsPosLibraryCore.Helper.GlobalClass.CurFiscalYear.PhiscalID;
        }

        /// <summary>
        /// Import is allowed only in New mode and after a party is chosen; otherwise it warns and
        /// returns before the base import runs.
        /// </summary>
        protected override void ExecuteImport(object obj)
        {
            if (_action.Mode() != ButtonAction.New)
            {
                MessageBox.Show("Please, Click New To Import.", ImsPosLibraryCore.Helper.GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (SelectedAccount == null)
            {
                MessageBox.Show("Please choose the Party Name", ImsPosLibraryCore.Helper.GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            base.ExecuteImport(obj);
        }

        /// <summary>
        /// Reads every row of the "Return Receipt" sheet through Dapper as dynamic rows and matches
        /// each dskuid, as a string, against MENUCODE in the product list. Rows with a null dskuid
        /// are skipped. A matched row becomes a TrnProd taking description and base unit from the
        /// product and warehouse from the current global warehouse. The first unmatched code shows
        /// a message and stops the loop. Any exception, such as a missing sheet or column, is shown
        /// in a message box.
        /// </summary>
        public void CheckItemsPresentInDatabaseOrNot(string oledbConnectionString, ProductSaveAndUpdate productSaveObject)
        {
            try
            {
                using (var connection = new OleDbConnection(oledbConnectionString))
                {
                    var list = connection.Query("select * from [Return Receipt$]").ToList();

                    List<string> itemscode = new List<string>();
                    foreach (var obj in list)
                    {
                        if (obj.dskuid != null)
                        {
                            itemscode.Add(obj.dskuid.ToString());
                        }

                    }
                    var menucodelist = productSaveObject.GetMenuCodeList();
                    foreach (var item in list)
                    {
                        if (item.dskuid == null)
                        {
                            continue;
                        }
                        var data = menucodelist.Find(x => x.MENUCODE == item.dskuid.ToString());
                        if (data == null)
                        {
                            MessageBox.Show("Data contains items which is not present in database");
                            LoadData = false;
                            return;
                        }
                        var temp = new ImsPosLibraryCore.Models.TrnProd()
                        {
                            MENUCODE = item.dskuid.ToString(),
                            ITEMDESC = data.DESCA.ToString(),
                            RATE = (decimal)item.Rate,
                            Quantity = (decimal)item.Qty,
                            UNIT = data.BASEUNIT,
                            WAREHOUSE = ImsPosLibraryCore.Helper.GlobalClass.CurWarehouse
                        };
                        ItemsPresentInDatabase.Add(temp);
                        LoadData = true;
                    }

                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Reads inputFile through a Rijndael decryptor and writes the plain bytes to outputFile
        /// one byte at a time. The key bytes are the UTF-16 encoding of the password literal and
        /// serve as both key and IV, so this must match EncryptFile exactly to read its output.
        /// </summary>
        private void DecryptFile(string inputFile, string outputFile)
        {
            {
                string password = "CHANGEME";
                UnicodeEncoding UE = new UnicodeEncoding();
                byte[] key = UE.GetBytes(password);

                string cryptFile = inputFile;

                FileStream fsCrypt = new FileStream(cryptFile, FileMode.Open);

                RijndaelManaged RMCrypto = new RijndaelManaged();

                CryptoStream cs = new CryptoStream(fsCrypt,
                    RMCrypto.CreateDecryptor(key, key),
                    CryptoStreamMode.Read);

                FileStream fsOut = new FileStream(outputFile, FileMode.Create);

                int data;
                while ((data = cs.ReadByte()) != -1)
                    fsOut.WriteByte((byte)data);

                fsOut.Close();
                cs.Close();
                fsCrypt.Close();
                MessageBox.Show("Decryption Success!!");
            }
        }

        /// <summary>
        /// Opens AppDataPath as an Excel 12 workbook through the ACE OLE DB provider; HDR=YES makes
        /// the first sheet row the column names. It creates the "Return Receipt" sheet with five
        /// text columns and then inserts one row per ProdList line.
        /// </summary>
        public FunctionResponse WriteRetrunProductsToExcelFile(string AppDataPath)
        {
            try
            {
                OleDbCommand cmd = null;
                using (var connection = new OleDbConnection(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + AppDataPath + ";Extended Properties='Excel 12.0;HDR=YES';"))
                {
                    connection.Open();
                    connection.Query("Create Table [Return Receipt$] (invoicenum String,dskuid String, barcode String,Qty String,Rate String)");
                    using (cmd = connection.CreateCommand())
                    {
                        foreach (TrnProd trnproItems in TrnMainBaseModelObj.ProdList)
                        {
                            // String.Format turns a null VCHRNO, BC or MENUCODE into an empty
                            // string, so no parameter value is null.
                            string INVOICENO = String.Format("{0}", trnproItems.VCHRNO);
                            string barcode = String.Format("{0}", trnproItems.BC);
                            decimal rate = trnproItems.RATE;
                            decimal qty = trnproItems.Quantity;
                            string mcode = String.Format("{0}", trnproItems.MENUCODE);

                            // OLE DB binds "?" placeholders by position, not by name, so the five
                            // AddWithValue calls must stay in column order. Parameters are cleared
                            // on each pass because one command is reused for every row.
                            cmd.CommandText = "Insert into [Return Receipt$] (invoicenum,dskuid,barcode,Qty,Rate) values (?,?,?,?,?)";
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@invoicenum", INVOICENO);
                            cmd.Parameters.AddWithValue("@dskuid", mcode);
                            cmd.Parameters.AddWithValue("@barcode", barcode);
                            // Quantity and rate are stored as text using the current culture's
                            // format, for example 12.5 becomes "12.5" under an invariant-style
                            // culture.
                            cmd.Parameters.AddWithValue("@Qty", qty.ToString());
                            cmd.Parameters.AddWithValue("@Rate", rate.ToString());
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                return new FunctionResponse()
                {
                    status = "ok",
                    result = "Data Saved in Excel File Succefully"
                };
            }
            catch (Exception ex)
            {
                // Any failure returns status "error" with a fixed message; the exception details
                // are not kept.
                return new FunctionResponse()
                {
                    status = "error",
                    result = "Data could not be saved to excel file"
                };
            }
        }
        /// <summary>
        /// Mirror of DecryptFile: it copies inputFile byte by byte into a Rijndael encrypting
        /// stream over outputFile, using the same key-and-IV bytes. Closing cs flushes the final
        /// padded block, so it must close before fsCrypt. On failure it shows the message and
        /// returns status "error".
        /// </summary>
        private FunctionResponse EncryptFile(string inputFile, string outputFile)
        {
            try
            {
                string password = "CHANGEME";
                UnicodeEncoding UE = new UnicodeEncoding();
                byte[] key = UE.GetBytes(password);

                string cryptFile = outputFile;
                FileStream fsCrypt = new FileStream(cryptFile, FileMode.Create);

                RijndaelManaged RMCrypto = new RijndaelManaged();

                CryptoStream cs = new CryptoStream(fsCrypt,
                    RMCrypto.CreateEncryptor(key, key),
                    CryptoStreamMode.Write);

                FileStream fsIn = new FileStream(inputFile, FileMode.Open);

                int data;
                while ((data = fsIn.ReadByte()) != -1)
                    cs.WriteByte((byte)data);


                fsIn.Close();
                cs.Close();
                fsCrypt.Close();
                return new FunctionResponse()
                {
                    status = "ok",
                    result = "Encryption Success!!"
                };
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return new FunctionResponse()
                {
                    status = "error",
                    result = "Error while encryption"
                };
            }
        }
        /// <summary>
        /// Returns the chosen path, an empty string when the dialog is cancelled, or null when an
        /// exception occurs, so callers must handle both empty and null.
        /// </summary>
        public string OpenSaveFileLocation()
        {
            try
            {
                string outPut = "";
                System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                dlg.Filter = "Encrypted Files(*.enc) |.enc";

                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    outPut = dlg.FileName;
                }
                return outPut;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Replaces the voucher model with a fresh purchase-return model. PropertyChanged is hooked
        /// again because the handler was attached to the old object. When purchase accounts exist,
        /// the default purchase-return account from local settings is reselected; it is null if
        /// that account is not in the list.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            this.TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.PurchaseReturn);
            this.TrnMainBaseModelObj.PropertyChanged += TrnMainBaseModelObj_PropertyChanged;
            nullvalueForUndo();

            if (this.PurchaseAccountList.Count > 0)
            {
                SelectedPurchaseAccount = PurchaseAccountList.Where(x => x.ACID == POS.Library.LocalSettings.DefaultAccounts.PurchaseReturnAc)?.FirstOrDefault();
            }else
            SelectedPurchaseAccount = null;
            return false;
        }

        public override void SaveMethod(object obj)
        {
            // The lines are entered as coming in; the note takes them out, as a purchase return's save does.
            TrnMainBaseModelObj.ProdList.ToList().ForEach(x => { x.VoucherType = VoucherTypeEnum.PurchaseReturn; x.TurnOutward(); });
            SelectedPurchaseAccount = null;
            // The bill-to name and address come from the account whose ACID equals PARAC, and
            // BILLTOTEL takes that account's VATNO. All three become null when no account matches.
            var acidTRNAC = AllAccountList.FirstOrDefault(x => x.ACID == TrnMainBaseModelObj.PARAC);
            TrnMainBaseModelObj.BILLTO = acidTRNAC?.ACNAME;
            TrnMainBaseModelObj.BILLTOADD = acidTRNAC?.ADDRESS;
            TrnMainBaseModelObj.BILLTOTEL = acidTRNAC?.VATNO;
            // Only a successful save prompts for printing and then resets the button state, the
            // cached voucher list and the focus.
            if (forSaveMethod(false))
            {
                if (MessageBox.Show("The Records are successfully saved. Do you want to Print the voucher?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    this.PrintMethod(null);
                }
                SetAction(ButtonAction.None);
                voucharList = null;
                FocusedElement = 1;
            }
        }

        /// <summary>
        /// Does nothing without a reference bill. The dialog opens only when
        /// checkVoucherWiseItemList accepts the bill; totals are recomputed after that check even
        /// if the dialog is cancelled.
        /// </summary>
        private void ExecuteRefNoCommand(object obj)
        {
            if (this.TrnMainBaseModelObj.REFORDBILL == null)
            {
                return;
            }
            VoucharWiseItemListViewModel hh = new VoucharWiseItemListViewModel(VoucherTypeEnum.PurchaseReturn);
            if (hh.checkVoucherWiseItemList(this.TrnMainBaseModelObj.REFORDBILL))
            {
                PartyWiseItemList f = new PartyWiseItemList()
                {
                    DataContext = hh
                };
                f.ShowDialog();
                if (f.DialogResult == true)
                {               
                    // Confirming the dialog locks manual entry and replaces ProdList, so lines
                    // entered earlier are discarded.
                    EntryPanelEnabled = false;
                    this.TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>();
                    this.SelectedAccount = this.AccountList.Where(x => x.ACID == hh.TRNAC).FirstOrDefault();
                
                    foreach(var item in hh.OrderedReferenceList)
                    {
                        // Only checked rows with a positive QUANTITY2 are taken. QUANTITY2 becomes
                        // the line quantity and QuantityDifference keeps what remains; for
                        // example, Quantity 10 and QUANTITY2 4 give a line of 4 and a difference
                        // of 6.
                        if(item.QUANTITY2 > 0 && item.RowChecked)
                        {                            
                            item.QuantityDifference = item.Quantity - item.QUANTITY2;                           
                            item.Quantity = item.QUANTITY2;
                            item.REALQTY_IN = item.QUANTITY2;
                            item.ALTQTY_IN = item.QUANTITY2;
                            item.WAREHOUSE = hh.WareHouse;
                            this.TrnMainBaseModelObj.ProdList.Add(item);
                        }
                    }
                }
                // TOTAMNT is summed from the line AMOUNT values before ReCalculateBill runs.
                TrnMainBaseModelObj.TOTAMNT = TrnMainBaseModelObj.ProdList.Sum(x => x.AMOUNT);
                TrnMainBaseModelObj.ReCalculateBill();
            }
        }

        /// <summary>
        /// Copies the selected grid line into the entry fields for editing. Alternate rate,
        /// quantity and quantity text are copied again after the bulk property copy.
        /// </summary>
        protected override void ExecuteGridLoad(object obj)
        {
            if (selectedTrnProd != null)
            {
                TrnProdObj = ImsPosLibraryCore.Helper.GParse.CopyPropertyValues(selectedTrnProd, new ImsPosLibraryCore.Models.TrnProd()) as ImsPosLibraryCore.Models.TrnProd;
                SelectedProduct = selectedTrnProd.MCODE;
                SelectedAltUnit = productObj.AlternateUnits.Where(x => x.ALTUNIT == selectedTrnProd.ALTUNIT).FirstOrDefault();
                TrnProdObj.ALTRATE = selectedTrnProd.ALTRATE;
                TrnProdObj.AltQty = selectedTrnProd.AltQty;
                TrnProdObj.AltQtyStr = selectedTrnProd.AltQtyStr;


                try
                {
                    // IDIS ending in '%' means a percent discount: "5%" has its last character
                    // removed, giving 5 with percent mode on. Otherwise the line's INDDISCOUNT
                    // amount is used in amount mode. The backing fields are set directly and
                    // change notifications are raised by hand, bypassing the property setters. A
                    // null IDIS throws inside the try, and the discount fields are left unchanged.
                    if (selectedTrnProd.IDIS.Contains('%'))
                    {
                        string value = selectedTrnProd.IDIS.Remove(selectedTrnProd.IDIS.Length - 1);
                        _IndDiscountValue = ImsPosLibraryCore.Helper.GParse.ToDecimal(value);
                        _IndDiscountByPercent = true;
                    }
                    else
                    {
                        _IndDiscountValue = selectedTrnProd.INDDISCOUNT;
                        _IndDiscountByPercent = false;
                    }
                    OnPropertyChanged(nameof(IndDiscountValue));
                    OnPropertyChanged(nameof(IndDiscountByPercent));

                }
                catch (Exception ex)
                {


                }



                // The barcode is also set through its backing field, so the BARCODE setter is not
                // run.
                _BARCODE = selectedTrnProd.BC;
                OnPropertyChanged(nameof(this.BARCODE));


                // The line being edited leaves ProdList and is added back when re-entered. With
                // duplicate MCODEs, the first matching line is removed, which may not be the
                // selected one. The running total is then summed from each remaining line's
                // GENERIC value.
                TrnMainBaseModelObj.ProdList.Remove(TrnMainBaseModelObj.ProdList.First(i => i.MCODE == selectedTrnProd.MCODE));
                total = TrnMainBaseModelObj.ProdList.Sum(i => ImsPosLibraryCore.Helper.GParse.ToDecimal(i.GENERIC)).ToString();
                TrnMainBaseModelObj.ReCalculateBill();
            }
        }

        public override void forLoad()
        {
            base.forLoad();
            // A loaded voucher with an empty product list holds accounting entries only, so the
            // form is undone. A null ProdList does not trigger this, because the null-conditional
            // Count is not equal to 0.
            if (TrnMainBaseModelObj.ProdList?.Count == 0)
            {
                MessageBox.Show("This voucher includes Accounting only.Please use AccountBase form to load data.", ImsPosLibraryCore.Helper.GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                ExecuteUndo(null);
            }

            // Checks the loaded voucher's transaction account against discontinued accounts; the
            // null-conditional passes null when no model is loaded.
            AccountList.CheckDiscontinuedAccount(TrnMainBaseModelObj?.TRNAC);
        }
        public override void ImportDataLoad(object obj)
        {
            try
            {
                // Needs both a nonzero voucher number and a reference number before querying.
                if (TrnMainBaseModelObj.VoucherNumber == 0 || this.Refno == null)
                {
                    MessageBox.Show("Please Enter the Voucher No. or Referece No.", "ALERT");
                    return;
                }
                using (SqlConnection conn = new SqlConnection(ImsPosLibraryCore.Helper.GlobalClass.DataConnectionString))
                {
                    // Looks up the referenced purchase voucher by VCHRNO in PURMAIN. Only the
                    // header columns listed are mapped into the model.
                    TrnMainBaseModel Tmain = conn.QueryFirstOrDefault<TrnMainBaseModel>("SELECT M.VCHRNO, M.CHALANNO, M.TRNAC, M.PARAC, M.TRNMODE FROM PURMAIN M LEFT JOIN RMD_ACLIST A ON M.PARAC = A.ACID WHERE VCHRNO = @Refno", new { Refno });
                    if (Tmain == null)
                    {
                        MessageBox.Show("Entered reference number does not exists.", ImsPosLibraryCore.Helper.GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    this.TrnMainBaseModelObj.REFBILL = Tmain.VCHRNO;
                    SelectedAccountTranMode = Tmain.TRNMODE;

                    // For Debit mode the party comes from the customer list by PARAC. Otherwise
                    // the transaction account is selected and PARAC is kept only if it is a known
                    // customer.
                    if (TrnMode == "Debit")
                    {
                        SelectedAccount = CustomerList.FirstOrDefault(x => x.ACID == Tmain.PARAC);
                    }
                    else
                    {
                        SelectedAccount = AccountList.FirstOrDefault(x => x.ACID == Tmain.TRNAC);
                        TrnMainBaseModelObj.PARAC = CustomerList.FirstOrDefault(x => x.ACID == Tmain.PARAC)?.ACID;
                    }

                    var prodlst = this.GetRefProdList(Refno);

                    if (prodlst != null)
                        if (RefList != null)
                        {
                            foreach (var item in RefList)
                            {
                                // Only reference rows with a positive quantity are imported. First
                                // throws when no product line matches both MCODE and SNO, and the
                                // outer catch reports the error.
                                if (item.Qty > 0)
                                {
                                    var trnprod = prodlst.First(x => x.MCODE == item.MCODE && x.SNO == item.SNO);

                                    trnprod.INVOICENO = Tmain.VCHRNO;
                                    // The flat discount is prorated to the returned quantity in
                                    // base units. For example, a discount of 100 on Quantity 10,
                                    // returning 2 with CONFACTOR 1, gives 100 / 10 * 2 * 1 = 20.
                                    trnprod.FLATDISCOUNT = ((trnprod.FLATDISCOUNT / Convert.ToDecimal(trnprod.Quantity)) * item.Qty * Convert.ToDecimal(trnprod.CONFACTOR));
                                    trnprod.AltQty = item.Qty;
                                    // item.Qty counts alternate units, so the base quantity
                                    // multiplies by CONFACTOR; for example, 2 with CONFACTOR 12
                                    // sets Quantity and RealQty to 24.
                                    trnprod.Quantity = trnprod.RealQty = (item.Qty * Convert.ToDecimal(trnprod.CONFACTOR));

                                    TrnMainBaseModelObj.ProdList.Add(trnprod);
                                }

                            }
                        }
                        else
                        {
                            MessageBox.Show("Reference list is empty! Please vertify the quantity first.");
                        }

                    // Bill-to fields and PARAC are taken from the first VchrList entry, and PARAC
                    // here replaces the value set above. All of them become null when VchrList is
                    // null or empty.
                    TrnMainBaseModelObj.CHALANNO = Tmain.CHALANNO;
                    TrnMainBaseModelObj.BILLTO = VchrList?.FirstOrDefault()?.BILLTO;
                    TrnMainBaseModelObj.BILLTOADD = VchrList?.FirstOrDefault()?.BILLTOADD;
                    TrnMainBaseModelObj.BILLTOTEL = VchrList?.FirstOrDefault()?.VATNO;
                    TrnMainBaseModelObj.PARAC = VchrList?.FirstOrDefault()?.PARAC;
                    TrnMainBaseModelObj.CalculateTotals();
                    TrnMainBaseModelObj.ReCalculateBill();
                    TrnMainBaseModelObj.OnPropertyChanged("FlatDiscountValue");

                    // Clearing the entry line, product, RefList and barcode leaves the form ready
                    // for manual entry, and a second import needs a new reference list.
                    TrnProdObj = new TrnProd();
                    productObj = new Product();
                    RefList = null;
                    BARCODE = null;
                    isFocusable();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, ImsPosLibraryCore.Helper.GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
