/*
 * Looks up one sales bill by a voucher number built from the user's typed prefix plus the current
 * division and fiscal year, and exposes the bill header, its product lines and its tender rows as
 * bindable properties. The search command runs three separate queries for that voucher number.
 * Each query catches its own errors, shows a message box, and returns an empty header or
 * collection instead of throwing. Printing reads the loaded header. It uses a PDF designer layout
 * when one is configured for the voucher's prefix, and otherwise prints two RDLC documents.
 */
using ImsPosLibrary;
using ImsPosLibrary.Helpers;
using ImsPosLibrary.ViewModel;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using Dapper;
using ImsPosLibraryCore.Models;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using static ImsPosLibraryCore.Helper.GlobalClass;

namespace POS.ViewModel.Report
{
    class BillPreviewReportViewModel : BaseViewModel
    {
        private string _FrontPart;

        public string FrontPart
        {
            get { return _FrontPart; }
            set { _FrontPart = value; OnPropertyChanged("FrontPart"); }
        }
        
        private string _PhiscalYear;

        public string PhiscalYear
        {
            get { return _PhiscalYear; }
            set { _PhiscalYear = value; OnPropertyChanged("PhiscalYear"); }
        }

        private string _Division;

        public string Division
        {
            get { return _Division; }
            set { _Division = value; OnPropertyChanged("Division"); }
        }

        private TTrnMain _SearchedBill;

        public TTrnMain SearchedBill
        {
            get { return _SearchedBill; }
            set { _SearchedBill = value; OnPropertyChanged("SearchedBill"); }
        }
        
        private ObservableCollection<TrnProd> _SearchedProduct;

        public ObservableCollection<TrnProd> SearchedProduct
        {
            get { return _SearchedProduct; }
            set { _SearchedProduct = value; OnPropertyChanged("SearchedProduct"); }
        }
        
        private ObservableCollection<object> _BillTenderInfo;

        public ObservableCollection<object> BillTenderInfo
        {
            get { return _BillTenderInfo; }
            set { _BillTenderInfo = value; OnPropertyChanged("BillTenderInfo"); }
        }

        public RelayCommand SearchBillCommand { get; set; }

        /// <summary>
        /// Division and fiscal year are read once from the global context here, so the voucher
        /// suffix stays fixed unless these properties are set again later.
        /// </summary>
        public BillPreviewReportViewModel()
        {
            SearchBillCommand = new RelayCommand(ExecuteSearchBillCommand);
            Division = GlobalClass.CurDivision.INITIAL;
            PhiscalYear = GlobalClass.CurFiscalYear.PhiscalID;
        }

        /// <summary>
        /// Only a null FrontPart is rejected; an empty string still runs the search. Example:
        /// FrontPart "si12", Division "A" and PhiscalYear "79/80" give "SI12-A-79/80".
        /// </summary>
        public void ExecuteSearchBillCommand(Object obj)
        {
            if (FrontPart == null)
            {
                MessageBox.Show("Enter Voucher Number");
                return;
            }

            var vouchernumber = FrontPart.ToUpper() + "-" + Division + "-" + PhiscalYear;
            SearchedBill = new TTrnMain();
            SearchedBill = GetSearchedBill(vouchernumber);
            // The product and tender lookups run whether or not GetSearchedBill found the header.
            SearchedProduct = GetProductInfo(vouchernumber);
            BillTenderInfo = GetBillTenderInfo(vouchernumber);
        }

        /// <summary>
        /// Dapper returns each row as a dynamic row object, so every column of RMD_BILLTENDER is
        /// available to bindings without a model class.
        /// </summary>
        public ObservableCollection<object> GetBillTenderInfo(string VoucherNumber)
        {
            try
            {
                using (System.Data.IDbConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    var query = "SELECT * FROM RMD_BILLTENDER WHERE VCHRNO = @VoucherNumber";

                    return con.Query<object>(query, new { VoucherNumber = VoucherNumber }).ToObservableCollection();
                }
            }
            catch (Exception ex)
            {
                // Unlike the other two lookups, this shows the innermost exception's message.
                MessageBox.Show(ex.GetBaseException().Message);
                return new ObservableCollection<object>();
            }
        }

