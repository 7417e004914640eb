/*
 * Turns a spreadsheet of sales orders into cash sales invoices and saves them. OpenFile reads the
 * sheet into a DataTable, and ExcelImportLoad maps each row to an ExcelInvoice in RawExcelData. It
 * then groups the rows by Order Id into one TrnMainBaseModel per order in TrnMainList, with each
 * row becoming a TrnProd line. While building lines, GetMCodeFromProductId finds or creates the
 * menu item, its group and its barcode in the database, each row in its own committed transaction,
 * so master data is written during the import, before any invoice is saved. SaveMethod later
 * validates every invoice in TrnMainList, then saves and optionally prints each one.
 */
using ExcelDataReader;
using ImsPosLibrary.Helpers;
using ImsPosLibrary.ViewModel;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using NLog;
using Dapper;
using POS.Library;
using POS.Models;
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Threading;
using System.Collections.ObjectModel;

namespace POS.ViewModel
{
    public class BulkExcelInvoiceViewModel : ucEntryPartViewModel, ITrnmainBaseModel
    {
        /// <summary>
        /// A new command is built on every read; it runs OpenFile, which passes the picked sheet to
        /// ExcelImportLoad.
        /// </summary>
        public RelayCommand OpenFileCommand => new RelayCommand(OpenFile);
        /// <summary>
        /// Set once by the constructor through GetpaymentModes; it stays null if no cash mode row
        /// matches.
        /// </summary>
        public PaymentModeType PaymentMode { get; private set; }
        private ObservableCollection<ExcelInvoice> _RawExcelData;
        /// <summary>
        /// One entry per spreadsheet row, replaced as a whole on each successful mapping; the
        /// setter raises the change so bound views refresh.
        /// </summary>
        public ObservableCollection<ExcelInvoice> RawExcelData
        {
            get { return _RawExcelData; }
            set { _RawExcelData = value; OnPropertyChanged("RawExcelData"); }
        }

        private ObservableCollection<TrnMainBaseModel> _TrnMainList;
        /// <summary>
        /// One invoice per distinct Order Id, rebuilt by ExcelImportLoad and read by SaveMethod.
        /// </summary>
        public ObservableCollection<TrnMainBaseModel> TrnMainList
        {
            get { return _TrnMainList; }
            set { _TrnMainList = value; OnPropertyChanged("TrnMainList"); }
        }

        /// <summary>
        /// Fixes the voucher name and journal type, wires SaveCommand to ExecuteSave, and queries
        /// the cash payment mode, so construction needs a reachable database.
        /// </summary>
        public BulkExcelInvoiceViewModel(VoucherTypeEnum voucherType)
           : base(voucherType)
        {


            TempVoucherName = "SalesInvoice";
            JournalType = voucherType;
            SaveCommand = new RelayCommand(this.ExecuteSave);
            GetpaymentModes();
        }

        private void GetpaymentModes()
        {
            using (var con = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                // ISNULL(Divisions, @Division) makes a row with no Divisions match any division,
                // and a null current division is sent as "" so the LIKE pattern becomes '%' and
                // matches every row; QueryFirstOrDefault keeps the first match when several exist.
                PaymentMode = con.QueryFirstOrDefault<PaymentModeType>($"SELECT PAYMENTMODENAME ,ACID ,MODETYPE " +
                                                                              ",SQLSTRING, REMARKSCAPTION" +
                                                                              ",ISNULL(MODE ,'CASH' ) MODE,ISNULL(OTPREQUIRED,0) OTPREQUIRED"
                                             + " , ISNULL(" + "" + "QRREQUIRED" + ",0) QRREQUIRED"
                                             + ", GatewayInfo"
                                              + " FROM PAYMENTMODES WHERE " +
                                              "ISNULL(Divisions, @Division) LIKE @Division + '%' and PAYMENTMODENAME='cash'",
                                              new { Division = GlobalClass.DIVISION ?? "" });


            }
        }

