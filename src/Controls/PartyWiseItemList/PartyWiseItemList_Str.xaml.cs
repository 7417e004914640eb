/*
 * Loads the item lines of an earlier voucher that can still be returned. checkVoucherWiseItemList
 * chooses a query by the inherited VOUCHAR type and stores the rows in requiredList. It copies the
 * first row's account, party and mode into bindable properties and rebuilds OrderedReferenceList
 * through GetTrnProd. Each query helper opens its own SQL Server connection and passes the voucher
 * number as a Dapper parameter. It subtracts quantities already returned or noted against each
 * line and keeps only lines with a positive remainder.
 */
using System.Linq;
using System.Windows;
using Dapper;
using POS.Controls.PartyWiseItemList;

namespace POS.Controls.PartyWiseItemList
{
    internal class VoucharWiseItemListViewModel : PartyWiseItemListViewModel
    {
        private string _TRNAC;
        /// <summary>
        /// Account code from the first loaded row; the setter raises change notification so bound
        /// controls refresh.
        /// </summary>
        public string TRNAC
        {
            get { return _TRNAC; }
            set { _TRNAC = value; OnPropertyChanged("TRNAC"); }
        }
        private string _PARAC;
        public string PARAC
        {
            get { return _PARAC; }
            set { _PARAC = value; OnPropertyChanged("PARAC"); }
        }

