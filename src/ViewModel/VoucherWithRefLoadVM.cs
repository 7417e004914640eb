/*
 * Lets a voucher entry screen fill its lines from an earlier reference voucher. The dialog command
 * lists up to 50 candidate vouchers through GetVchrList and numbers them for display. Picking one
 * sets SelectedVchrObj, which copies the number into Refno and calls LoadRefList to fill RefList
 * with that voucher's lines and default quantities. When the dialog closes with OK,
 * ValidateRefDialog checks the entered quantities, ImportDataLoad copies header values and the
 * chosen lines into TrnMainBaseModelObj, and the bill is recalculated. The voucher type of
 * TrnMainBaseModelObj decides which tables and queries each step uses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data.SqlClient;
using Dapper;
using System.Windows;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Models;
using POS.Library;
using System.Data;
using POS;
using System.Windows.Controls;

namespace POS.ViewModel
{
    /// <summary>
    /// Refno, TrnMainBaseModelObj and the entry-state members reset after an import are not
    /// declared here, so they come from the base view model and are shared by every method below.
    /// </summary>
    public class VoucherWithRefLoadVM : ucEntryPartViewModel
    {
        /// <summary>
        /// Read once when the view model is created and used as the last part of the search filter
        /// in ExecuteSearchBillCommand; GetVchrList reads the global fiscal year directly instead.
        /// </summary>
        string _PhiscalYear = GlobalClass.CurFiscalYear.PhiscalID;
        /// <summary>
        /// Read once at creation and exposed through Branch, where it becomes the middle part of
        /// the search filter.
        /// </summary>
        string _Division = GlobalClass.DIVISION;

        ObservableCollection<RefListModel> _RefList;
        ObservableCollection<Refs> _VchrList;
        string _SelectedRefObj;
        string _SelectedVchrObj;
        /// <summary>
        /// Warehouse whose name equals the current warehouse name, or null if none matches;
        /// imported lines then fall back to GlobalClass.CurWarehouse.
        /// </summary>
        TWarehouse _RefWHouse = StaticCollection.WarehouseList.FirstOrDefault(x => x.NAME == GlobalClass.CurWarehouse);
        string _FrontPart;
        bool _RefNoReadOnly;
        /// <summary>
        /// A new RelayCommand is built on every read; the binding keeps whichever instance it read.
        /// </summary>
        public RelayCommand refListCommand
        {
            get
            {
                return new RelayCommand(ExecuteDailogRefList);
            }
        }
        public RelayCommand SearchBillCommand
        {
            get
            {
                return new RelayCommand(ExecuteSearchBillCommand);
            }
        }

        public string FrontPart
        {
            get
            {
                return _FrontPart;
            }
            set
            { _FrontPart = value; OnPropertyChanged("FrontPart"); }
        }
        public string PhiscalYear
        {
            get
            {
                return _PhiscalYear;
            }
            set
            { _PhiscalYear = value; OnPropertyChanged("PhiscalYear"); }
        }
        public string Branch
        {
            get
            {
                return _Division;
            }
            set
            { _Division = value; OnPropertyChanged("Division"); }
        }

        public ObservableCollection<RefListModel> RefList
        {
            get
            {
                return _RefList;
            }
            set
            { _RefList = value; OnPropertyChanged("RefList"); }
        }

        
        public ObservableCollection<Refs> VchrList
        {
            get
            {
                return _VchrList;
            }
            set
            { _VchrList = value; OnPropertyChanged("VchrList"); }
        }

        
        public string SelectedRefObj
        {
            get
            {
                return _SelectedRefObj;
            }
            set
            { _SelectedRefObj = value; OnPropertyChanged("SelectedRefObj"); }
        }
        public TWarehouse RefWHouse
        {
            get
            {
                return _RefWHouse;
            }
            set
            { _RefWHouse = value; OnPropertyChanged("RefWHouse"); }
        }
        public bool RefNoReadOnly
        {
            get
            {
                return _RefNoReadOnly;
            }
            set
            { _RefNoReadOnly = value; OnPropertyChanged("RefNoReadOnly"); }
        }
        public string SelectedVchrObj
        {
            get
            {
                return _SelectedVchrObj;
            }
            set
            { _SelectedVchrObj = value;
                OnPropertyChanged("SelectedVchrObj");
                // A non-null voucher number is copied into Refno before its lines load, so
                // ImportDataLoad later reads the same number the user picked. Setting null leaves
                // Refno and RefList unchanged.
                if (_SelectedVchrObj != null) { Refno = _SelectedVchrObj; LoadRefList(Refno); }
            }
        }        

        public VoucherWithRefLoadVM(VoucherTypeEnum voucherType) : base(voucherType) { }

        /// <summary>
        /// Drives the whole import. It loads the candidate list, shows the dialog bound to this
        /// view model, and stops on cancel, on no selection, or on failed validation. Only after
        /// all of these checks does it import and recalculate. Any exception, from the database or
        /// from the dialog, is shown as an error message and leaves the current bill as it was up
        /// to that point.
        /// </summary>
        public virtual void ExecuteDailogRefList(object obj)
        {
            try
            {
                var qtyDialog = new POS.UserInterfaces.Transaction.RefWiseListDialog();

                // The % pattern matches every number in the LIKE filters, so the dialog opens with
                // the newest 50 vouchers of the matching kind.
                GetVchrList("%");
                if (VchrList == null) { return; }
                var i = 0;
                // Numbers the rows 1, 2, 3 and onward for display; the numbering is rewritten on
                // every open.
                foreach (var item in VchrList) { i += 1;item.SNO = i; }

                // With this view model as DataContext, choosing a voucher in the dialog sets
                // SelectedVchrObj, which fills RefList while the dialog is still open.
                qtyDialog.DataContext = this;
                if (qtyDialog.ShowDialog() != true)
                { return; }

                // RefList stays null when no voucher was chosen, so there is nothing to import.
                if (RefList == null) { return; }
                if (ValidateRefDialog() == false)
                { return; }
                qtyDialog.Hide();
                ImportDataLoad(null);
                // Runs only after ImportDataLoad has replaced ProdList and the header totals, so
                // the totals reflect the imported lines.
                TrnMainBaseModelObj.ReCalculateBill();
                
            }catch(Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message,
                     GlobalClass.AppName, MessageBoxButton.OK
                            , MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Copies the reference voucher named by Refno into the current bill. For branch transfer
        /// in it first checks that the transfer out exists, has not already been received, and is
        /// addressed to this branch. For other types it reads the header from RMD_TRNMAIN. Then it
        /// replaces ProdList with the lines from RefList whose entered Qty is above zero.
        /// </summary>
        public virtual void ImportDataLoad(object obj)
        {
            try
            {
                bool isTrfIn = TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.BranchTransferIn;
                // Branch transfer in accepts only transfer-out numbers beginning with TO; any
                // other number returns without a message.
                if (isTrfIn && !Refno.StartsWith("TO")) { return; }

                if (TrnMainBaseModelObj.VoucherNumber == 0 || Refno == null)
                {
                    MessageBox.Show("Please Enter the Voucher No. or Referece No.", "ALERT");
                    return;
                }

                using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    TrnMainBaseModel RefMainObj;
                    if (isTrfIn) 
                    {
                        // Counts matching product lines, so a transfer out with no lines is
                        // reported as not existing.
                        var id = conn.ExecuteScalar<int>("SELECT COUNT(*) FROM TRNPROD_BRANCH_OUT WHERE VCHRNO = @Refno", new { Refno });
                        if(id == 0)
                        {
                            MessageBox.Show("Entered reference number does not exists.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning); return;
                        }
                        // Any INVMAIN row already pointing at this number through REFBILL means
                        // the transfer was received before, so a second receipt is refused.
                        var idx = conn.ExecuteScalar<int>("SELECT COUNT(*) FROM INVMAIN WHERE REFBILL = @Refno", new { Refno });
                        if (idx > 0)
                        {
                            MessageBox.Show("Branch Transfer In for given ref Transfer Out is already done."
                                , GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning); return;
                        }

                        RefMainObj = conn.QueryFirstOrDefault<TrnMainBaseModel>("SELECT * FROM TRNMAIN_BRANCH_OUT WHERE VCHRNO = @Refno", new { Refno });

                        if (RefMainObj == null) 
                        {
                          MessageBox.Show("Given ref Transfer Out does not exists.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning); return;
                        }

                        // BILLTOADD on the transfer out names the receiving branch and must equal
                        // BILLTOADD on the current voucher.
                        if (RefMainObj.BILLTOADD != TrnMainBaseModelObj.BILLTOADD)
                        {
                            MessageBox.Show("Given ref Transfer Out is not intended for current Branch."
                                , GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning); return;
                        }
                        
                    }
                    else
                    {
                        // Reads only the header columns the copy below needs.
                        RefMainObj = conn.QueryFirstOrDefault<TrnMainBaseModel>("SELECT VCHRNO, TOTAMNT, NETAMNT, TRNMODE, BILLTO FROM RMD_TRNMAIN WHERE VCHRNO = @Refno", new { Refno });
                    }

                    TrnMainBaseModelObj.TOTAMNT = RefMainObj.TOTAMNT;
                    TrnMainBaseModelObj.NETAMNT = RefMainObj.NETAMNT;
                    TrnMainBaseModelObj.TRNMODE = RefMainObj.TRNMODE;
                    // BILLTO is copied only for branch transfers; other types keep the party
                    // already on the voucher.
                    if (isTrfIn) { TrnMainBaseModelObj.BILLTO = RefMainObj.BILLTO; }
                    // Storing the reference number in REFBILL is what the duplicate check above
                    // and the NOT-yet-used filters in GetVchrList look for.
                    TrnMainBaseModelObj.REFBILL = RefMainObj.VCHRNO;
                    TrnMainBaseModelObj.REMARKS = RefMainObj.REMARKS;

                    // Branch transfers read lines from the transfer-out table and other types read
                    // from RMD_TRNPROD; the rest of the query is shared.
                    var table = isTrfIn ? "TRNPROD_BRANCH_OUT" : "RMD_TRNPROD";
                    // When no status row matches, CONFACTOR is derived as ALTRATE divided by
                    // REALRATE, for example 120 / 10 = 12.
                    var RefProdList = conn.Query<TrnProd>
                        ("SELECT P.BC, P.MCODE, P.UNIT, P.Quantity, P.RATE, P.PRATE, P.ALTUNIT, P.AltQty, P.RealQty, P.REALRATE, P.ALTQTY_IN, P.REALQTY_IN, P.ALTRATE, P.SNO, P.BATCH, " +
                        "ISNULL(S.CONFACTOR, P.ALTRATE/P.REALRATE) CONFACTOR , MI.MENUCODE, MI.DESCA ITEMDESC FROM " + table + " P " +
                        "JOIN MENUITEM MI ON P.MCODE = MI.MCODE " +
                        "LEFT JOIN RMD_TRNPROD_STATUS S ON P.VCHRNO = S.VCHRNO AND P.MCODE = S.MCODE AND P.SNO = S.SNO " +
                        "WHERE P.VCHRNO = @Refno",
                        new { Refno });

                    if (RefProdList != null)
                    {
                        TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>();
                        // Builds fresh TrnProd objects so the rows returned by the query are not
                        // added to the bill directly, and stamps each with the reference
                        // warehouse.
                        var qList = RefProdList.Select(x => new TrnProd
                        {
                            BC = x.BC,
                            MCODE = x.MCODE,
                            UNIT = x.UNIT,
                            ITEMDESC = x.ITEMDESC,
                            Quantity = x.Quantity,
                            RATE = x.RATE,
                            PRATE = x.PRATE,
                            MENUCODE = x.MENUCODE,
                            ALTUNIT = x.ALTUNIT,
                            ALTQTY_IN = x.AltQty,
                            REALQTY_IN = x.RealQty,
                            REALRATE = x.REALRATE,
                            AltQty = x.ALTQTY_IN,
                            RealQty = x.REALQTY_IN,
                            ALTRATE = x.ALTRATE,
                            WAREHOUSE = RefWHouse?.NAME ?? GlobalClass.CurWarehouse,
                            SNO = x.SNO,
                            BATCH = x.BATCH,
                            CONFACTOR = x.CONFACTOR
                        }).ToList();
                        
                        if(RefList != null)
                        { 
                    
                            foreach (var i in RefList)
                            {
                                // Lines left at zero or below in the dialog are skipped, so a
                                // partial import takes only the lines the user kept.
                                if (i.Qty > 0)
                                {
                                    // Lines are matched on both MCODE and SNO because one item can
                                    // appear on several rows. First throws when no row matches,
                                    // and that exception reaches the catch below as an error
                                    // message.
                                    var line = qList.First(x => x.MCODE == i.MCODE && x.SNO == i.SNO);
                                    // REFBILLQTY holds the quantity taken from the reference,
                                    // separate from the quantity on the original line.
                                    line.REFBILLQTY = i.Qty;
                                    TrnMainBaseModelObj.ProdList.Add(line);
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show("Reference list is empty! Please vertify the quantity first.");
                        }
                    }
                    // Clears the entry row and RefList so the next import must reload its lines
                    // through the dialog.
                    TrnProdObj = new TrnProd();
                    productObj = new Product();
                    RefList = null;
                    BARCODE = null;
                    isFocusable();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message,
                     GlobalClass.AppName, MessageBoxButton.OK
                            , MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Fills RefList with the lines of the voucher Refno for the current voucher type. Quantity
        /// is what the reference offers and Qty is what the user will import. Branch transfer,
        /// purchase and transfer lists start with Qty equal to Quantity. Credit and debit notes
        /// start with Qty at zero, so the user must enter what to take.
        /// </summary>
        public virtual void LoadRefList(string Refno)
        {
            CommandType? CT = CommandType.Text;
            string VCHRTYPE = "";
            string SM = "";
            string PU = "";
            using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                var SqlComm = string.Empty;
                // When batches are enabled in batch mode 1, the product table name gets the
                // _SUMMARY suffix; only the credit and debit note query uses it.
                var bat = GlobalSetting.EnableBatch == 1 && GlobalSetting.BatchMode == 1 ? "_SUMMARY" : "";
                var primaryTable = TransactionTableResolver.GetPrimaryMain(TrnMainBaseModelObj.VoucherType);
                var productTable = TransactionTableResolver.GetPrimaryProd(TrnMainBaseModelObj.VoucherType) + bat;

                switch (TrnMainBaseModelObj.VoucherType)
                {

                    case VoucherTypeEnum.BranchTransferIn:
                        // The alternate-unit quantity is loaded into both Quantity and Qty, so by
                        // default the full transfer is received.
                        SqlComm = "select a.MCODE,a.Division,a.UNIT,a.AltQty Quantity,a.AltQty Qty,a.RATE,a.AMOUNT,a.VAT,b.DESCA, a.SNO, a.Batch, B.MENUCODE from Trnprod_Branch_out a inner Join menuitem b on a.MCODE = b.MCODE where a.VCHRNO= @VCHRNO";
                        break;
                    case VoucherTypeEnum.Purchase:
                        SqlComm = "select a.MCODE,a.Division,a.UNIT,a.ALTQTY_IN Quantity,a.ALTQTY_IN Qty,a.RATE,a.AMOUNT,a.VAT,b.DESCA, a.SNO, a.Batch, B.MENUCODE from PURPROD a inner Join menuitem b on a.MCODE = b.MCODE where a.VCHRNO = @VCHRNO";
                        break;
                    case VoucherTypeEnum.RMD_Transfer:
                        SqlComm = "select a.MCODE,a.Division,a.UNIT,a.Quantity, a.Quantity Qty,a.RATE,a.AMOUNT,a.VAT,b.DESCA, a.SNO, a.Batch, B.MENUCODE from RMD_TRNPRODS a inner Join menuitem b on a.MCODE = b.MCODE where a.VCHRNO = @VCHRNO";
                        break;
                    case VoucherTypeEnum.CreditNote:
                    case VoucherTypeEnum.DebitNote:
                        // Return vouchers are SR for sales and PR for purchases, and notes are CN
                        // and DN; both are subtracted from the original invoice quantity below.
                        SM = TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.CreditNote ? "SR" : "PR";
                        PU = TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.CreditNote ? "CN" : "DN";
                        // The invoice being credited is a TI sales invoice for a credit note and a
                        // PI purchase invoice for a debit note.
                        VCHRTYPE = TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.CreditNote ? "TI" : "PI";
                        // Quantity is what remains returnable on each invoice line. For example,
                        // 10 sold, 3 already returned and 2 already noted leaves 10 − 3 − 2 = 5.
                        // Lines with nothing left are dropped by the outer WHERE.
                        SqlComm = @"SELECT MCODE, BC, UNIT, ITEMDESC DESCA, ALTRATE RATE, SNO, BATCH,AMOUNT, EXPDATE, MENUCODE , ISVAT, CONFACTOR,
TRANQTY, RETURNQTY, NOTEQTY, (TRANQTY-RETURNQTY-NOTEQTY) Quantity, 0 Qty FROM 
(
	SELECT TP.MCODE, TP.BC, TP.ITEMDESC, TP.Quantity, TP.RATE, TP.ALTUNIT UNIT, TP.REALRATE, TP.ALTRATE, TP.SNO, TP.BATCH, TP.EXPDATE,TP.AMOUNT,  MI.MENUCODE, MI.VAT ISVAT, ISNULL(UOM.CONFACTOR,1) CONFACTOR, 
	
    SUM(ABS(TP.ALTQTY_IN-TP.AltQty)) TRANQTY, 
	ABS(ISNULL(SUM(ISNULL(TP_R.AltQty, 0)-ISNULL(TP_R.ALTQTY_IN, 0)), 0)) RETURNQTY, 
	ABS(SUM(ISNULL(TP_N.ALTQTY, 0)-ISNULL(TP_N.ALTQTY_IN, 0))) NOTEQTY 
	FROM " + primaryTable + @" TM WITH (NOLOCK) 
	INNER JOIN " + productTable + @" TP WITH (NOLOCK) ON TM.VCHRNO = TP.VCHRNO AND TM.DIVISION = TP.DIVISION AND TM.PhiscalID = TP.PhiscalID
	JOIN MENUITEM MI WITH (NOLOCK) ON TP.MCODE=MI.MCODE
	LEFT JOIN MULTIALTUNIT UOM WITH (NOLOCK) ON TP.MCODE = UOM.MCODE AND TP.ALTUNIT = UOM.ALTUNIT
	LEFT JOIN 
	(
		SELECT DIVISION, PhiscalID, INVOICENO, MCODE, SUM(ISNULL(AltQty, 0)) AltQty, SUM(ISNULL(ALTQTY_IN, 0)) ALTQTY_IN FROM " + productTable + @" WITH (NOLOCK) WHERE VoucherType = @ReturnVoucherType AND ABS((ISNULL(REALQTY, 0)-ISNULL(ALTQTY_IN, 0)))>=0 
		GROUP BY DIVISION, PhiscalID, INVOICENO, MCODE
	) TP_R ON TP.DIVISION=TP_R.DIVISION AND TP.PhiscalID=TP_R.PhiscalID AND TP.VCHRNO=TP_R.INVOICENO AND TP.MCODE=TP_R.MCODE --AND TP.WAREHOUSE=TP_R.WAREHOUSE
	LEFT JOIN 
	(
		SELECT DIVISION, PhiscalID, INVOICENO, MCODE, SUM(ISNULL(AltQty, 0)) ALTQTY, SUM(ISNULL(ALTQTY_IN, 0)) ALTQTY_IN FROM " + productTable + @" WITH (NOLOCK) WHERE VoucherType = @NoteVoucherType AND ABS((ISNULL(REALQTY, 0)-ISNULL(ALTQTY_IN, 0)))>=0 
		GROUP BY DIVISION, PhiscalID, INVOICENO, MCODE
	) TP_N ON TP.DIVISION=TP_N.DIVISION AND TP.PhiscalID=TP_N.PhiscalID AND TP.VCHRNO=TP_N.INVOICENO AND TP.MCODE=TP_N.MCODE --AND TP.WAREHOUSE=TP_N.WAREHOUSE	  
	WHERE TP.VCHRNO = @VCHRNO " + @" AND TM.VoucherType = @VoucherType
	GROUP BY TP.MCODE, TP.BC, TP.UNIT, TP.ITEMDESC, TP.Quantity, TP.RATE, TP.ALTUNIT, TP.REALRATE, TP.ALTRATE,TP.AMOUNT, TP.SNO, TP.BATCH, TP.EXPDATE,  MI.MENUCODE, MI.VAT, ISNULL(UOM.CONFACTOR,1)
) AS A 
WHERE (TRANQTY-RETURNQTY-NOTEQTY)>0";
                        break;
                }

                // All four parameters are passed for every type; the non-note queries only
                // reference VCHRNO, and the other three stay empty for them.
                RefList = new ObservableCollection<RefListModel>(conn.Query<RefListModel>(SqlComm,
                    new { VCHRNO = Refno, VoucherType = VCHRTYPE, ReturnVoucherType = SM, NoteVoucherType = PU }, commandType: CT));
            }
        }


        /// <summary>
        /// Returns the lines of invoice Refno as TrnProd objects, building a query only for credit
        /// and debit notes. It also resets ProdList to an empty collection, so callers get a clean
        /// bill to fill from the returned lines.
        /// </summary>
        public virtual IEnumerable<TrnProd> GetRefProdList(string Refno)
        {
            CommandType? CT = CommandType.Text;
            string VCHRTYPE = "";
            using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                var SqlComm = string.Empty; var bat = GlobalSetting.EnableBatch == 1 && GlobalSetting.BatchMode == 1 ? "_SUMMARY" : "";
                var primaryTable = TransactionTableResolver.GetPrimaryMain(TrnMainBaseModelObj.VoucherType);
                var productTable = TransactionTableResolver.GetPrimaryProd(TrnMainBaseModelObj.VoucherType) + bat;

                switch (TrnMainBaseModelObj.VoucherType)
                {
                    case VoucherTypeEnum.CreditNote:
                    case VoucherTypeEnum.DebitNote:
                        VCHRTYPE = TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.CreditNote ? "TI" : "PI";
                        SqlComm = @"SELECT MCODE, BC, UNIT, ITEMDESC, RATE, ALTUNIT, REALRATE, ALTRATE, SNO, BATCH, EXPDATE, MENUCODE , ISVAT, CONFACTOR, INDDISCOUNT, FLATDISCOUNT, IDIS,
	Quantity FROM 
	(
		SELECT TP.MCODE, TP.BC, TP.UNIT, TP.ITEMDESC, TP.Quantity, TP.RATE, TP.ALTUNIT, TP.REALRATE, TP.INDDISCOUNT, TP.FLATDISCOUNT, TP.ALTRATE, TP.SNO, TP.BATCH, TP.EXPDATE,  MI.MENUCODE, MI.VAT ISVAT, ISNULL(UOM.CONFACTOR,1) CONFACTOR, TP.IDIS,
		(TP.AltQty-TP.ALTQTY_IN) AltQty_IN 
		FROM " + primaryTable + @" TM	 INNER JOIN " + productTable + @" TP ON TM.VCHRNO=TP.VCHRNO AND TM.DIVISION=TP.DIVISION AND TM.PhiscalID=TP.PhiscalID
		JOIN MENUITEM MI ON TP.MCODE=MI.MCODE
		LEFT JOIN MULTIALTUNIT UOM ON TP.MCODE = UOM.MCODE AND TP.ALTUNIT = UOM.ALTUNIT		
		WHERE TP.VCHRNO = @VCHRNO AND TP.VoucherType = @VoucherType   
		GROUP BY TP.MCODE, TP.BC, TP.UNIT, TP.ITEMDESC, TP.Quantity, TP.RATE, TP.ALTUNIT, TP.REALRATE, TP.INDDISCOUNT, TP.FLATDISCOUNT, TP.ALTRATE, TP.SNO, TP.BATCH, TP.EXPDATE,  MI.MENUCODE, MI.VAT, ISNULL(UOM.CONFACTOR,1),(TP.AltQty-TP.ALTQTY_IN), TP.IDIS
	) AS A ";
                        break;
                }
                var RefProdList = conn.Query<TrnProd>(SqlComm, new
                {
                    VCHRNO = Refno,
                    VoucherType = VCHRTYPE
                }, commandType: CT);
                TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>();
                // AMOUNT is rate times quantity. IDIS becomes INDDISCOUNT as a percentage of that
                // amount: rate 50, quantity 4 and discount 20 give 100 × 20 / 200 = 10, shown as
                // "10%". When the amount is zero, the stored IDIS is kept to avoid dividing by
                // zero.
                return RefProdList.Select(x => new TrnProd
                {
                    ISVAT = x.ISVAT,
                    BC = x.BC,
                    MCODE = x.MCODE,
                    UNIT = x.UNIT,
                    ITEMDESC = x.ITEMDESC,
                    Quantity = x.Quantity,
                    RATE = x.RATE,
                    PRATE = x.RATE,
                    MENUCODE = x.MENUCODE,
                    ALTUNIT = x.ALTUNIT,
                    REALRATE = x.REALRATE,
                    ALTRATE = x.ALTRATE,                    
                    WAREHOUSE = RefWHouse?.NAME ?? GlobalClass.CurWarehouse,
                    SNO = x.SNO,
                    BATCH = x.BATCH,
                    CONFACTOR = x.CONFACTOR,
                    EXPDATE = x.EXPDATE,AMOUNT= x.RATE * x.Quantity,
                    INDDISCOUNT = x.INDDISCOUNT,
                    FLATDISCOUNT = x.FLATDISCOUNT,
                    IDIS = (x.RATE * x.Quantity) != 0 ? ((100 * x.INDDISCOUNT) / (x.RATE * x.Quantity)).ToString() + "%" : x.IDIS,
                    GENERIC = (x.RATE * x.Quantity).ToString("#0.00")
                    
                });
            };
        }

        public void ExecuteSearchBillCommand(object obj)
        {
            // An empty prefix lists everything. Otherwise the filter joins the upper-cased prefix,
            // branch and fiscal year with hyphens, so "ab" becomes "AB-<branch>-<year>". With no
            // wildcard in it, LIKE matches only vouchers numbered exactly that.
            string FilterNo = string.IsNullOrEmpty(FrontPart) ? "%" : FrontPart.ToUpper() + "-" + Branch + "-" + PhiscalYear ;
            GetVchrList(FilterNo);
        }
        /// <summary>
        /// Loads at most 50 candidate reference vouchers for the current voucher type into
        /// VchrList, newest first by STAMP. VCHRNO is used as a LIKE pattern. Errors are shown as a
        /// message and leave VchrList as it was.
        /// </summary>
        public virtual void GetVchrList(string VCHRNO)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    var Query = string.Empty;
                    switch (TrnMainBaseModelObj.VoucherType)
                    {
                        case VoucherTypeEnum.BranchTransferIn:
                            // Lists only transfers addressed to this division in the current
                            // fiscal year that no INVMAIN row has yet referenced.
                            Query = @"SELECT TOP 50 BO.VCHRNO, BO.CHALANNO, BO.TRNDATE, BO.BSDATE, BO.TOTAMNT, BO.BILLTO, BO.BILLTOADD, BO.REFBILL,
                                    FROMDIV.NAME FROMDIVNAME, TODIV.NAME TODIVISIONNAME, BO.TRNTIME, BO.REMARKS    
                                    FROM TRNMAIN_BRANCH_OUT BO 
                                    LEFT JOIN DIVISION FROMDIV ON BO.BILLTO = FROMDIV.INITIAL 
                                    LEFT JOIN DIVISION TODIV ON BO.BILLTOADD = TODIV.INITIAL 
                                    LEFT JOIN INVMAIN I ON I.REFBILL = BO.VCHRNO                                   
                                    WHERE BO.BILLTOADD = @DIVISION AND I.VCHRNO IS NULL AND BO.VCHRNO LIKE @VCHRNO AND BO.PHISCALID = @PHISCALID
                                    ORDER BY BO.STAMP DESC";
                            break;
                        case VoucherTypeEnum.Purchase:                            
                            // Lists PI purchases of this division not yet used as a reference by
                            // any INVMAIN row.
                            Query = "SELECT TOP 50 P.VCHRNO, P.CHALANNO, P.TRNDATE, P.BSDATE, P.TOTAMNT, P.BILLTO, P.BILLTOADD, P.REFBILL, NULL FROMDIVNAME, NULL TODIVNAME, P.TRNTIME, P.REMARKS FROM PURMAIN P\r\n                                    LEFT JOIN INVMAIN I ON I.REFBILL = P.VCHRNO \r\n                                    WHERE P.VoucherType = 'PI' AND P.DIVISION = @DIVISION AND I.VCHRNO IS NULL AND P.VCHRNO LIKE @VCHRNO\r\n                                    ORDER BY P.STAMP DESC";
                            break;
                        case VoucherTypeEnum.RMD_Transfer:
                            // Lists TI and SI vouchers that no PURMAIN row has referenced yet.
                            Query = @"SELECT TOP 50 BO.VCHRNO, BO.CHALANNO, BO.TRNDATE, BO.BSDATE, BO.TOTAMNT, A.ACNAME FROMDIVNAME, BO.BILLTOADD, BO.REFBILL, BO.TRNTIME, BO.REMARKS
                                    FROM RMD_TRNMAINS BO
                                    LEFT JOIN RMD_ACLIST A ON BO.COMPANYID = A.ACCODE
                                    LEFT JOIN PURMAIN I ON I.REFBILL = BO.VCHRNO
                                    WHERE LEFT(BO.VCHRNO,2) IN('TI', 'SI') AND I.VCHRNO IS NULL  AND BO.VCHRNO LIKE @VCHRNO
                                    ORDER BY BO.STAMP DESC";
                            break;
                        case VoucherTypeEnum.CreditNote:                            
                            // Lists TI and SI sales invoices. Partly returned invoices remain
                            // listed, because LoadRefList works out what is still returnable.
                            Query = @"SELECT DISTINCT TOP 50 BO.VCHRNO, BO.CHALANNO, BO.TRNDATE, BO.BSDATE, BO.TOTAMNT, ISNULL(A.ACNAME, BO.BILLTO) FROMDIVNAME, BO.BILLTOADD, BO.REFBILL, 
                                    CONVERT(INT, RIGHT(BO.VNUM, LEN(BO.VNUM)- 2)) VNUM,BO.TRNTIME, BO.REMARKS ,BO.Stamp
                                    FROM TRNMAIN BO 
                                    LEFT JOIN RMD_ACLIST A ON BO.PARAC = A.ACID
                                    LEFT JOIN TRNMAIN I ON I.REFBILL = BO.VCHRNO                                   
                                    WHERE LEFT(BO.VCHRNO,2) IN ('TI','SI') AND BO.VCHRNO LIKE @VCHRNO 
                                    ORDER BY BO.Stamp desc
									--ORDER BY CONVERT(INT, RIGHT(BO.VNUM, LEN(BO.VNUM)- 2)) DESC";
                            break;
                        case VoucherTypeEnum.DebitNote:
                            // Lists PI purchase invoices of this division as debit note
                            // references.
                            Query = @"SELECT DISTINCT TOP 50  PU.VCHRNO, PU.CHALANNO, PU.TRNDATE, PU.BSDATE, PU.TOTAMNT, A.ACNAME FROMDIVNAME, PU.BILLTOADD, PU.BILLTO, PU.REFBILL,PU.PARAC,PU.TRNAC,A.VATNO,PU.Stamp
                                    FROM PURMAIN PU 
                                    LEFT JOIN RMD_ACLIST A ON PU.PARAC = A.ACID
                                    WHERE PU.VCHRNO LIKE @VCHRNO AND PU.VOUCHERTYPE ='PI' AND PU.DIVISION = @DIVISION  
                                    ORDER BY PU.Stamp desc
                                    --ORDER BY CONVERT(INT, RIGHT(PU.VNUM, LEN(PU.VNUM)- 2)) DESC";
                            break;
                    }
                    // All three parameters are supplied for every query, even when a query
                    // references only some of them.
                    VchrList = conn.Query<Refs>(Query, new
                    {
                        DIVISION = GlobalClass.DIVISION,
                        VCHRNO,                        
                        PHISCALID = GlobalClass.CurFiscalYear.PhiscalID,
                    }).ToObservableCollection();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message,
                     GlobalClass.AppName, MessageBoxButton.OK
                            , MessageBoxImage.Error);
            }

        }
        /// <summary>
        /// Checks the dialog quantities before import. When every line's Qty equals its Quantity it
        /// passes. Otherwise, branch transfer in with automatic variance adjustment asks the user
        /// to confirm, and credit and debit notes always pass because partial returns are expected.
        /// Every other case, including branch transfer in with that setting off, shows a warning
        /// and fails.
        /// </summary>
        public virtual bool ValidateRefDialog()
        {
            if(RefList.Any(x => x.Quantity != x.Qty))
            {
                bool isBranchTrf = TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.BranchTransferIn;
                bool isCN = TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.CreditNote;
                bool isDN = TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.DebitNote;
                if (isBranchTrf && GlobalSetting.AutoStockAdjustBranchTransferInVariance == 1)
                {
                    var ans = MessageBox.Show("Quantity above mentioned is not matching. The variance quantity will be adjusted in seperate voucher." +
                        "Do you want to procced?", GlobalClass.AppName, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    // A Yes answer falls through to the final return true.
                    if(ans == MessageBoxResult.No) { return false; }
                }
                else if (isCN || isDN)
                {
                    // Note quantities differ from the offered quantity by design, since Qty starts
                    // at zero.
                    return true;
                }
                else
                {
                    MessageBox.Show("Quantity above mentioned is not matching.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false; 
                }
            }
            return true;
        }
    }
}