        void OpenFile(object obj)
        {
            try
            {
                // A null table from the reader is tolerated because ExcelImportLoad returns at
                // once on null; any exception is rethrown to the caller.
                ExcelImportLoad(CsvToDataTable.getExcelDataToDataTable());
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        internal void ExcelImportLoad(DataTable _dataTable, bool StockOut = false,bool SalesRate=false)
        {
            // Returning here leaves RawExcelData and TrnMainList as they were.
            if (_dataTable == null) return;

            var _existingColumns = _dataTable.Columns;
            // Only these two columns are checked up front; the other named columns are read inside
            // the try below, so a missing one throws there and is reported by the error message
            // box instead.
            var mandatoryColumns = new string[] { "Main Group", "Order Id" };

            foreach (string columnName in mandatoryColumns)
            {
                if (!_existingColumns.Contains(columnName))
                {
                    // Stops at the first missing column, before RawExcelData or TrnMainList
                    // change.
                    MessageBox.Show("Invalid Import Format. Column '" + columnName + "' does not exists.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }

            try
            {
                // Empty text cells come through as DBNull, whose ToString gives an empty string.
                // Empty or non-numeric Qty, Rate, VAT or Discount cells make Convert throw, and
                // VAT must also fit a byte (0 to 255). Any such failure aborts the whole mapping
                // and leaves the previous RawExcelData in place.
                RawExcelData = _dataTable.AsEnumerable().Select(i => new ExcelInvoice
                {
                    MainGroup = i["Main Group"]?.ToString(),
                    OrderId = i["Order Id"]?.ToString(),
                    ProductId = i["Product Id"]?.ToString(),
                    CustomerName = i["Customer Name"]?.ToString(),
                    CustomerAddress = i["Customer Address"]?.ToString(),
                    CustomerPanNo = i["Customer PanNo"]?.ToString(),
                    ItemDescription = i["Item Description"]?.ToString(),
                    ProductName = i["Product Name"].ToString(),
                    Barcode = i["Barcode"].ToString(),
                    Color = i["Color"].ToString(),
                    Size = i["Size"].ToString(),
                    Qty = Convert.ToDecimal(i["Qty"]),
                    Rate = Convert.ToDecimal(i["Rate"]),
                    VAT = Convert.ToByte(i["VAT"]),
                    Discount = Convert.ToDecimal(i["Discount"])

                }).ToObservableCollection<ExcelInvoice>();



                // Reset before grouping; if a later step throws, the list keeps only the invoices
                // built so far.
                TrnMainList = new ObservableCollection<TrnMainBaseModel>();
                // Rows with the same Order Id form one invoice even when they are not adjacent in
                // the sheet.
                foreach (string orderId in RawExcelData.Select(x => x.OrderId).Distinct())
                {
                    // Customer details come only from the first row of each order; differing
                    // values on later rows of the same order are ignored.
                    ExcelInvoice EiObj = RawExcelData.First(x => x.OrderId == orderId);
                    TrnMainBaseModel TrnMainBaseModelObj = new TrnMainBaseModel();
                    // Every invoice built here gets the TI prefix, so SaveMethod applies its
                    // duplicate-order check to each of them.
                    string myString = "TI";

                    TrnMainBaseModelObj.Mode = "NEW";
                    TrnMainBaseModelObj.guid = GlobalClass.ShortGuid();


                    TrnMainBaseModelObj.VoucherType = GlobalClass.GetVoucherType(myString);
                    TrnMainBaseModelObj.VoucherPrefix = myString;
                    TrnMainBaseModelObj.VoucherAbbName = myString;
                    TrnMainBaseModelObj.MWAREHOUSE = GlobalClass.CurWarehouse;
                    TrnMainBaseModelObj.TRNDATE = DateTime.Today;
                    TrnMainBaseModelObj.TRN_DATE = DateTime.Today;

                    TrnMainBaseModelObj.DIVISION = GlobalClass.DIVISION;
                    // Cash account on both sides with TRNMODE Cash, matching the single cash
                    // tender line SaveMethod builds.
                    TrnMainBaseModelObj.TRNAC = GlobalSetting.CashAc;
                    TrnMainBaseModelObj.PARAC = GlobalSetting.CashAc;
                    TrnMainBaseModelObj.TRNMODE = "Cash";

                    TrnMainBaseModelObj.TRNUSER = GlobalClass.CurUser.username;
                    TrnMainBaseModelObj.IsOffline = 1;
                    TrnMainBaseModelObj.TERMINAL = GlobalClass.Terminal;
                    // Twelve-hour clock with AM/PM, e.g. 14:05:09 is stored as 02:05:09 PM.
                    TrnMainBaseModelObj.TRNTIME = DateTime.Now.ToString("hh:mm:ss tt");
                    TrnMainBaseModelObj.ORDERS = "";
                    TrnMainBaseModelObj.CONFIRMEDBY = GlobalClass.CurUser.username;
                    TrnMainBaseModelObj.BILLTO = EiObj.CustomerName;
                    TrnMainBaseModelObj.BILLTOADD = EiObj.CustomerAddress;
                    TrnMainBaseModelObj.BILLTOTEL = EiObj.CustomerPanNo;
                    // The order id is kept in REFORDBILL, which is what
                    // CheckifInvoiceAlreadyExists later matches on.
                    TrnMainBaseModelObj.REFORDBILL = EiObj.OrderId;
                    TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>();
                    // Line numbers restart at 1 for each invoice.
                    int SNO = 0;
                    foreach (var row in RawExcelData.Where(x => x.OrderId == orderId))
                    {                       
                        TrnProd ObjTrnProdMain = new TrnProd();
                        ObjTrnProdMain.SNO = ++SNO;
                        ObjTrnProdMain.MENUCODE = row.ProductId;
                        // One database round trip and commit per row, so items and barcodes
                        // created for earlier rows stay saved even if a later row fails.
                        ObjTrnProdMain.MCODE = GetMCodeFromProductId(row);
                        ObjTrnProdMain.AltQty = row.Qty;
                        ObjTrnProdMain.EXRATE = 1;
                        ObjTrnProdMain.RATE = row.Rate;
                        ObjTrnProdMain.ITEMDESC = row.ProductName;
                        ObjTrnProdMain.UNIT = "PC";
                        ObjTrnProdMain.ALTUNIT = "PC";
                        ObjTrnProdMain.DIVISION = GlobalClass.DIVISION;
                        ObjTrnProdMain.Quantity = row.Qty;
                        ObjTrnProdMain.RealQty = row.Qty;
                        ObjTrnProdMain.REALRATE = row.Rate;
                        ObjTrnProdMain.ALTRATE = row.Rate;
                        ObjTrnProdMain.WAREHOUSE = GlobalClass.CurWarehouse;
                        ObjTrnProdMain.BC = row.Barcode;
                        ObjTrnProdMain.AMOUNT = row.Taxable;
                        ObjTrnProdMain.INVOICENO = row.OrderId;
                        ObjTrnProdMain.ISVAT = row.VAT;
                        ObjTrnProdMain.INDDISCOUNT = row.Discount;

                        TrnMainBaseModelObj.ProdList.Add(ObjTrnProdMain);
                    }
                    // Fills the bill totals now, so NETAMNT is available for the zero-amount check
                    // in SaveMethod.
                    TrnMainBaseModelObj.ReCalculateBill();
                    TrnMainList.Add(TrnMainBaseModelObj);

                }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Resolves the item code for a row by its ProductId and writes it back into x.MCODE. If no
        /// item has that menucode, the item is created, along with its group if needed. The barcode
        /// pair is then added if missing. Everything runs in one transaction on a fresh connection,
        /// so on an exception nothing from this row is committed.
        /// </summary>
        private string GetMCodeFromProductId(ExcelInvoice x)
        {
            using (var con = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                con.Open();
                var tran = con.BeginTransaction();
                x.MCODE = con.QueryFirstOrDefault<string>("Select mcode from menuitem where menucode=@ProductId", new { x.ProductId }, tran);

                if (string.IsNullOrWhiteSpace(x.MCODE))
                {
                    x.MCODE = CreateMenuItem(tran, x);
                }

                // The whole row object is passed as parameters, so @MCODE, @Barcode, @RATE, @COLOR
                // and @SIZE bind to its properties, including the MCODE set just above.
                if (con.ExecuteScalar<int>("SELECT COUNT(*) FROM Barcode WHERE MCODE = @MCODE AND BCODE = @Barcode", x, tran) <= 0)
                {
                    con.Execute("INSERT INTO BARCODE (MCODE, BCODE, UNIT, SRATE) VALUES (@MCODE, @BARCODE, 'PC', @RATE)", x, tran);
                    // A detail row is written only together with a new barcode and only when Color
                    // or Size has text; an existing barcode never gets one added.
                    if (!string.IsNullOrEmpty(x.Color) || !string.IsNullOrEmpty(x.Size))
                        con.Execute("INSERT INTO BARCODE_DETAIL (MCODE, BARCODE, COLOR, SIZE) VALUES (@MCODE, @BARCODE, @COLOR, @SIZE)", x, tran);
                }
                // Committing here makes the item, group and barcode permanent before any invoice
                // using them is saved.
                tran.Commit();
                return x.MCODE;
            }


        }

        /// <summary>
        /// The group is resolved first because its code fills both MGROUP and PARENT of the new
        /// item. The path follows the pattern Products\&lt;group&gt;\&lt;product&gt;, e.g.
        /// Products\Shoes\Runner. OUTPUT returns the inserted code.
        /// </summary>
        private string CreateMenuItem(SqlTransaction tran, ExcelInvoice x)
        {
            x.MGROUP = GetMGroup(tran, x.MainGroup);

            x.MCODE = GetMCode(tran);
            x.PATH = @"Products\" + x.MainGroup + @"\" + x.ProductName;

            var sql = @"INSERT INTO MENUITEM(MCODE,MENUCODE, DESCA, DESCB, BASEUNIT, RATE_A, PARENT, TYPE, MGROUP, PATH)
                                                OUTPUT inserted.mcode
                                                VALUES(@MCODE,@ProductId, @ProductName, @ItemDescription,'PC', @Rate, @MGROUP, 'A', @MGROUP,@PATH)";
            return tran.Connection.ExecuteScalar(sql, x, tran).ToString();
        }


        /// <summary>
        /// Draws a free item code from the ITEM sequence, creating that sequence at 1 if it does
        /// not exist. Each loop pass reads CurNo and forms "M" + CurNo. If that code is already in
        /// MENUITEM, the same statement increments CurNo and outputs the new value, so the loop
        /// retries. When the code is free, no row is output, ExecuteScalar&lt;int&gt; yields 0 and
        /// the loop ends. Example: CurNo 5 with M5 taken moves CurNo to 6, and if M6 is free, M6 is
        /// returned while CurNo stays 6 until M6 is inserted.
        /// </summary>
        public string GetMCode(SqlTransaction tran)
        {
            try
            {
                Product product = new Product();

                tran.Connection.Execute($@"IF NOT EXISTS (SELECT * FROM TBLMASTERSEQUENCES WHERE VNAME = 'ITEM')
                        INSERT INTO TBLMASTERSEQUENCES(VNAME, CurNo) VALUES('ITEM', 1)", null, tran);

                var prefix = "M";
                do
                {
                    product.MCODE = prefix + tran.Connection.ExecuteScalar($"SELECT CurNo FROM TBLMASTERSEQUENCES WHERE VNAME = 'ITEM'", null, tran).ToString();

                }
                while (tran.Connection.ExecuteScalar<int>($"IF EXISTS (SELECT * FROM MENUITEM WHERE MCODE = @MCODE) UPDATE TBLMASTERSEQUENCES SET Curno=CurNo+1 OUTPUT INSERTED.CURNO WHERE VNAME = 'ITEM'", product, tran) > 0);

                return product.MCODE;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Finds a group by its name among rows whose PARENT is 'MI'. When none exists, it builds a
        /// new code with the same sequence loop as GetMCode but with the PRG prefix, so groups and
        /// items draw from one shared ITEM counter. It then inserts the group as a TYPE 'G' row
        /// with path Products\&lt;name&gt;.
        /// </summary>
        public string GetMGroup(SqlTransaction tran, string MainGroup)
        {

            string MGroup = tran.Connection.ExecuteScalar<string>($"SELECT MCODE FROM MENUITEM  WHERE DESCA = @MainGroup AND PARENT = 'MI'", new { MainGroup }, tran);
            if (string.IsNullOrEmpty(MGroup))
            {
                tran.Connection.Execute($@"IF NOT EXISTS (SELECT * FROM TBLMASTERSEQUENCES WHERE VNAME = 'ITEM')
                        INSERT INTO TBLMASTERSEQUENCES(VNAME, CurNo) VALUES('ITEM', 1)", null, tran);

                do
                {
                    MGroup = "PRG" + tran.Connection.ExecuteScalar($"SELECT CurNo FROM TBLMASTERSEQUENCES WHERE VNAME = 'ITEM'", null, tran).ToString();

                }
                while (tran.Connection.ExecuteScalar<int>($"IF EXISTS (SELECT * FROM MENUITEM WHERE MCODE = @MGroup) UPDATE TBLMASTERSEQUENCES SET Curno=CurNo+1 OUTPUT INSERTED.CURNO WHERE VNAME = 'ITEM'", new { MGroup }, tran) > 0);

                tran.Connection.Execute("INSERT INTO MENUITEM(MCODE, DESCA, PARENT, TYPE, PATH) VALUES (@MGroup, @MainGroup, 'MI','G', 'Products\\' + @MainGroup)", new { MGroup, MainGroup }, tran);
            }
            return MGroup;

        }

        /// <summary>
        /// Works in two passes. The first pass checks every invoice before any is saved, so a
        /// single duplicate or missing reference cancels the whole batch. The second pass saves the
        /// invoices one by one: a rejected SaveData response stops the remaining invoices and skips
        /// the final message and reset, while an exception in one invoice is shown and the loop
        /// moves on to the next.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            try
            {
                if (TrnMainList.Count == 0)
                    return;

                // Any invoice with a net amount of zero or less blocks the whole batch.
                if (TrnMainList.Any(y => y.NETAMNT <= 0))
                {
                    MessageBox.Show("Bill Amount cannot be Zero or Less", "Sales Invoice [Save]");
                    return;
                }

                if (MessageBox.Show("You are going to save the transaction. Do you want to continue?", "Sales Invoice [Save]", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                    return;

                foreach (TrnMainBaseModel TrnMainBaseModelObj in TrnMainList)
                {


                    if (TrnMainBaseModelObj.VoucherPrefix == "TI")
                    {
                        // A non-empty voucher number means a TI or SI voucher already carries this
                        // order id.
                        if (!string.IsNullOrEmpty(CheckifInvoiceAlreadyExists(TrnMainBaseModelObj.REFORDBILL)))
                        {
                            MessageBox.Show("The invoice with Order Id: " + TrnMainBaseModelObj.REFORDBILL + " already exists so it can't be saved.", "Save Invoice", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }
                    else if (TrnMainBaseModelObj.VoucherPrefix == "CN")
                    {
                        // For CN vouchers the lookup has the opposite meaning: the found sales
                        // voucher number becomes the reference bill and must exist.
                        TrnMainBaseModelObj.REFBILL = CheckifInvoiceAlreadyExists(TrnMainBaseModelObj.REFORDBILL);
                        if (string.IsNullOrEmpty(TrnMainBaseModelObj.REFBILL))
                        {
                            MessageBox.Show("Sales invoice with Order Id: " + TrnMainBaseModelObj.REFORDBILL + " doesn't exists.", "Save Invoice", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }
                }

                foreach (TrnMainBaseModel TrnMainBaseModelObj in TrnMainList)
                {
                    try
                    {

                        // Totals are recalculated again so the amounts below reflect the current
                        // line values.
                        TrnMainBaseModelObj.ReCalculateBill();

                        TrnMainBaseModelObj.EDATE = DateTime.Today;
                        // TENDER is the sum of line NETAMOUNT, while the single cash tender line
                        // carries the bill's NETAMNT with no change due.
                        TrnMainBaseModelObj.TENDER = TrnMainBaseModelObj.ProdList.Sum(x => x.NETAMOUNT);
                        TrnMainBaseModelObj.TenderList = new ObservableCollection<TBillTender> {
                                new TBillTender
                                {
                                    ACCOUNT = TrnMainBaseModelObj.TRNAC,
                                    TRNMODE = TrnMainBaseModelObj.TRNMODE,
                                    AMOUNT  = TrnMainBaseModelObj.NETAMNT,
                                    CHANGE = 0,
                                    guid = TrnMainBaseModelObj.guid,
                                    AccAmount = TrnMainBaseModelObj.NETAMNT
                                }};
                        foreach (TrnProd row in TrnMainBaseModelObj.ProdList)
                        {
                            row.COSTCENTER = TrnMainBaseModelObj.COSTCENTER;
                        }
                        // Sets the global flag to 0 before PrepareTranList, and this method does
                        // not restore it.
                        GlobalSetting.GblEnableMixedTenderMode = 0;
                        TrnMainBaseModelObj.PrepareTranList("");
                        TrnMainBaseModelObj.IsOffline = 1;
                        // Saves both the product lines and the transaction lines; any status other
                        // than "ok" is treated as failure.
                        var SaveResponse = new TrnmainSaveAndLoad(TrnMainBaseModelObj) { DoSaveProd = true, DoSaveTran = true }.SaveData("");
                        if (!(SaveResponse.status == "ok"))
                        {
                            MessageBox.Show(SaveResponse.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        // With backend online billing on, each saved voucher prints without
                        // asking; otherwise the user is asked for each invoice.
                        if (GlobalSetting.BackendOnlineBilling == 1)
                        {
                            PrintMethod(TrnMainBaseModelObj, "Original");
                        }
                        else if (MessageBox.Show("The Records are successfully saved. Do you want to Print the voucher?", "Save Data",
                                MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            PrintMethod(TrnMainBaseModelObj, "Original");
                        }
                    }
                    catch (Exception Ex)
                    {
                        MessageBox.Show(Ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }


                // Also shown when some invoices threw in the loop above, since those errors are
                // only displayed before continuing.
                MessageBox.Show("Records are Saved Successfully.", "Sales Bill", MessageBoxButton.OK, MessageBoxImage.Information);
                SetAction(ButtonAction.None, null);
            }
            catch (Exception _Ex)
            {
                MessageBox.Show(_Ex.GetBaseException().Message, "Sales Bill", MessageBoxButton.OK, MessageBoxImage.Error);

            }
        }

        /// <summary>
        /// Returns the voucher number of a TI or SI voucher with this order reference, or null when
        /// there is none; Dapper opens the connection for the single query.
        /// </summary>
        private string CheckifInvoiceAlreadyExists(string refInvno)
        {
            using (var con = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                return (string)con.ExecuteScalar<string>("Select VCHRNO from trnmain where VOUCHERTYPE IN ('SI','TI') AND REFORDBILL= @refInvno", new
                {
                    refInvno
                }
                    );

            }

        }


        /// <summary>
        /// Prints by voucher type, number, division and fiscal id; SaveMethod calls it only after
        /// SaveData returns "ok" for that invoice.
        /// </summary>
        public void PrintMethod(TrnMainBaseModel TrnMainBaseModelObj, object obj)
        {


            ImsPosLibrary.ViewModel.PrintFunction.printDynamicBill(TrnMainBaseModelObj.VoucherType, TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, false, "");

        }

    }
}
