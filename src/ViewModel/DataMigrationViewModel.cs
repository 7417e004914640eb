/*
 * Imports sales invoices from a spreadsheet or CSV and saves them as POS transactions. OpenFile
 * loads a DataTable, and ExcelImportLoad checks it for required columns, turns each row into a
 * MigrationData, then groups rows by BillNo into one MTrnMain header per bill with its MTrnProd
 * lines and summed totals. The result is held in TrnMainList, and RecordInfo reports the counts.
 * SaveMethod reads that same list, so an import must run first: it rejects the batch if any bill
 * number already exists, then writes invoices one by one through DataMigrationDataAccess.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibrary.ViewModel;
using ImsPosLibraryCore;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Newtonsoft.Json;
using POS.Library;
using POS.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace POS.ViewModel
{
    public class DataMigrationViewModel : ucEntryPartViewModel, ITrnmainBaseModel
    {
        /// <summary>
        /// Every imported row as read from the file, before grouping into invoices.
        /// </summary>
        private IList<MigrationData> _RawExcelData;
        /// <summary>
        /// Invoices built by the last import and read by SaveMethod; an import error replaces it
        /// with an empty list.
        /// </summary>
        private List<MTrnMain> _TrnMainList;
        private string _RecordInfo;
        public string RecordInfo { get { return _RecordInfo; } set { _RecordInfo = value; OnPropertyChanged("RecordInfo"); } }
        /// <summary>
        /// A new RelayCommand around OpenFile is created on each read of this property.
        /// </summary>
        public RelayCommand OpenFileCommand
        {
            get { return new RelayCommand(OpenFile); }
        }
        /// <summary>
        /// Set once by the constructor; null when no cash payment mode row matches the current
        /// division.
        /// </summary>
        public PaymentModeType PaymentMode { get; private set; }
        public IList<MigrationData> RawExcelData
        {
            get { return _RawExcelData; }
            set { _RawExcelData = value; OnPropertyChanged("RawExcelData"); }
        }
        public List<MTrnMain> TrnMainList
        {
            get { return _TrnMainList; }
            set { _TrnMainList = value; OnPropertyChanged("TrnMainList"); }
        }
        /// <summary>
        /// The constructor queries the database, so a connection failure surfaces as an exception
        /// from here.
        /// </summary>
        public DataMigrationViewModel(VoucherTypeEnum voucherType) : base(voucherType)
        {
            TempVoucherName = "SalesInvoice";
            JournalType = voucherType;
            SaveCommand = new RelayCommand(ExecuteSave);
            GetpaymentModes();
        }

        /// <summary>
        /// A row with null Divisions matches any division, and the LIKE is a prefix match, so
        /// division "AB" also matches Divisions "AB2". A null GlobalClass.DIVISION becomes "", and
        /// LIKE '%' then matches every row. MODE defaults to 'CASH' and the two flags default to 0
        /// when null.
        /// </summary>
        private void GetpaymentModes()
        {
            using (var con = new System.Data.SqlClient.SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                PaymentMode = con.QueryFirstOrDefault<PaymentModeType>
            ("SELECT PAYMENTMODENAME ,ACID ,MODETYPE ,SQLSTRING, REMARKSCAPTION,ISNULL(MODE,'CASH') MODE,ISNULL(OTPREQUIRED,0) OTPREQUIRED,ISNULL(QRREQUIRED,0) QRREQUIRED, GatewayInfo FROM PAYMENTMODES " +
            "WHERE ISNULL(Divisions, @Division) LIKE @Division + '%' and PAYMENTMODENAME='cash'", new { Division = GlobalClass.DIVISION ?? "" });
            }
        }

        void OpenFile(object obj)
        {
            try
            {
                // The table is kept in the _dataTable field; ExcelImportLoad takes it as a
                // parameter of the same name.
                _dataTable = CsvToDataTable.getExcelDataToDataTable();
                ExcelImportLoad(_dataTable);
            }
            catch (Exception)
            {
                throw;
            }
        }
        internal void ExcelImportLoad(DataTable _dataTable, bool StockOut = false, bool SalesRate =false)
        {
            // A null table returns before TrnMainList or RecordInfo are changed.
            if (_dataTable == null)
                return;

            var cols = _dataTable.Columns;
            // Only these three columns are required; the other columns are not checked here.
            foreach (string col in new[] { "RefBillNo", "BillNo", "SkuCode" })
            {
                if (!cols.Contains(col))
                {
                    MessageBox.Show("Invalid Import Format. Column '" + col + "' does not exists.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            try
            {
                // Numeric cells are read as double and then converted. Convert.ToInt32 rounds
                // halves to even, so an Sno of 2.5 becomes 2 and 3.5 becomes 4. The ServiceCharge
                // column feeds ServiceTax, and CustomerPan feeds CustomerPanNo.
                RawExcelData = _dataTable.AsEnumerable().Select((i) => new MigrationData
                {
                    BillNo = CsvToDataTable.GetFieldValue<string>(i, "BillNo", ""),
                    DIVISION = CsvToDataTable.GetFieldValue<string>(i, "Branch", ""),
                    PhiscalId = CsvToDataTable.GetFieldValue<string>(i, "FiscalYear", ""),
                    VNum = CsvToDataTable.GetFieldValue<string>(i, "VNum", ""),
                    Sno = Convert.ToInt32(CsvToDataTable.GetFieldValue<double>(i, "Sno", 0)),
                    TrnDate = CsvToDataTable.GetFieldValue<DateTime>(i, "TrnDate", DateTime.Today),
                    TrnTime = CsvToDataTable.GetFieldValue<string>(i, "TrnTime", "00:00"),
                    TrnMode = CsvToDataTable.GetFieldValue<string>(i, "TrnMode", ""),
                    CustomerName = CsvToDataTable.GetFieldValue<string>(i, "CustomerName", ""),
                    CustomerAddress = CsvToDataTable.GetFieldValue<string>(i, "CustomerAddress", ""),
                    CustomerPanNo = CsvToDataTable.GetFieldValue<string>(i, "CustomerPan", ""),
                    TrnUser = CsvToDataTable.GetFieldValue<string>(i, "TrnUser", ""),
                    RefBillNo = CsvToDataTable.GetFieldValue<string>(i, "RefBillNo", ""),
                    Remarks = CsvToDataTable.GetFieldValue<string>(i, "Remarks", ""),
                    Terminal = CsvToDataTable.GetFieldValue<string>(i, "Terminal", ""),
                    InvoiceType = CsvToDataTable.GetFieldValue<string>(i, "InvoiceType", ""),
                    SkuCode = CsvToDataTable.GetFieldValue<string>(i, "SkuCode", ""),
                    ItemDesc = CsvToDataTable.GetFieldValue<string>(i, "ItemDesc", ""),
                    UOM = CsvToDataTable.GetFieldValue<string>(i, "UOM", ""),
                    Barcode = CsvToDataTable.GetFieldValue<string>(i, "Barcode", ""),
                    Batch = CsvToDataTable.GetFieldValue<string>(i, "Batch", ""),
                    Warehouse = CsvToDataTable.GetFieldValue<string>(i, "Warehouse", ""),
                    Quantity = Convert.ToDecimal(CsvToDataTable.GetFieldValue<double>(i, "Quantity", 0)),
                    Rate = Convert.ToDecimal(CsvToDataTable.GetFieldValue<double>(i, "Rate", 0)),
                    Amount = Convert.ToDecimal(CsvToDataTable.GetFieldValue<double>(i, "Amount", 0)),
                    Discount = Convert.ToDecimal(CsvToDataTable.GetFieldValue<double>(i, "Discount", 0)),
                    ServiceTax = Convert.ToDecimal(CsvToDataTable.GetFieldValue<double>(i, "ServiceCharge", 0)),
                    Taxable = Convert.ToDecimal(CsvToDataTable.GetFieldValue<double>(i, "Taxable", 0)),
                    NonTaxable = Convert.ToDecimal(CsvToDataTable.GetFieldValue<double>(i, "NonTaxable", 0)),
                    Vat = Convert.ToDecimal(CsvToDataTable.GetFieldValue<double>(i, "Vat", 0)),
                    NetAmount = Convert.ToDecimal(CsvToDataTable.GetFieldValue<double>(i, "NetAmount", 0))
                }).ToList();
                TrnMainList = new List<MTrnMain>();
                // One invoice per distinct BillNo, in the order bills first appear. Header fields
                // come only from the first row of each bill, so if bill B1 has rows dated 1st and
                // 2nd, the invoice takes the 1st.
                foreach (string orderId in RawExcelData.Select(x => x.BillNo).Distinct())
                {
                    var order = RawExcelData.First((x) => x.BillNo == orderId);
                    // Both the transaction and party accounts are the cash account, and the
                    // customer PAN is stored in BILLTOTEL.
                    MTrnMain TrnMainBaseModelObj = new MTrnMain
                    {
                        guid = GlobalClass.ShortGuid(),
                        VCHRNO = order.BillNo,
                        VoucherType = VoucherType(order.InvoiceType),
                        TRN_DATE = order.TrnDate.Date,
                        TRNDATE = order.TrnDate.Date,
                        BSDATE = GlobalClass.Calendar[order.TrnDate.Date],
                        DIVISION = order.DIVISION,
                        PhiscalID = order.PhiscalId,
                        TRNAC = GlobalSetting.CashAc,
                        PARAC = GlobalSetting.CashAc,
                        TRNMODE = order.TrnMode,
                        TRNUSER = order.TrnUser,
                        TERMINAL = order.Terminal,
                        TRNTIME = order.TrnTime,
                        BILLTO = order.CustomerName,
                        BILLTOADD = order.CustomerAddress,
                        BILLTOTEL = order.CustomerPanNo,
                        REFBILL = order.RefBillNo,
                        VNUM = order.VNum,
                        EXPORT =255,
                        ProdList = new List<MTrnProd>()
                    };

                    // Unlike the header, line DIVISION and PhiscalID come from the current
                    // session, not from the row's Branch and FiscalYear. A SkuCode with no
                    // matching MENUCODE throws, which abandons the whole import in the catch
                    // below. AMOUNT takes the row's Taxable value, not its Amount, and ISVAT is 1
                    // only when Taxable is above zero.
                    TrnMainBaseModelObj.ProdList = RawExcelData.Where(x => x.BillNo == orderId).Select(x => new MTrnProd
                    {
                        VCHRNO = x.BillNo,
                        DIVISION = GlobalClass.DIVISION,
                        PhiscalID = GlobalClass.CurFiscalYear.PhiscalID,
                        VoucherType = TrnMainBaseModelObj.VoucherType,
                        SNO = x.Sno,
                        MCODE = StaticCollection.ProductList.FirstOrDefault(y => y.MENUCODE == x.SkuCode)?.MCODE ?? throw new Exception("Item not found: " + x.SkuCode),
                        AltQty = x.Quantity,
                        EXRATE = 1,
                        RATE = x.Rate,
                        ITEMDESC = x.ItemDesc,
                        UNIT = x.UOM,
                        ALTUNIT = x.UOM,
                        Quantity = x.Quantity,
                        RealQty = x.Quantity,
                        REALRATE = x.Rate,
                        ALTRATE = x.Rate,
                        WAREHOUSE = x.Warehouse,
                        BC = x.Barcode,
                        AMOUNT = x.Taxable,
                        ISVAT = (byte)(x.Taxable > 0 ? 1 : 0),
                        DISCOUNT = x.Discount,
                        SERVICETAX = x.ServiceTax,
                        TAXABLE = x.Taxable,
                        NONTAXABLE = x.NonTaxable,
                        VAT = x.Vat,
                        NETAMOUNT = x.NetAmount
                    }).ToList();

                    // Header totals are line sums, so TOTAMNT is the sum of the lines' Taxable
                    // values.
                    TrnMainBaseModelObj.TOTAMNT = TrnMainBaseModelObj.ProdList.Sum(x => x.AMOUNT);
                    TrnMainBaseModelObj.DCAMNT = TrnMainBaseModelObj.ProdList.Sum(x => x.DISCOUNT);
                    TrnMainBaseModelObj.STAX = TrnMainBaseModelObj.ProdList.Sum(x => x.SERVICETAX);
                    TrnMainBaseModelObj.TAXABLE = TrnMainBaseModelObj.ProdList.Sum(x => x.TAXABLE);
                    TrnMainBaseModelObj.NONTAXABLE = TrnMainBaseModelObj.ProdList.Sum(x => x.NONTAXABLE);
                    TrnMainBaseModelObj.VATAMNT = TrnMainBaseModelObj.ProdList.Sum(x => x.VAT);
                    decimal NetAmnt = TrnMainBaseModelObj.ProdList.Sum(x => x.NETAMOUNT);
                    // Math.Round on decimal rounds halves to even: 100.5 gives NETAMNT 100 and
                    // ROUNDOFF -0.5, 101.5 gives 102 and +0.5, and 100.4 gives 100 and -0.4.
                    // Without round-off, ROUNDOFF is not set here.
                    if (GlobalSetting.EnableRoundoff == 1)
                    {
                        TrnMainBaseModelObj.NETAMNT = Math.Round(NetAmnt);
                        TrnMainBaseModelObj.ROUNDOFF = TrnMainBaseModelObj.NETAMNT - NetAmnt;
                    }
                    else
                    {
                        TrnMainBaseModelObj.NETAMNT = NetAmnt;
                    }
                    TrnMainList.Add(TrnMainBaseModelObj);
                }
            }
            catch (Exception x1)
            {
                // A failed import leaves no invoices to save, not those built before the error.
                TrnMainList = new List<MTrnMain>();
                // Shows the innermost exception's message, such as the item-not-found text.
                MessageBox.Show(x1.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Runs even after a failure, so the count then shows no invoices.
                RecordInfo = string.Format("{0} Invoices, {1} Line Items", TrnMainList?.Count ?? 0, TrnMainList?.Sum(x => x.ProdList.Count) ?? 0);
            }
        }
        /// <summary>
        /// Inside one transaction, it looks up the MCODE for the menu code and adds a BARCODE row
        /// with unit 'PC' only if that MCODE/barcode pair is missing. A BARCODE_DETAIL row is added
        /// only when a color or size is given. SQL parameters bind by property name from x, and the
        /// found MCODE is written back to x before being returned.
        /// </summary>
        string GetMCodeFromProductId(ExcelInvoice x)
        {
           using (var con = new System.Data.SqlClient.SqlConnection(ConnectionDbInfo.ConnectionString))
           {
                con.Open();
                var transaction = con.BeginTransaction();
                x.MCODE = con.QueryFirstOrDefault<string>("Select mcode from menuitem where menucode=@ProductId", new { x.ProductId }, transaction);
                if (con.ExecuteScalar<int>("SELECT COUNT(*) FROM Barcode WHERE MCODE = @MCODE AND BCODE = @Barcode", x, transaction) <= 0)
                {
                    con.Execute("INSERT INTO BARCODE (MCODE, BCODE, UNIT, SRATE) VALUES (@MCODE, @BARCODE, 'PC', @RATE)", x, transaction);
                    if (!string.IsNullOrEmpty(x.Color) || !string.IsNullOrEmpty(x.Size))
                        con.Execute("INSERT INTO BARCODE_DETAIL (MCODE, BARCODE, COLOR, SIZE) VALUES (@MCODE, @BARCODE, @COLOR, @SIZE)", x, transaction);
                }
                // If anything above throws, Commit is skipped, and disposing the connection rolls
                // the pending transaction back.
                transaction.Commit();
                return x.MCODE;
            }
        }
        /// <summary>
        /// The caller must supply an open transaction. The ITEM sequence row is created at 1 if
        /// missing. Each pass builds "M" plus CurNo and, when a MENUITEM already uses that code,
        /// increments CurNo and tries again. When the code is free the UPDATE does not run, the
        /// scalar defaults to 0, and the loop ends. With CurNo 5 and M5 taken, CurNo becomes 6 and
        /// M6 is returned if free. The sequence is left pointing at the returned code, not past it.
        /// </summary>
        public string GetMCode(System.Data.SqlClient.SqlTransaction tran)
        {

            try
            {
                Product obj = new Product();
                tran.Connection.Execute(@"IF NOT EXISTS (SELECT * FROM TBLMASTERSEQUENCES WHERE VNAME = 'ITEM')
                        INSERT INTO TBLMASTERSEQUENCES(VNAME, CurNo) VALUES('ITEM', 1)", null, tran);
                do
                {
                    obj.MCODE = "M" + tran.Connection.ExecuteScalar("SELECT CurNo FROM TBLMASTERSEQUENCES WHERE VNAME = 'ITEM'", null, tran);
                } while (tran.Connection.ExecuteScalar<int>("IF EXISTS (SELECT * FROM MENUITEM WHERE MCODE = @MCODE) UPDATE TBLMASTERSEQUENCES SET Curno=CurNo+1 OUTPUT INSERTED.CURNO WHERE VNAME = 'ITEM'", obj, tran) > 0);
                return obj.MCODE;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public override void SaveMethod(object obj)
        {
            try
            {
                if (TrnMainList.Count==0)
                    return;
                if (MessageBox.Show("You are going to save the transaction. Do you want to continue?", "Sales Invoice [Save]", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                    return;
                // All bill numbers are checked in one query before anything is written, so a
                // single duplicate blocks the whole batch.
                var alreadyExists = CheckifInvoiceAlreadyExists(TrnMainList.Select(x=>new { VCHRNO=x.VCHRNO } ));
                if (!string.IsNullOrEmpty(alreadyExists))
                {
                    MessageBox.Show("The following invoice already exists and can't be saved. " + Environment.NewLine + " " + alreadyExists, "Save Invoice", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // Invoices are saved one at a time. A save that returns a non-ok status stops the
                // loop and leaves the earlier invoices saved. An exception also stops the loop
                // the same way, and no success message appears.
                foreach (var TrnMainBaseModelObj in TrnMainList)
                {
                    try
                    {
                        // TENDER is the unrounded line total, so with round-off on it differs from
                        // NETAMNT by ROUNDOFF.
                        TrnMainBaseModelObj.Edate = DateTime.Today;
                        TrnMainBaseModelObj.TENDER = TrnMainBaseModelObj.ProdList.Sum(x => x.NETAMOUNT);
                        // The global mixed-tender setting stays 0 after this method returns.
                        GlobalSetting.GblEnableMixedTenderMode = 0;
                        FunctionResponse objfRes = new DataMigrationDataAccess(TrnMainBaseModelObj).SaveData("");
                        if (objfRes.status == "ok")
                        {
                            continue;
                        }
                        else
                        {
                            MessageBox.Show(objfRes.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }
                    catch (Exception x)
                    {
                        MessageBox.Show(x.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }
                MessageBox.Show("Records are Saved Successfully.", "Sales Bill", MessageBoxButton.OK, MessageBoxImage.Information);
                // The view closes only after every invoice returned "ok".
                SetAction(ButtonAction.Close, null);
            }
            catch (Exception x)
            {
                MessageBox.Show(x.GetBaseException().Message, "Sales Bill", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// The bill numbers are serialized as a JSON array of {"VCHRNO": ...} objects and unpacked
        /// by OPENJSON on the server. Existing SI, TI or CN vouchers with a matching number are
        /// joined by FOR XML PATH, and SUBSTRING from position 2 drops the leading comma. Numbers
        /// are matched regardless of the imported invoice's own type and are read as varchar(25).
        /// No match yields null, which the caller treats as "none found".
        /// </summary>
        string CheckifInvoiceAlreadyExists(IEnumerable<object> refInvno)
        {
            string refInvnoJson = JsonConvert.SerializeObject(refInvno);
            using (var con = new System.Data.SqlClient.SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                return con.ExecuteScalar<string>(@"SELECT SUBSTRING(( SELECT ',' + a.VCHRNO AS 'data()' FROM RMD_TRNMAIN A 
JOIN
( 
	SELECT B.VCHRNO FROM OPENJSON(@refInvnoJson) A
    CROSS APPLY OPENJSON(VALUE)
    WITH
    (
        VCHRNO   varchar(25) '$.VCHRNO'
    ) B
) X ON A.VCHRNO = X.VCHRNO
WHERE A.VOUCHERTYPE IN('SI','TI','CN') 
 FOR XML PATH('')), 2, 9999)", new { refInvnoJson });
            }
        }

        /// <summary>
        /// Prints by voucher type, number, division and fiscal year of the given transaction.
        /// </summary>
        public void PrintMethod(TrnMainBaseModel TrnMainBaseModelObj, object obj)
        {
            PrintFunction.printDynamicBill(TrnMainBaseModelObj.VoucherType, TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID);
        }

        /// <summary>
        /// Exact, case-sensitive match: "Abb. Tax Invoice" and "Sales Invoice" both give SI, and an
        /// empty or unrecognised type falls back to TI.
        /// </summary>
        public string VoucherType(string InvoiceType)
        {
            switch (InvoiceType)
            {
                case "Tax Invoice":
                    return "TI";
                case "Credit Note":
                    return "CN";
                case "Abb. Tax Invoice":
                case "Sales Invoice":
                    return "SI";
                default:
                    return "TI";
            }
        }
        /// <summary>
        /// Holds the table from the last OpenFile call.
        /// </summary>
        DataTable _dataTable;
    }
}