        /// <summary>
        /// Lists each sales line of the voucher with its menu item and optional barcode size and
        /// colour. It also adds SalesReturnQty, the total quantity on return documents whose
        /// REFBILL is this voucher. The return subquery is filtered by GlobalClass.DIVISION rather
        /// than the Division property. It is grouped down to REFBILL and MCODE, so every line of
        /// the same item shows the item's whole returned quantity.
        /// </summary>
        public ObservableCollection<TrnProd> GetProductInfo(string vouchernumber)
        {
            try
            {
                ObservableCollection<TrnProd> trnprod = new ObservableCollection<TrnProd>();
                using (System.Data.IDbConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    var query = @"SELECT distinct MI.MENUCODE,trp.SNO,bd.SIZE,bd.COLOR,ISNULL(TRP.ITEMDESC, MI.DESCA) ITEMDESC,ISNULL(trp.Quantity,0)Quantity,ISNULL(A.Quantity,0) SalesReturnQty,MI.MCODE,TRP.UNIT,TRP.RATE,TRP.AMOUNT,TRP.DISCOUNT,MI.VAT,
                                        TRP.NETAMOUNT,TRP.TAXABLE,VEHICLEENGINENO,VEHICLECHASISNO,VEHICLEREGISTRATIONNO,VEHICLEMODEL,MI.PTYPE  
                                        from SALES_TRNPROD as trp 
                                        join MENUITEM as MI on trp.MCODE = mi.MCODE  
                                        left join BARCODE_DETAIL bd on bd.barcode=trp.BC 
                                        left join (SELECT REFBILL, MCODE, SUM(Quantity) Quantity FROM (
                                        SELECT TM.REFBILL,TP.MCODE, TP.UNIT, ISNULL(TP.ALTUNIT, TP.UNIT) ALTUNIT, ISNULL(TP.BC, '') BC, ISNULL(TP.BATCH, '') BATCH, ISNULL(TP.ITEMDESC, MI.DESCA) ITEMDESC, SUM(TP.ALTQTY_IN) ALTQTY_IN, SUM(TP.Quantity) Quantity, SUM(TP.REALQTY_IN) REALQTY_IN, SUM(TPS.PointRedeemValue) PointRedeemValue FROM TRN_TRNMAIN TM 
                                        JOIN TRNPROD TP ON TM.VCHRNO = TP.VCHRNO AND TM.DIVISION = TP.DIVISION AND TM.PhiscalID = TP.PhiscalID 
                                        JOIN MENUITEM MI ON TP.MCODE = MI.MCODE 
                                        LEFT JOIN RMD_TRNPROD_STATUS TPS ON TP.VCHRNO = TPS.VCHRNO AND TP.SNO = TPS.SNO
                                        WHERE TM.REFBILL = @vouchernumber AND TM.DIVISION = @DIVISION
                                        GROUP BY TP.MCODE, TP.UNIT, TP.ALTUNIT, TP.ITEMDESC, MI.DESCA, TP.BC, TP.BATCH,TM.REFBILL
                                        ) R GROUP BY REFBILL, MCODE
                                        ) A on A.REFBILL  = trp.VCHRNO and A.MCODE = MI.MCODE 
                                        where trp.VCHRNO = @vouchernumber";

                    // Results are copied into an observable collection so the bound grid can track
                    // later changes.
                    foreach (var item in con.Query<TrnProd>(query, new { vouchernumber = vouchernumber, DIVISION = GlobalClass.DIVISION }).ToList())
                        trnprod.Add(item);
                }
                return trnprod;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return new ObservableCollection<TrnProd>();
            }
        }

