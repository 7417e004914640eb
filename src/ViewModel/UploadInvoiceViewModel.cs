/*
 * Reads invoice request XML files from the Invoice_Request\Ack folder under the configured invoice
 * path and turns each request into an INVOICES object that holds one TrnMainBaseModel transaction
 * per invoice item. On save it posts the selected requests, writes one XML RESPONSE file per
 * request, and moves the request file to the Archived folder. ExecuteUpload must run before
 * SaveMethod, because SaveMethod works only on BaseModelFileList, which ExecuteUpload fills from
 * the sources list set by LoadFileFolder. A product whose PROD_ID has no menu item gets a new
 * MENUITEM row, coded from the TBLMASTERSEQUENCES 'ITEM' counter. The cash payment mode read at
 * construction supplies the account for every transaction.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Models;
using POS.Library;
using POS.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using ImsPosLibraryCore.Helper;
using System.Diagnostics;
using System.IO;
using System.Collections.ObjectModel;
using Dapper;
using System.Data;
using System.Globalization;
using ImsPosLibraryCore.DataAccessLayer;

namespace POS.ViewModel
{
    /// <summary>
    /// View model for the invoice upload screen; it overrides SaveMethod from ucEntryPartViewModel
    /// and uses that base's SetAction to reset the form after a save.
    /// </summary>
    public class UploadInvoiceViewModel : ucEntryPartViewModel, ITrnmainBaseModel
    {
        /// <summary>
        /// Raw requests exactly as deserialized from the XML files, each carrying the FileInfo it
        /// came from.
        /// </summary>
        private ObservableCollection<I_INVOICES> _FileList;
        /// <summary>
        /// Reassigned for every request during upload, raising a change notification each time, so
        /// after a load it holds the last request built.
        /// </summary>
        private INVOICES _InvoiceObj;
        /// <summary>
        /// Converted requests that the screen lists; SaveMethod processes only those whose
        /// IsSelected is set.
        /// </summary>
        private ObservableCollection<INVOICES> _BaseModelFileList;
        public INVOICES InvoiceObj
        {
            get { return _InvoiceObj; }
            set
            {
                _InvoiceObj = value;
                OnPropertyChanged("InvoiceObj");
            }
        }
        public RelayCommand UploadCommand
        {
            get;
            set;
        }
        /// <summary>
        /// The cash payment mode row; if no row matches the query it stays null.
        /// </summary>
        public PaymentModeType PaymentMode { get; private set; }
        /// <summary>
        /// The .xml files found by the last LoadFileFolder call; SaveMethod removes each file's
        /// entry once that file has been archived.
        /// </summary>
        public List<FileInfo> sources { get; private set; }

        public ObservableCollection<I_INVOICES> FileList
        {
            get
            {
                return _FileList;
            }
            set
            {
                _FileList = value;
                OnPropertyChanged("FileList");

            }
        }
        public ObservableCollection<INVOICES> BaseModelFileList
        {
            get
            {
                return _BaseModelFileList;
            }
            set
            {
                _BaseModelFileList = value;
                OnPropertyChanged("BaseModelFileList");

            }
        }
        /// <summary>
        /// Both lists start empty, and the payment mode query runs once here rather than on each
        /// upload, so a change to PAYMENTMODES needs a new view model.
        /// </summary>
        public UploadInvoiceViewModel(VoucherTypeEnum voucherType)
            : base(voucherType)
        {
            TempVoucherName = "SalesInvoice";
            JournalType = voucherType;
            UploadCommand = new RelayCommand(ExecuteUpload);
            SaveCommand = new RelayCommand(ExecuteSave);
            GetpaymentModes();
            FileList = new ObservableCollection<I_INVOICES>();
            BaseModelFileList = new ObservableCollection<INVOICES>();
        }
        /// <summary>
        /// Picks the mode named 'cash' whose Divisions equals the current division or is null,
        /// since ISNULL turns a null into the division itself; MODE defaults to 'CASH' and
        /// OTPREQUIRED and QRREQUIRED default to 0, and the first row wins if several match.
        /// </summary>
        private void GetpaymentModes()
        {
            using (SqlConnection con = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                PaymentMode = con.QueryFirstOrDefault<PaymentModeType>(@"SELECT PAYMENTMODENAME ,ACID ,MODETYPE ,SQLSTRING, REMARKSCAPTION,ISNULL(MODE,'CASH') MODE,ISNULL(OTPREQUIRED,0) OTPREQUIRED,ISNULL(QRREQUIRED,0) QRREQUIRED, GatewayInfo FROM PAYMENTMODES WHERE ISNULL(Divisions, @DIVISION) = @DIVISION and PAYMENTMODENAME='cash'", new { DIVISION = GlobalClass.DIVISION });
            }
        }
        /// <summary>
        /// Works in two passes: first every file is deserialized into FileList, then every request
        /// is converted into INVOICES for BaseModelFileList. Both lists are cleared first, so a new
        /// upload replaces the old one; any parse or conversion error leaves the lists holding
        /// whatever was added before it.
        /// </summary>
        private void ExecuteUpload(object obj)
        {
            try
            {
                BaseModelFileList.Clear();
                FileList.Clear();
                LoadFileFolder(System.IO.Path.Combine(GlobalSetting.xmlInvoicePath, "Invoice_Request", "Ack"));
                foreach (FileInfo fi in sources)
                {
                    // DTD processing is prohibited and the resolver is null, so a file with a
                    // document type declaration fails to load and no external resource is fetched.
                    var xdoc = XDocument.Load(new XmlTextReader(new StringReader(System.IO.File.ReadAllText(fi.FullName))) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                    XmlSerializer serializer = new XmlSerializer(typeof(I_INVOICES));
                    using (TextReader reader = new StringReader(xdoc.ToString()))
                    {
                        var result = (I_INVOICES)serializer.Deserialize(reader);
                        // The FileInfo is kept so the save step can archive the right file and
                        // drop it from sources.
                        result.FileInfo = fi;
                        FileList.Add(result);
                    }
                }
                foreach (var file in FileList)
                {
                    InvoiceObj = new INVOICES();
                    InvoiceObj.REQUEST_ID = file.REQUEST_ID;
                    InvoiceObj.REQ_DATE = file.REQ_DATE;
                    InvoiceObj.REQ_TIME = file.REQ_TIME;
                    InvoiceObj.COMP_CODE = file.COMP_CODE;
                    InvoiceObj.INVOICE_DATA = file.INVOICE_DATA;
                    InvoiceObj.TrnMainBaseModelObjList = new ObservableCollection<TrnMainBaseModel>();
                    // Each Item of INVOICE_DATA becomes its own transaction, so one request file
                    // can yield several vouchers.
                    foreach (var result in file.INVOICE_DATA.Item)
                    {
                        InvoiceObj.TrnMainBaseModelObj = new TrnMainBaseModel();
                        // "Sales Invoice" maps to TI, and "Credit Memo" or "Credit Note" map to
                        // CN; any other type keeps an empty prefix, which is passed to
                        // GetVoucherType unchanged and skips both reference checks in SaveMethod.
                        var vpref = "";
                        if (result.INV_TYPE == "Sales Invoice")
                        {
                            vpref = "TI";
                        }
                        else if (result.INV_TYPE == "Credit Memo" || result.INV_TYPE == "Credit Note")
                        {
                            vpref = "CN";
                        }
                        InvoiceObj.TrnMainBaseModelObj.Mode = "NEW";
                        InvoiceObj.TrnMainBaseModelObj.guid = GlobalClass.ShortGuid();
                        InvoiceObj.TrnMainBaseModelObj.VoucherType = GlobalClass.GetVoucherType(vpref);
                        InvoiceObj.TrnMainBaseModelObj.VoucherPrefix = vpref;
                        InvoiceObj.TrnMainBaseModelObj.VoucherAbbName = vpref;
                        InvoiceObj.TrnMainBaseModelObj.MWAREHOUSE = GlobalClass.CurWarehouse;
                        // The request's REQ_DATE, not a per-item date, becomes the transaction
                        // date; Convert.ToDateTime parses it with the current culture.
                        InvoiceObj.TrnMainBaseModelObj.TRNDATE = Convert.ToDateTime(InvoiceObj.REQ_DATE);
                        InvoiceObj.TrnMainBaseModelObj.TRN_DATE = Convert.ToDateTime(InvoiceObj.REQ_DATE);
                        InvoiceObj.TrnMainBaseModelObj.DIVISION = GlobalClass.DIVISION;
                        // Both sides of the entry use the cash mode's account, while TRNMODE
                        // carries the item's own PAYMENT_MODE text.
                        InvoiceObj.TrnMainBaseModelObj.TRNAC = PaymentMode.ACID;
                        InvoiceObj.TrnMainBaseModelObj.PARAC = PaymentMode.ACID;
                        InvoiceObj.TrnMainBaseModelObj.TRNMODE = result.PAYMENT_MODE;
                        InvoiceObj.TrnMainBaseModelObj.TRNUSER = GlobalClass.CurUser.username;
                        InvoiceObj.TrnMainBaseModelObj.IsOffline = 1;
                        InvoiceObj.TrnMainBaseModelObj.TERMINAL = GlobalClass.Terminal;
                        // Formatted on a 12-hour clock with an AM/PM marker, so a time of 14:05:09
                        // is stored as "02:05:09 PM".
                        InvoiceObj.TrnMainBaseModelObj.TRNTIME = Convert.ToDateTime(InvoiceObj.REQ_TIME).ToString("hh:mm:ss tt");
                        InvoiceObj.TrnMainBaseModelObj.CONFIRMEDBY = GlobalClass.CurUser.username;
                        InvoiceObj.TrnMainBaseModelObj.BILLTO = result.CUST_NAME;
                        InvoiceObj.TrnMainBaseModelObj.BILLTOADD = result.CUST_ADDRESS;
                        InvoiceObj.TrnMainBaseModelObj.BILLTOTEL = result.CUST_PAN;

                        InvoiceObj.TrnMainBaseModelObj.REFORDBILL = result.REFINV_NO;
                        InvoiceObj.TrnMainBaseModelObj.REMARKS = result.REMARKS;
                        // Only export sales set EXPORT, currency and exchange rate; for other
                        // sales these keep the TrnMainBaseModel defaults.
                        if (result.IS_EXP_SALES)
                        {
                            InvoiceObj.TrnMainBaseModelObj.EXPORT = 1;
                            InvoiceObj.TrnMainBaseModelObj.FCurrency = result.CURRENCY;
                            InvoiceObj.TrnMainBaseModelObj.EXRATE = result.FOREXRATE;
                        }
                        InvoiceObj.TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>();
                        // Line numbers restart at 1 for each transaction, because sno is
                        // pre-incremented before the first line.
                        int sno = 0;
                        foreach (var entityItem in result.INV_DETAILS.Item)
                        {
                            // ISVAT is 1 only for a VAT-applicable line on a non-export bill, so
                            // every line of an export bill gets 0.
                            byte IsVat = 0;
                            if (entityItem.VAT_APPLICABLE && !result.IS_EXP_SALES)
                            {
                                IsVat = 1;
                            }
                            string input = entityItem.EXAM_DATE;
                            CultureInfo provider = CultureInfo.InvariantCulture;
                            DateTime examDate;

                            // Accepts only day-first dates separated by '/', '-' or '.'; if
                            // EXAM_DATE matches none of these, examDate is left as
                            // DateTime.MinValue and that value goes into MFGDATE.
                            DateTime.TryParseExact(input, new string[] { "dd/MM/yyyy", "dd-MM-yyyy", "dd.MM.yyyy" }, provider, DateTimeStyles.None, out examDate);

                            // For export sales the rate is turned into local currency by the
                            // bill's FOREXRATE, so a rate of 10 at 132.5 gives RATE 1325, while
                            // FRATE keeps 10. AMOUNT uses the same bill FOREXRATE.
                            InvoiceObj.TrnMainBaseModelObj.ProdList.Add(new TrnProd
                            {
                                SNO = ++sno,
                                MCODE = CheckIfMenuCodeExists(entityItem),
                                AltQty = entityItem.QUANTITY,
                                EXRATE = (result.IS_EXP_SALES ? result.FOREXRATE : 1),
                                RATE = result.IS_EXP_SALES ? entityItem.RATE * result.FOREXRATE : entityItem.RATE,
                                FRATE = entityItem.RATE,
                                ITEMDESC = entityItem.PROD_NAME,
                                UNIT = entityItem.UNIT,
                                ALTUNIT = entityItem.UNIT,
                                DIVISION = GlobalClass.DIVISION,
                                Quantity = entityItem.QUANTITY,
                                RealQty = entityItem.QUANTITY,
                                REALRATE = result.IS_EXP_SALES ? entityItem.RATE * result.FOREXRATE : entityItem.RATE,
                                ALTRATE = result.IS_EXP_SALES ? entityItem.RATE * result.FOREXRATE : entityItem.RATE,
                                WAREHOUSE = GlobalClass.CurWarehouse,
                                BC = "",
                                AMOUNT = entityItem.QUANTITY * (result.IS_EXP_SALES ? entityItem.RATE * result.FOREXRATE : entityItem.RATE),
                                MFGDATE = examDate,
                                INVOICENO = entityItem.REF_NUMBER,
                                ISSUENO = entityItem.PERIOD_NUMBER,
                                ISVAT = IsVat,

                            });
                        }
                        // FileInfo is set on every pass of the item loop, but each pass writes the
                        // same file, so the result is one value per request.
                        InvoiceObj.TrnMainBaseModelObjList.Add(InvoiceObj.TrnMainBaseModelObj);
                        InvoiceObj.FileInfo = file.FileInfo;
                    }
                    // A request is added even when its INVOICE_DATA has no items, in which case it
                    // carries an empty transaction list.
                    BaseModelFileList.Add(InvoiceObj);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Looks up MENUITEM by menucode = PROD_ID and returns its mcode. A null or blank result
        /// sends the item to CreateMenuItem on the same transaction, so the lookup, the counter
        /// update and the insert all share one transaction.
        /// </summary>
        private string CheckIfMenuCodeExists(XmlItem x)
        {
            using (SqlConnection sqlConnection = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                sqlConnection.Open();
                SqlTransaction tran = sqlConnection.BeginTransaction();
                var menuCode = sqlConnection.QueryFirstOrDefault<string>(@"Select mcode from menuitem where menucode=@PROD_ID", new { PROD_ID = x.PROD_ID }, tran);
                if (string.IsNullOrWhiteSpace(menuCode))
                {
                    return CreateMenuItem(tran, x);
                }
                else return menuCode;
            }
        }
        /// <summary>
        /// Takes the next free code from GetMCode, inserts the product under parent PRG1 with type
        /// A and path Products, and returns the mcode from the OUTPUT clause. The commit makes the
        /// counter change and the new row persist together.
        /// </summary>
        private string CreateMenuItem(SqlTransaction tran, XmlItem x)
        {
            var mCode = GetMCode(tran);
            var query = @"INSERT INTO MENUITEM(mcode,menucode, desca, parent, type,path)
                                                OUTPUT inserted.mcode
                                                VALUES(@mcode,@menucode, @desca, @parent, @type,@path)";
            var output = tran.Connection.ExecuteScalar(query, new
            {
                mcode = mCode,
                menucode = x.PROD_ID,
                desca = x.PROD_NAME,
                parent = "PRG1",
                type = "A",
                path = "Products"
            }, tran);
            tran.Commit();
            return output.ToString();
        }
        /// <summary>
        /// Seeds the 'ITEM' counter at 1 if its row is missing, then builds "M" plus CurNo. If
        /// MENUITEM already has that MCODE, the UPDATE raises the counter and outputs the new
        /// value, which is above 0, so the loop tries again. When the code is free, the IF
        /// statement returns no row, ExecuteScalar&lt;int&gt; gives 0 and the loop ends. Example:
        /// CurNo 5 with M5 taken moves the counter to 6, and if M6 is free the method returns M6
        /// with the counter still at 6.
        /// </summary>
        public string GetMCode(SqlTransaction tran)
        {
            try
            {
                // The Product instance only carries MCODE as the @MCODE parameter of the existence
                // check.
                Product _Product = new Product();

                tran.Connection.Execute(@"IF NOT EXISTS (SELECT * FROM TBLMASTERSEQUENCES WHERE VNAME = 'ITEM')
                        INSERT INTO TBLMASTERSEQUENCES(VNAME, CurNo) VALUES('ITEM', 1)", null, tran);

                var _strPrefix = "M";
                string strQuery = "SELECT CurNo FROM TBLMASTERSEQUENCES WHERE VNAME = 'ITEM'";
                string query;
                do
                {
                    _Product.MCODE = _strPrefix + tran.Connection.ExecuteScalar(strQuery, null, tran).ToString();
                    query = @"IF EXISTS (SELECT * FROM MENUITEM WHERE MCODE = @MCODE) UPDATE TBLMASTERSEQUENCES SET Curno=CurNo+1 OUTPUT INSERTED.CURNO WHERE VNAME = 'ITEM'";
                } while (tran.Connection.ExecuteScalar<int>(query, _Product, tran) > 0);

                return _Product.MCODE;
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Returns quietly when nothing is loaded and needs at least one selected request. The
        /// negative-amount check covers every loaded request, selected or not, so one bad
        /// unselected request blocks the whole save. Nothing is written until the user confirms.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            if (BaseModelFileList.Count == 0)
            {
                return;
            }
            if (!BaseModelFileList.Any(x => x.IsSelected))
            {
                MessageBox.Show("Please select the file to upload.", "Sales Invoice [Save]");
                return;
            }
            if (BaseModelFileList.Any(x => x.TrnMainBaseModelObjList.Any(y => y.NETAMNT < 0)))
            {
                MessageBox.Show("Amount cannot be negative.", "Sales Invoice [Save]");
                return;
            }
            if (MessageBox.Show("You are going to save the transaction.Do you want to continue?", "Alert", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
            {
                return;
            }
            // Each selected request gets one RESPONSE. Items are added as ACCPT or REJT. An item
            // that throws is shown in a message box and added as REJT.
            foreach (var file in BaseModelFileList.Where(x => x.IsSelected))
            {
                // The response echoes the request's header fields so it can be matched back to the
                // request.
                RESPONSE response = new RESPONSE()
                {
                    REQUEST_ID = file.REQUEST_ID,
                    COMP_CODE = file.COMP_CODE,
                    REQ_DATE = file.REQ_DATE,
                    REQ_TIME = file.REQ_TIME,
                    RESPONSE_DATA = new RESPONSE_DATA()
                };
                foreach (var trnmain in file.TrnMainBaseModelObjList)
                {
                    // REFINV_NO identifies the item in the response whatever its outcome; the
                    // error list starts empty and is filled only on rejection.
                    XmlResponseItem res = new XmlResponseItem();
                    res.REFINV_NO = trnmain.REFORDBILL;
                    res.ERROR_LIST = new ERROR_LIST();
                    try
                    {
                        // A TI voucher is rejected when an SI or TI voucher with the same
                        // REFORDBILL already exists.
                        if (trnmain.VoucherPrefix == "TI")
                        {
                            var invoice = CheckifInvoiceAlreadyExists(trnmain.REFORDBILL);
                            if (!string.IsNullOrEmpty(invoice))
                            {
                                MessageBox.Show("The invoice with refinv_no: " + trnmain.REFORDBILL + " already exists so it can't be saved.", "Save Invoice", MessageBoxButton.OK, MessageBoxImage.Warning);
                                res.STATUS = "REJT";
                                res.ERROR_LIST.ErrorList.Add(new Error { FIELD_NAME = "REFINV_NO", ERROR_MESSAGE = "The invoice with refinv_no: " + trnmain.REFORDBILL + " already exists so it can't be saved." });
                            }
                        }
                        else if (trnmain.VoucherPrefix == "CN")
                        {
                            // A CN voucher must point at an existing sales invoice, and that
                            // invoice's VCHRNO is stored in REFBILL to link the credit note to it.
                            trnmain.REFBILL = CheckifInvoiceAlreadyExists(trnmain.REFORDBILL); ;
                            if (string.IsNullOrEmpty(trnmain.REFBILL))
                            {
                                MessageBox.Show("Sales invoice with refinv_no: " + trnmain.REFORDBILL + " doesn't exists.", "Save Invoice", MessageBoxButton.OK, MessageBoxImage.Warning);
                                res.STATUS = "REJT";
                                res.ERROR_LIST.ErrorList.Add(new Error { FIELD_NAME = "REFINV_NO", ERROR_MESSAGE = "Sales invoice with refinv_no: " + trnmain.REFORDBILL + " doesn't exists." });
                            }
                        }
                        // A rejected item is recorded and skips the recalculation, validation and
                        // save steps.
                        if (res.STATUS == "REJT")
                        {
                            response.RESPONSE_DATA.Item.Add(res);
                            continue;
                        }
                        // After recalculation the tender is the sum of the line NETAMOUNT values
                        // and the change is tender minus NETAMNT; for example, lines of 60 and 40
                        // with a NETAMNT of 100 give a TENDER of 100 and a CHANGE of 0. This goes
                        // in as one tender row on the transaction account.
                        trnmain.ReCalculateBill();
                        trnmain.EDATE = DateTime.Today;
                        trnmain.TENDER = trnmain.ProdList.Sum(x => x.NETAMOUNT);
                        trnmain.CHANGE = trnmain.TENDER - trnmain.NETAMNT;
                        trnmain.TenderList = new ObservableCollection<TBillTender>()
                    {
                       new TBillTender(){ACCOUNT = trnmain.TRNAC, TRNMODE = trnmain.TRNMODE, AMOUNT = trnmain.TENDER, CHANGE = trnmain.CHANGE, guid = trnmain.guid, AccAmount = trnmain.NETAMNT } 
                    };
                        //validation process
                        TransactionValidator _validator = new TransactionValidator(trnmain, new ConnectingUser { userProfile = new UserProfile { PhiscalYearInfo = GlobalClass.CurFiscalYear } });
                        // An exception thrown by validation or by any later step is caught by the
                        // handler below, and the item is then recorded as REJT.
                        _validator.ValidateTransaction();

                        //save process

                        foreach (var prod in trnmain.ProdList)
                        {
                            // Every line takes the header's cost center before the transaction
                            // list is prepared.
                            prod.COSTCENTER = trnmain.COSTCENTER;
                        }

                        // This writes to a global setting, so mixed tender mode stays off for the
                        // rest of the application after a save.
                        GlobalSetting.GblEnableMixedTenderMode = 0;
                        trnmain.PrepareTranList("");
                        trnmain.IsOffline = 1;
                        // Saves both the product lines and the transaction entries; any status
                        // other than "ok" counts as a failure.
                        var saveDataResponse = new TrnmainSaveAndLoad(trnmain) { DoSaveProd = true, DoSaveTran = true }.SaveData("");
                        // A failed save is added to the response as REJT and the remaining
                        // items and requests are still processed.
                        if (saveDataResponse.status != "ok")
                        {
                            MessageBox.Show(saveDataResponse.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                            res.STATUS = "REJT";
                            res.ERROR_LIST.ErrorList.Add(new Error { FIELD_NAME = "REFINV_NO", ERROR_MESSAGE = saveDataResponse.result.ToString() });
                            response.RESPONSE_DATA.Item.Add(res);
                            continue;
                        }

                        // Printing happens without a prompt when both offline sale and backend
                        // online billing are enabled; otherwise the user is asked each time.
                        if (GlobalSetting.ENABLEOFFLINESALE == 1 && GlobalSetting.BackendOnlineBilling == 1)
                        {
                            PrintMethod(trnmain, "Original");
                        }
                        else if (MessageBox.Show("The Records are successfully saved. Do you want to Print the voucher?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            PrintMethod(trnmain, "Original");
                        }
                        // INV_NO reports the voucher number that the save assigned, for accepted
                        // items only.
                        res.INV_NO = trnmain.VCHRNO;
                        res.STATUS = "ACCPT";
                        response.RESPONSE_DATA.Item.Add(res);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                        res.STATUS = "REJT";
                        res.ERROR_LIST.ErrorList.Add(new Error { FIELD_NAME = "REFINV_NO", ERROR_MESSAGE = ex.GetBaseException().Message });
                        response.RESPONSE_DATA.Item.Add(res);
                        continue;
                    }

                }
                // The request is marked as processed once all its items are handled, whether they
                // were accepted or rejected.
                file.Status = 1;
                if (!Directory.Exists(Path.Combine(GlobalSetting.xmlInvoicePath, "Response")))
                {
                    Directory.CreateDirectory(Path.Combine(GlobalSetting.xmlInvoicePath, "Response"));
                }

                XmlSerializer x = new XmlSerializer(typeof(RESPONSE));
                // The response file is named IMSResponse_<trimmed
                // REQUEST_ID>_<yyyyMMdd-hhmmss>.xml, where the time part uses a 12-hour clock.
                using (var fErr = new FileStream(Path.Combine(GlobalSetting.xmlInvoicePath, "Response", "IMSResponse_" + response.REQUEST_ID.Trim() + "_" + DateTime.Now.ToString("yyyyMMdd-hhmmss") + ".xml"), FileMode.OpenOrCreate))
                {
                    x.Serialize(fErr, response);
                    fErr.Close();
                }
                // The request file is archived and dropped from sources whatever the item
                // outcomes, so it will not be offered again by a later upload.
                MoveToSuccess(file);
                sources.Remove(file.FileInfo);
            }
            // Shown after every selected request has been handled; the form is then reset through
            // Cancel and both lists are cleared, so a new upload is needed before saving again.
            MessageBox.Show("Records are Saved Successfully.", "Sales Bill", MessageBoxButton.OK, MessageBoxImage.Information);
            SetAction(ButtonAction.Cancel, null);
            BaseModelFileList.Clear();
            FileList.Clear();
        }
        /// <summary>
        /// Returns the VCHRNO of the first SI or TI voucher with this REFORDBILL, or null when
        /// there is none; both the TI and CN checks in SaveMethod rely on that null.
        /// </summary>
        private string CheckifInvoiceAlreadyExists(string refInvno)
        {
            using (SqlConnection con = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                return con.ExecuteScalar<string>(@"Select VCHRNO from trnmain where VOUCHERTYPE IN ('SI','TI') AND REFORDBILL=@refInvno", new { refInvno = refInvno });
            }
        }
        #region File Management
        /// <summary>
        /// Creates the Archived folder on first use. File.Move throws if a file with the same name
        /// is already in that folder, and that exception escapes SaveMethod, because the call is
        /// outside the per-item try block.
        /// </summary>
        static void MoveToSuccess(INVOICES file)
        {
            string archive = Path.Combine(GlobalSetting.xmlInvoicePath, "Invoice_Request", "Archived");
            if (!Directory.Exists(archive))
            {
                Directory.CreateDirectory(archive);
            }

            File.Move(file.FileInfo.FullName, archive + @"\" + file.FileInfo.Name);
        }
        static void MoveToFail(INVOICES file)
        {
            string archive = Path.Combine(GlobalSetting.xmlInvoicePath, "Invoice_Request", "Archived");
            if (!Directory.Exists(archive))
            {
                Directory.CreateDirectory(archive);
            }

            File.Move(file.FileInfo.FullName, archive + @"\" + file.FileInfo.Name);
        }
        #region Print Handling
        /// <summary>
        /// The "Original" path, compared without regard to case, prints the voucher twice, once
        /// with the "Tax Invoice" caption and once with "Invoice". Any other value reprints the
        /// voucher with a caption from GetReprintCaption and records the print in the activity log.
        /// Callers in this class always pass "Original".
        /// </summary>
        public void PrintMethod(TrnMainBaseModel TrnMainBaseModelObj, object obj)
        {
            if (obj != null && obj.ToString().Equals("Original", StringComparison.CurrentCultureIgnoreCase))
            {
                PrintRdlcHelper.PrintRdlTIBill(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, "", "original", TrnMainBaseModelObj.VoucherType, false, "Tax Invoice","");
                PrintRdlcHelper.PrintRdlTIBill(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, "", "original", TrnMainBaseModelObj.VoucherType, false, "Invoice","");
                return;
            }

            var fileName = GlobalClass.GetReprintCaption(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.PhiscalID, TrnMainBaseModelObj.DIVISION);
            PrintRdlcHelper.PrintRdlTIBill(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, string.Empty, fileName, TrnMainBaseModelObj.VoucherType, false, "Invoice","");
            ActivityLog.SavePrintLog(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.TRNUSER, TrnMainBaseModelObj.PhiscalID);
        }
        #endregion
        #endregion

        #region Load Files
        /// <summary>
        /// A relative folder is resolved against the current directory, and a missing folder is
        /// created, so the first upload just finds no files. Only files whose extension equals
        /// ".xml" exactly (a case-sensitive comparison) are kept. Because the filter runs through
        /// AsParallel without ordering, the order of the resulting list is not guaranteed.
        /// </summary>
        private void LoadFileFolder(string folder)
        {
            
            // Create a stopwatch instance.
            Stopwatch stopwatch = Stopwatch.StartNew();
            // Get 'real' path from relative path
            if (!Path.IsPathRooted(folder))
            {
                folder = Path.Combine(Environment.CurrentDirectory, folder);
            }

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            var dir = new DirectoryInfo(folder);
                    
            sources = dir.GetFiles().AsParallel().Where(x => x.Extension == ".xml").ToList();
        }
        #endregion
    }
}