        private string _TRNMODE;
        public string TRNMODE
        {
            get { return _TRNMODE; }
            set { _TRNMODE = value; OnPropertyChanged("TRNMODE"); }
        }
        /// <summary>
        /// The base receives the voucher type and null for its second argument.
        /// </summary>
        public VoucharWiseItemListViewModel(ImsPosLibraryCore.Helper.VoucherTypeEnum vtype) : base(vtype, null) { }
        /// <summary>
        /// Returns true only when rows were found and converted. It returns false after showing a
        /// message when nothing is left to return, and also when anything throws, since the catch
        /// swallows every exception. For voucher types outside the switch, requiredList is not
        /// reassigned, so its earlier contents are used.
        /// </summary>
        public bool checkVoucherWiseItemList(string VCHRNO)
        {
            try
            {
                // Sales returns, credit notes and Sponsored read the sales-return tables. Purchase returns
                // and branch inward read the tables resolved for the current voucher type.
                switch (VOUCHAR)
                {
                    case ImsPosLibraryCore.Helper.VoucherTypeEnum.CreditNoteItemBase:
                    case ImsPosLibraryCore.Helper.VoucherTypeEnum.SalesReturn:
                        requiredList = GetVoucherWiseItemListForSalesReturn(VCHRNO);
                        break;
                    case ImsPosLibraryCore.Helper.VoucherTypeEnum.PurchaseReturn:
                        requiredList = GetVoucherWiseItemListForPurchaseReturn(VCHRNO, VOUCHAR);
                        break;
                    case ImsPosLibraryCore.Helper.VoucherTypeEnum.Sponsored:
                        requiredList = GetVoucherWiseItemListForSalesReturn(VCHRNO);
                        break;
                    case ImsPosLibraryCore.Helper.VoucherTypeEnum.BranchInward:
                        requiredList = GetVoucherWiseItemListForPurchaseReturn(VCHRNO, VOUCHAR);
                        break;
                }
                // Both queries drop fully settled lines, so an empty list means either no such
                // voucher or nothing left to return.
                if (this.requiredList.Count == 0)
                {
                    MessageBox.Show("Invalid Request...");
                    return false;
                }
                // A new collection replaces the old one, so lines from an earlier lookup never mix
                // with these.
                this.OrderedReferenceList = new System.Collections.ObjectModel.ObservableCollection<ImsPosLibraryCore.Models.TrnProd>();

                // The first row's values serve as the header. A null TRNAC or TRNMODE makes
                // ToString throw, and the method then returns false.
                TRNAC = requiredList.Select(x => x.TRNAC).FirstOrDefault().ToString();
                PARAC = requiredList.Select(x => x.PARAC).FirstOrDefault();
                TRNMODE = requiredList.Select(x => x.TRNMODE).FirstOrDefault().ToString();
                foreach (dynamic d in requiredList)
                {
                    OrderedReferenceList.Add(GetTrnProd(d));
                }
                return true;
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// Always reads the SalesReturn tables, whatever VOUCHAR is, so credit notes and Sponsored
        /// share this query.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<object> GetVoucherWiseItemListForSalesReturn(string VCHRNO)
        {
            // With batching enabled and BatchMode 1, only the product table gains the "_SUMMARY"
            // suffix; the main table keeps its resolved name.
            string batchmode = ImsPosLibraryCore.Helper.GlobalSetting.EnableBatch == 1 && ImsPosLibraryCore.Helper.GlobalSetting.BatchMode == 1 ? "_SUMMARY" : "";
            string MAIN = ImsPosLibraryCore.Helper.TransactionTableResolver.GetPrimaryMain(ImsPosLibraryCore.Helper.VoucherTypeEnum.SalesReturn);
            string PROD = ImsPosLibraryCore.Helper.TransactionTableResolver.GetPrimaryProd(ImsPosLibraryCore.Helper.VoucherTypeEnum.SalesReturn) + batchmode;
            using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ImsPosLibraryCore.Helper.GlobalClass.DataConnectionString))
            {
                // Quantities are in alternate units. TP_SR sums lines from vouchers starting "SR",
                // and TP_CN sums those starting "CN". Both are linked to the sale line by
                // INVOICENO, division, fiscal id, item and warehouse. Each is grouped to one row
                // per key, so joining both never duplicates a sale line. Example: AltQty 10 and
                // ALTQTY_IN 0 give SOLDQTY 10; returns of 3 and credit notes of 2 leave
                // REMAININGQTY 5, which is kept.
                string Query = @"
SELECT TRNMODE, VCHRNO, TRNAC, PARAC, MCODE, MENUCODE, DESCA, BARCODE, REALRATE RATE, PRATE, CRATE, ALTUNIT, UNIT, WAREHOUSE, CONFACTOR, ALTRATE,
(SOLDQTY-RETURNQTY-CREDITNOTEQTY) REMAININGQTY FROM 
(
    SELECT TM.TRNMODE, TM.PARAC, TM.TRNAC, TP.VCHRNO, TP.MCODE, MI.MENUCODE, MI.DESCA, MI.BARCODE, TP.REALRATE, TP.PRATE, TP.CRATE, TP.ALTUNIT, TP.WAREHOUSE, ISNULL(UOM.CONFACTOR,1) CONFACTOR, TP.UNIT, TP.ALTRATE,
    (TP.AltQty-TP.ALTQTY_IN) SOLDQTY, ISNULL(SUM(ISNULL(TP_SR.ALTQTY_IN, 0)-ISNULL(TP_SR.AltQty, 0)), 0) RETURNQTY, SUM(ISNULL(TP_CN.ALTQTY_IN, 0)-ISNULL(TP_CN.ALTQTY, 0)) CREDITNOTEQTY 
    FROM " + MAIN + @" TM
	 INNER JOIN " + PROD + @" TP ON TM.VCHRNO=TP.VCHRNO AND TM.DIVISION=TP.DIVISION AND TM.PhiscalID=TP.PhiscalID
    JOIN MENUITEM MI ON TP.MCODE=MI.MCODE
    LEFT JOIN MULTIALTUNIT UOM ON TP.MCODE = UOM.MCODE AND TP.ALTUNIT = UOM.ALTUNIT
    LEFT JOIN 
    (
        SELECT DIVISION, PhiscalID, INVOICENO, MCODE, WAREHOUSE, SUM(ISNULL(AltQty, 0)) AltQty, SUM(ISNULL(ALTQTY_IN, 0)) ALTQTY_IN FROM " + PROD + @" WHERE VCHRNO LIKE 'SR%' AND (ISNULL(REALQTY_IN, 0)-ISNULL(REALQTY, 0))>=0 
        GROUP BY DIVISION, PhiscalID, INVOICENO, MCODE, WAREHOUSE
    ) TP_SR ON TP.DIVISION=TP_SR.DIVISION AND TP.PhiscalID=TP_SR.PhiscalID AND TP.VCHRNO=TP_SR.INVOICENO AND TP.MCODE=TP_SR.MCODE AND TP.WAREHOUSE=TP_SR.WAREHOUSE
    LEFT JOIN 
    (
        SELECT DIVISION, PhiscalID, INVOICENO, MCODE, WAREHOUSE, SUM(ISNULL(AltQty, 0)) ALTQTY, SUM(ISNULL(ALTQTY_IN, 0)) ALTQTY_IN FROM " + PROD + @" WHERE VCHRNO LIKE 'CN%' AND (ISNULL(REALQTY_IN, 0)-ISNULL(REALQTY, 0))>=0 
        GROUP BY DIVISION, PhiscalID, INVOICENO, MCODE, WAREHOUSE
    ) TP_CN ON TP.DIVISION=TP_CN.DIVISION AND TP.PhiscalID=TP_CN.PhiscalID AND TP.VCHRNO=TP_CN.INVOICENO AND TP.MCODE=TP_CN.MCODE AND TP.WAREHOUSE=TP_CN.WAREHOUSE	  
    WHERE TP.VCHRNO = @VCHRNO   
    GROUP BY TP.VCHRNO, TM.PARAC, TP.MCODE, MI.MENUCODE, MI.DESCA, MI.BARCODE, TP.REALRATE, TP.PRATE, TP.CRATE, TP.ALTUNIT, TP.UNIT, UOM.CONFACTOR, (TP.AltQty-TP.ALTQTY_IN), TP.WAREHOUSE, TM.TRNAC, TM.TRNMODE, TP.ALTRATE
) AS A 
WHERE (SOLDQTY-RETURNQTY-CREDITNOTEQTY)>0";
                // Dapper's non-generic Query buffers dynamic rows named after the selected
                // columns, so they remain readable after the connection is disposed.
                return new System.Collections.ObjectModel.ObservableCollection<dynamic>(cn.Query(Query, new { VCHRNO = VCHRNO }));
            }
        }
        /// <summary>
        /// Reads the tables resolved for the given type, so purchase returns and branch inward both
        /// use it; no batch suffix applies here.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<dynamic> GetVoucherWiseItemListForPurchaseReturn(string VCHRNO, ImsPosLibraryCore.Helper.VoucherTypeEnum vchrtype)
        {
            string MAIN = ImsPosLibraryCore.Helper.TransactionTableResolver.GetPrimaryMain(vchrtype);
            string PROD = ImsPosLibraryCore.Helper.TransactionTableResolver.GetPrimaryProd(vchrtype);
            using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ImsPosLibraryCore.Helper.GlobalClass.DataConnectionString))
            {
                // Uses base-unit REALQTY. Purchased is REALQTY_IN minus REALQTY, and "PR" and "DN"
                // vouchers supply returns and debit notes. Example: 20 received, 5 returned and 0
                // noted give REMAININGQTY 15. The voucher number is matched with LIKE, and ALTUNIT
                // is returned as UNIT.
                return new System.Collections.ObjectModel.ObservableCollection<dynamic>(cn.Query(@"SELECT TRNMODE,VCHRNO,TRNAC,PARAC,MCODE,MENUCODE,DESCA,BARCODE,REALRATE RATE,ALTUNIT UNIT,WAREHOUSE,(PURCHASEDQTY-RETURNQTY-DEBITNOTEQTY) REMAININGQTY FROM (SELECT TM.TRNMODE,TM.PARAC,TM.TRNAC,TP.VCHRNO,TP.MCODE,MI.MENUCODE,MI.DESCA,MI.BARCODE,TP.REALRATE,TP.ALTUNIT,TP.WAREHOUSE,(TP.REALQTY_IN-TP.REALQTY) PURCHASEDQTY,ISNULL(SUM(ISNULL(TP_PR.REALQTY,0)-ISNULL(TP_PR.REALQTY_IN,0)),0) RETURNQTY,SUM(ISNULL(TP_DN.REALQTY,0)-ISNULL(TP_DN.REALQTY_IN,0)) DEBITNOTEQTY FROM " + MAIN + @" TM
	 INNER JOIN " + PROD + @" TP ON TM.VCHRNO=TP.VCHRNO AND TM.DIVISION=TP.DIVISION AND TM.PhiscalID=TP.PhiscalID
			  LEFT JOIN MENUITEM MI ON TP.MCODE=MI.MCODE   LEFT JOIN (SELECT DIVISION,PhiscalID,INVOICENO,MCODE,WAREHOUSE,SUM(ISNULL(REALQTY,0)) REALQTY,SUM(ISNULL(REALQTY_IN,0)) REALQTY_IN FROM " + PROD + " WHERE VCHRNO LIKE 'PR%' AND (ISNULL(REALQTY,0)-ISNULL(REALQTY_IN,0))>=0 GROUP BY DIVISION,PhiscalID,INVOICENO,MCODE,WAREHOUSE ) TP_PR ON TP.DIVISION=TP_PR.DIVISION AND TP.PhiscalID=TP_PR.PhiscalID AND TP.VCHRNO=TP_PR.INVOICENO AND TP.MCODE=TP_PR.MCODE  AND TP.WAREHOUSE=TP_PR.WAREHOUSE	  LEFT JOIN (SELECT DIVISION,PhiscalID,INVOICENO,MCODE,WAREHOUSE,SUM(ISNULL(REALQTY,0)) REALQTY,SUM(ISNULL(REALQTY_IN,0)) REALQTY_IN FROM " + PROD + " WHERE VCHRNO LIKE 'DN%' AND (ISNULL(REALQTY,0)-ISNULL(REALQTY_IN,0))>=0 GROUP BY DIVISION,PhiscalID,INVOICENO,MCODE,WAREHOUSE ) TP_DN ON TP.DIVISION=TP_DN.DIVISION AND TP.PhiscalID=TP_DN.PhiscalID AND TP.VCHRNO=TP_DN.INVOICENO AND TP.MCODE=TP_DN.MCODE AND TP.WAREHOUSE=TP_DN.WAREHOUSE  WHERE TP.VCHRNO LIKE @VCHRNO   GROUP BY TP.VCHRNO,TM.PARAC,TP.MCODE,MI.MENUCODE,MI.DESCA,MI.BARCODE,TP.REALRATE,TP.ALTUNIT,(TP.REALQTY_IN-TP.REALQTY),TP.WAREHOUSE,TM.TRNAC,TM.TRNMODE) AS A WHERE (PURCHASEDQTY-RETURNQTY-DEBITNOTEQTY)>0", new { VCHRNO = VCHRNO }));
            }
        }
    }
}