        /// <summary>
        /// The header query filters only on VCHRNO, so division and fiscal year count only through
        /// being part of the voucher string. The terminal table is joined so the terminal name
        /// comes back with the header. VoucherType is read under the alias VoucherAbbName and
        /// converted to the voucher type just below.
        /// </summary>
        public TTrnMain GetSearchedBill(string vouchernumber)
        {
            try
            {
                TTrnMain ttrnmain = new TTrnMain();
                using (System.Data.IDbConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    var query = @"SELECT B.NAME,VCHRNO,A.DIVISION,CHALANNO,TRNDATE,BSDATE,TRNTIME,TOTAMNT,DCAMNT,DCRATE,VATAMNT,NETAMNT,ADVANCE,TRNMODE,BILLTO,BILLTOADD,TRNUSER,VATBILL,DELIVERYDATE,DELIVERYTIME,ORDERS,REFORDBILL,INDDIS,CREBATE,CREDIT,DUEDATE,TRNAC,PARAC,PARTRNAMNT,RETTO,RETTO,REFBILL,CHEQUENO,CHEQUEDATE,A.REMARKS,POST,POSTUSER,FPOSTUSER,TERMINAL,SHIFT,TAXABLE,NONTAXABLE,TENDER,CHANGE,CardTranID,ReturnVchrID,TranID,Edate,STATUS,CONFIRMEDBY,PhiscalID,ROUNDOFF,Customer_Count,DBUSER,HOSTID,VNUM,TOTALREBATE,DISVALUE,STAXVALUE,CostCenter,TOTALFLATDISCOUNT,TOTALINDDISCOUNT,TOTALLOYALTY,TOTALPROMOTION,NETWITHOUTROUNDOFF,guid,JOBNO,MWAREHOUSE,POSTID,NAME,INITIAL,WAREHOUSE,curno,SRCURNO,ACCOUNT,RATES,VCURNO,VRCURNO,LOCK,SHOWINCRATE,SALESAC, VoucherType VoucherAbbName FROM RMD_TRNMAIN AS A JOIN SALESTERMINAL AS B ON A.TERMINAL = B.INITIAL WHERE VCHRNO = @vouchernumber";
                    ttrnmain = con.Query<TTrnMain>(query, new { vouchernumber = vouchernumber }).FirstOrDefault();
                }
                // Not-found and error paths return a blank TTrnMain rather than null, so
                // SearchedBill is never null once a search has run.
                if (ttrnmain == null)
                {
                    MessageBox.Show("Bill Not found!!");
                    return new TTrnMain();
                }
                ttrnmain.VoucherType = GlobalClass.GetVoucherType(ttrnmain.VoucherAbbName);
                return ttrnmain;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return new TTrnMain();
            }
        }
       
        /// <summary>
        /// The PDF print config is checked under the voucher type's default prefix, using
        /// ConnectionDbInfo.ConnectionString rather than the lookup queries' connection string. A
        /// status of "ok" sends the bill to the PDF designer. Any other status prints it twice
        /// through RDLC, titled "Tax Invoice" and then "Invoice".
        /// </summary>
        public override void PrintMethod(object obj)
        {
            var result = Extensions.ValidateInPdfPrintConfig(ConnectionDbInfo.ConnectionString, GlobalClass.GetVoucherDefaultPrefix(SearchedBill.VoucherType));

            if (result.status == "ok")
            {
                PrintFunction.PdfDesignerPrint(SearchedBill.VCHRNO, SearchedBill.DIVISION, SearchedBill.PhiscalID, GlobalClass.GetVoucherDefaultPrefix(SearchedBill.VoucherType), "", "");
            }

            else
            {
                PrintRdlcHelper.PrintRdlTIBill(SearchedBill.VCHRNO, SearchedBill.DIVISION, SearchedBill.PhiscalID, "", "original", SearchedBill.VoucherType, false, "Tax Invoice", "");
                PrintRdlcHelper.PrintRdlTIBill(SearchedBill.VCHRNO, SearchedBill.DIVISION, SearchedBill.PhiscalID, "", "original", SearchedBill.VoucherType, false, "Invoice", "");
            }
        }

        /// <summary>
        /// Before the first search SearchedBill is null and printing is disabled; after any search
        /// it is non-null, so printing stays enabled even when the bill was not found.
        /// </summary>
        public override bool CanExecutePrint(object obj)
        {
            return SearchedBill != null;
        }
    }
}
