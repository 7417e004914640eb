/*
 * Lets the user pick a party and then pull that party's still-open lines from earlier vouchers
 * (orders, deliveries or goods-received notes) into a new voucher. The constructor stores the
 * voucher type and optional mode, which decide the grid headers, which columns show and which
 * party list is loaded. Setting Party runs the query chosen by type and mode into requiredList,
 * resets the grid collections and raises VoucherList. Setting SelectedVouchers copies the matching
 * rows into OrderedReferenceList as TrnProd lines. In STR advert mode, Party also loads
 * cost-center screens, and SelectedScreen, MCODE and Date re-query deliveries filtered by screen,
 * item and date. The checkbox commands set each line's QUANTITY2, and ValidList and WareHouseCheck
 * show a message and return false on bad input.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace POS.Controls.PartyWiseItemList
{
#pragma warning disable 659
    /// <summary>
    /// Most setters raise change notification by property name, and several also run database
    /// queries. Assigning Party, MCODE, Date, SelectedScreen or SelectedVouchers therefore reloads
    /// or refilters the grid as a side effect.
    /// </summary>
    internal class PartyWiseItemListViewModel : BaseViewModel
    {
        /// <summary>
        /// Column-level warehouse flag, set together with WarehouseVisibility for each voucher type
        /// in GetHeaderAndWVisibility.
        /// </summary>
        private bool _WareHouseColumnVisibility;
        public bool WareHouseColumnVisibility
        {
            get { return _WareHouseColumnVisibility; }
            set { _WareHouseColumnVisibility = value; OnPropertyChanged("WareHouseColumnVisibility"); }
        }
        private bool _PRateVisibility;
        public bool PRateVisibility
        {
            get { return _PRateVisibility; }
            set { _PRateVisibility = value; OnPropertyChanged("PRateVisibility"); }
        }
        
        /// <summary>
        /// Starts as true. Only the TaxInvoice and PurchaseInvoice branches of
        /// GetHeaderAndWVisibility recompute it, so every other voucher type keeps rates locked.
        /// </summary>
        private bool _DisableRateChange = true;
        public bool DisableRateChange
        {
            get { return _DisableRateChange; }
            set { _DisableRateChange = value; OnPropertyChanged("DisableRateChange"); }
        }

        private bool _QuantityEditingDenied;
        public bool QuantityEditingDenied
        {
            get { return _QuantityEditingDenied; }
            set { _QuantityEditingDenied = value; OnPropertyChanged("QuantityEditingDenied"); }
        }

        /// <summary>
        /// WareHouseCheck reads this flag: when it is true, a WareHouse must be chosen before the
        /// list is accepted.
        /// </summary>
        private bool _WarehouseVisibility;
        public bool WarehouseVisibility
        {
            get { return _WarehouseVisibility; }
            set { _WarehouseVisibility = value; OnPropertyChanged("WarehouseVisibility"); }
        }

        private string _Header1;
        public string Header1
        {
            get { return _Header1; }
            set { _Header1 = value; OnPropertyChanged("Header1"); }
        }

        private string _Header2;
        public string Header2
        {
            get { return _Header2; }
            set { _Header2 = value; OnPropertyChanged("Header2"); }
        }

        private string _WareHouse;
        public string WareHouse
        {
            get { return _WareHouse; }
            set { _WareHouse = value; OnPropertyChanged("WareHouse"); }
        }

        private string _Party;
        public string Party
        {
            get { return _Party; }
            // Order matters here. The value is stored first, because checkPartyWiseItemList and
            // STR_FilterScreens both use it. The source rows are then reloaded, which also empties
            // the grid. The bool returned by checkPartyWiseItemList is not used; on failure it has
            // already shown a message.
            set
            {
                _Party = value;
                OnPropertyChanged("Party");
                checkPartyWiseItemList(Party);
                if (CompanyWiseSetting.EnableSTRAdvertMode)
                {
                    ScreenList = STR_FilterScreens(value);
                }
            }
        }


        private string _MCODE;
        public string MCODE
        {
            get { return _MCODE; }
            // Re-queries deliveries whenever it is set, using the value as a LIKE pattern on item
            // code. This happens whether or not STR advert mode is on.
            set { _MCODE = value; OnPropertyChanged("MCODE"); STR_FilterItemsByBrand(); }
        }
        /// <summary>
        /// Defaults to today. Setting it re-runs the delivery query, which keeps deliveries dated
        /// on or before this value.
        /// </summary>
        DateTime _Date = DateTime.Today;
        public DateTime Date
        {
            get { return _Date; }
            set { _Date = value; OnPropertyChanged("Date"); STR_FilterItemsByDate(); }
        }


        private ObservableCollection<TAcList> _PartyList;
        public ObservableCollection<TAcList> PartyList
        {
            get { return _PartyList; }
            set { _PartyList = value; OnPropertyChanged("WarehouseList"); }
        }
        /// <summary>
        /// Holds one row per distinct DESCA and MCODE pair of requiredList; STR_FilterItems builds
        /// it.
        /// </summary>
        private ObservableCollection<object> _BrandWiseList;

        public ObservableCollection<object> BrandWiseList
        {
            get { return _BrandWiseList; }
            set { _BrandWiseList = value; OnPropertyChanged("BrandWiseList"); }
        }

        /// <summary>
        /// Distinct non-null cost centers of the party's open deliveries. It is only filled in STR
        /// advert mode.
        /// </summary>
        private IEnumerable<string> _ScreenList;
        public IEnumerable<string> ScreenList
        {
            get { return _ScreenList; }
            set { _ScreenList = value; OnPropertyChanged("ScreenList"); }
        }


        private string _SelectedScreen;
        public string SelectedScreen
        {
            get { return _SelectedScreen; }
            set
            {
                _SelectedScreen = value;
                OnPropertyChanged("SelectedScreen");
                STR_FilterItems();
            }
        }




        /// <summary>
        /// Rows shown in the grid. The collection stays null until a party is first set, which is
        /// why the filters use ?. on it. After that, each party load replaces it with an empty
        /// collection, and each filter clears and refills it.
        /// </summary>
        private ObservableCollection<TrnProd> _OrderedReferenceList;

        public ObservableCollection<TrnProd> OrderedReferenceList
        {
            get { return _OrderedReferenceList; }
            set { _OrderedReferenceList = value; OnPropertyChanged("OrderedReferenceList"); }
        }
        /// <summary>
        /// Raw rows from the last party query. For the queries here these are Dapper rows read
        /// through dynamic member access. The list starts empty in the constructor so VoucherList
        /// can be read before any party is chosen.
        /// </summary>
        public ObservableCollection<dynamic> requiredList;

        /// <summary>
        /// Rebuilt on every read, with each distinct voucher number serving as both key and value.
        /// Distinct runs first, so ToDictionary never sees a duplicate key. For example, rows with
        /// numbers A, A and B give {A:A, B:B}.
        /// </summary>
        public Dictionary<string, string> VoucherList => requiredList.Select(x => x.VCHRNO).Distinct().ToDictionary(x => (string)x, x => (string)x);
        public VoucherTypeEnum VOUCHAR;
        /// <summary>
        /// Any non-null value, even an empty string, selects the order-based source for TaxInvoice
        /// and PurchaseInvoice in GetHeaderAndWVisibility and checkPartyWiseItemList. GetPartyList,
        /// by contrast, tests it with IsNullOrEmpty.
        /// </summary>
        private string MODE;

        private string _SelectedVouchers;
        public string SelectedVouchers
        {
            get { return _SelectedVouchers; }
            // A row is kept when its VCHRNO occurs anywhere inside this string, because
            // FilterItems uses substring Contains. Several voucher numbers can therefore be joined
            // into one value.
            set
            {
                _SelectedVouchers = value;
                OnPropertyChanged("SelectedVouchers");
                FilterItems();
            }
        }

        public RelayCommand checkBoxCommand { get; set; }
        /// <summary>
        /// A new command instance is created on each read of the property.
        /// </summary>
        public RelayCommand CheckAllCommand => new RelayCommand(CheckAll);

        private bool _DiscountColumnVisibility;
        public bool DiscountColumnVisibility
        {
            get { return _DiscountColumnVisibility; }
            set
            {
                _DiscountColumnVisibility = value;
                OnPropertyChanged("DiscountColumnVisibility");
            }
        }

        public decimal TOTALFLATDISCOUNT { get; set; }
        /// <summary>
        /// Set by FilterItems to the PRESCRIBEBY value of the last matched row, or "" when that
        /// value is null.
        /// </summary>
        public string PRESCRIBEBY { get; set; }

        /// <summary>
        /// VOUCHAR and MODE must be assigned first, since both GetHeaderAndWVisibility and
        /// GetPartyList branch on them.
        /// </summary>
        public PartyWiseItemListViewModel(VoucherTypeEnum V, string mode = null)
        {
            this.VOUCHAR = V;
            this.MODE = mode;
            GetHeaderAndWVisibility();
            checkBoxCommand = new RelayCommand(ExecutecheckBoxCommand);
            this.requiredList = new ObservableCollection<object>();
            GetPartyList();
        }

        /// <summary>
        /// By default, lists active accounts whose ACID starts with 'PA' and whose TYPE is 'A',
        /// sorted by name. For a TaxInvoice with a non-empty MODE, it lists only accounts with an
        /// open sales order. Such an order has a 'SO' number and STATUS other than 10. It also has
        /// a line whose quantity exceeds the summed quantity of transactions whose REFORDBILL
        /// points to it for that item. For example, ordered 10 and invoiced 4 leaves 6, so the
        /// party is listed; invoiced 10 excludes it. That query has no ORDER BY.
        /// </summary>
        private void GetPartyList()
        {
            string sql = @"SELECT ACID, ACNAME FROM RMD_ACLIST A WHERE LEFT(A.ACID,2) = 'PA' AND A.TYPE = 'A' " + StaticCollection.accountActiveCondition + @" ORDER BY ACNAME";
            if (VOUCHAR == VoucherTypeEnum.TaxInvoice && !string.IsNullOrEmpty(MODE))
            {
                sql = @"SELECT distinct AC.ACID, AC.ACNAME, AC.ACCODE, AC.VATNO FROM RMD_ACLIST AC 
JOIN
(
	SELECT DISTINCT OM.TRNAC FROM rmd_ordermain OM WITH (NOLOCK)
	JOIN RMD_ORDERPROD OP WITH (NOLOCK) ON OM.VCHRNO = OP.VCHRNO 
	LEFT JOIN
	(
		SELECT TM.REFORDBILL, TP.MCODE, SUM(TP.Quantity) Quantity FROM RMD_TRNMAIN TM WITH (NOLOCK)  
		JOIN RMD_TRNPROD TP WITH (NOLOCK) ON TM.VCHRNO = TP.VCHRNO 
		GROUP BY TM.REFORDBILL, TP.MCODE
	) T ON OM.VCHRNO = T.REFORDBILL AND OP.MCODE = T.MCODE 
	WHERE OM.VCHRNO LIKE 'SO%'AND OP.QUANTITY - isnull(T.Quantity, 0) > 0 AND OM.[STATUS] <> 10
) O ON AC.ACID = O.TRNAC";
            }
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                PartyList = con.Query<TAcList>(sql).ToObservableCollection();
            }
        }

        /// <summary>
        /// Header1 labels the source quantity and Header2 the quantity being taken now. Voucher
        /// types without a case keep the defaults: null headers and false flags.
        /// </summary>
        private void GetHeaderAndWVisibility()
        {
            switch (VOUCHAR)
            {
                case VoucherTypeEnum.OrderDelivery:
                    Header1 = "Ordered Qty";
                    Header2 = "Delivered Qty";
                    WarehouseVisibility = true;
                    WareHouseColumnVisibility = false;
                    break;
                case VoucherTypeEnum.DeliveryReturn:
                    Header1 = "Delivered Qty";
                    Header2 = "Return Qty";
                    WarehouseVisibility = false;
                    WareHouseColumnVisibility = true;
                    break;
                case VoucherTypeEnum.TaxInvoice:
                    if (MODE != null)
                    {
                        Header1 = "Ordered Qty";
                        Header2 = "Sold Qty";
                        WarehouseVisibility = true;
                        WareHouseColumnVisibility = false;
                    }
                    else
                    {
                        Header1 = "Delivered Qty";
                        Header2 = "Sold Qty";
                        WarehouseVisibility = false;
                        WareHouseColumnVisibility = true;
                    }
                    // Rates can be edited only when the EnableRateChangeInPODelProcessing setting
                    // is non-zero.
                    DisableRateChange = GlobalSetting.EnableRateChangeInPODelProcessing == 0;
                    break;
                case VoucherTypeEnum.GoodsReceivedPO:
                    Header1 = "Ordered Qty";
                    Header2 = "Received Qty";
                    WarehouseVisibility = true;
                    WareHouseColumnVisibility = false;
                    DiscountColumnVisibility = true;
                    break;
                case VoucherTypeEnum.PurchaseInvoice:
                    if (MODE != null)
                    {
                        Header1 = "Ordered Qty";
                        Header2 = "Purchased Qty";
                        WarehouseVisibility = true;
                        WareHouseColumnVisibility = false;
                        DiscountColumnVisibility = true;
                    }
                    else
                    {
                        Header1 = "Received Qty";
                        Header2 = "Purchased Qty";
                        WarehouseVisibility = false;
                        WareHouseColumnVisibility = true;
                    }
                    PRateVisibility = true;
                    // Rates stay locked only when the setting is 0 and the user's PRATEEDIT right
                    // is not "1". The user's rights must contain a PRATEEDIT entry, because
                    // FirstOrDefault returns null otherwise and reading value then throws.
                    DisableRateChange = GlobalSetting.EnableRateChangeInPODelProcessing == 0 && ((UserProfile)GlobalClass.CurUser).userRights.FirstOrDefault(x => x.right == "PRATEEDIT").value != "1";
                    break;
                case VoucherTypeEnum.PurchaseReturn:
                    Header1 = "Purchased Qty";
                    Header2 = "Return Qty";
                    WarehouseVisibility = true;
                    WareHouseColumnVisibility = true;
                    break;
                case VoucherTypeEnum.SalesInvoice:
                    Header1 = "Sold Qty";
                    Header2 = "Return Qty";
                    WarehouseVisibility = true;
                    WareHouseColumnVisibility = true;
                    break;
                case VoucherTypeEnum.SalesReturn:
                    Header1 = "Purchased Qty";
                    Header2 = "Return Qty";
                    WarehouseVisibility = true;
                    WareHouseColumnVisibility = true;
                    break;
                case VoucherTypeEnum.CreditNote:
                    Header1 = "Sold Qty";
                    Header2 = "Return Qty";
                    WarehouseVisibility = true;
                    WareHouseColumnVisibility = true;
                    break;
            }
        }

        /// <summary>
        /// Picks the source query by voucher type and mode. PurchaseReturn, SalesInvoice,
        /// SalesReturn and CreditNote have no case, so requiredList keeps its previous rows. If a
        /// query throws, the message is shown and false is returned. In that case the grid
        /// collections are not reset.
        /// </summary>
        public bool checkPartyWiseItemList(string party)
        {
            try
            {
                switch (VOUCHAR)
                {
                    case VoucherTypeEnum.OrderDelivery:
                        requiredList = GetSalesOrderListForDelivery(party);
                        break;
                    case VoucherTypeEnum.DeliveryReturn:
                        requiredList = GetDeliveryListForDeliveryReturn(party, VOUCHAR);
                        break;
                    case VoucherTypeEnum.TaxInvoice:
                        if (MODE != null)
                        {
                            requiredList = GetSalesOrderListForTaxInvoice(party);
                        }
                        else
                        {
                            requiredList = GetDeliveryListForDeliveryReturn(party, VOUCHAR);
                        }
                        break;
                    case VoucherTypeEnum.GoodsReceivedPO:
                        requiredList = GetPurchaseOrderListForGoodsReceivedNode(party);
                        break;
                    case VoucherTypeEnum.PurchaseInvoice:
                        if (MODE != null)
                        {
                            requiredList = GetPurchaseOrderListForPurchase(party);
                        }
                        else
                        {
                            requiredList = GetGoodsReceivedNodeListForPurchase(party, VoucherTypeEnum.GoodsReceivedPO);
                        }
                        break;
                }
                // Fresh empty collections drop the previous party's rows. From then on, the ?. in
                // the filter methods no longer skips adding rows.
                OrderedReferenceList = new ObservableCollection<TrnProd>();
                BrandWiseList = new ObservableCollection<object>();
                // VoucherList is computed, so its change must be raised by hand after requiredList
                // is replaced.
                OnPropertyChanged("VoucherList");
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// With a null or empty selection, the grid stays empty. Otherwise each matching source row
        /// becomes one TrnProd line, and PRESCRIBEBY ends up holding the value from the last
        /// matched row.
        /// </summary>
        private void FilterItems()
        {
            OrderedReferenceList?.Clear();
            if (!string.IsNullOrEmpty(SelectedVouchers))
            {
                foreach (var l in requiredList.Where(x => SelectedVouchers.Contains(x.VCHRNO)))
                {
                    OrderedReferenceList?.Add(GetTrnProd(l));
                    PRESCRIBEBY = l.PRESCRIBEBY ?? "";
                }
            }
        }

        /// <summary>
        /// Opens its own connection for each call. GetTrnProd calls it once per row, so 20 rows
        /// cost 20 round trips. An item counts as VAT only when its VAT column equals exactly 1.
        /// </summary>
        public bool CheckIsVatItem(string item)
        {
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                return con.ExecuteScalar<int>("select VAT from menuitem where mcode = @item", new { item }) == 1;
            }
        }

        /// <summary>
        /// The argument must be a boolean, or the cast throws. Passing false changes nothing: rows
        /// are not unchecked. Each row checked here is routed through ExecutecheckBoxCommand so it
        /// takes its full quantity.
        /// </summary>
        private void CheckAll(object obj)
        {
            foreach (var item in OrderedReferenceList)
            {
                if ((bool)obj) { item.RowChecked = true; ExecutecheckBoxCommand(item); }
            }
        }
        /// <summary>
        /// QUANTITY2 is the quantity taken into the new voucher. A checked row takes its whole
        /// remaining Quantity, for example 6 gives 6. An unchecked row takes 0. Null or non-TrnProd
        /// arguments are ignored.
        /// </summary>
        private void ExecutecheckBoxCommand(object obj)
        {
            if (obj == null)
                return;
            TrnProd trn = obj as TrnProd;
            if (trn == null)
                return;
            if (trn.RowChecked)
                trn.QUANTITY2 = trn.Quantity;
            else
                trn.QUANTITY2 = 0;
            return;
        }

        /// <summary>
        /// Stops at the first failing row and shows one message. The expiry check applies only to
        /// checked rows on GoodsReceivedPO whose EXPORT is 1; EXPORT comes from the item's
        /// REQEXPDATE in the purchase-order query. The quantity and discount checks run on every
        /// row, checked or not.
        /// </summary>
        public bool ValidList()
        {
            foreach (var item in OrderedReferenceList)
            {
                if (item.RowChecked && VOUCHAR == VoucherTypeEnum.GoodsReceivedPO && item.EXPORT == 1)
                {
                    if (!item.EXPDATE.HasValue)
                    {
                        MessageBox.Show("Invalid Expiry date in " + item.ITEMDESC);
                        return false;
                    }
                }
                // QUANTITY2 must lie between 0 and the remaining Quantity. For example, with
                // Quantity 6, a QUANTITY2 of 7 fails.
                if (item.QUANTITY2 > item.Quantity || item.QUANTITY2 < 0)
                {
                    MessageBox.Show("Invalid Quantity in " + item.ITEMDESC);
                    return false;
                }
                if (item.DiscountByPercent > 100 || item.DiscountByPercent < 0)
                {
                    MessageBox.Show("Discount must be with in 100% ");
                    return false;
                }
                // The amount discount may not exceed the line value. For example, QUANTITY2 4 at
                // RATE 25 is worth 100, so a discount of 120 fails.
                if (item.DiscountByAmt > (item.QUANTITY2 * item.RATE))
                {
                    MessageBox.Show("Discount Amount is greater than total amount.");
                    return false;
                }
            }
            return true;
        }
        public bool WareHouseCheck()
        {
            if (WarehouseVisibility)
            {
                if (string.IsNullOrEmpty(WareHouse))
                {
                    MessageBox.Show("Please Choose the Warehouse");
                    return false;
                }
                else
                    return true;
            }

            else return true;
        }
        #region Querries
        /// <summary>
        /// Remaining quantity is the order line's REALQTY minus REALQTY_IN, plus returned quantity,
        /// minus delivered quantity. Deliveries are 'DL' rows whose INVOICENO is the order number;
        /// returns are 'DR' rows whose INVOICENO is one of those deliveries. For example, ordered
        /// 10, delivered 7 and returned 2 leaves 5. Only lines with a positive remainder are kept.
        /// RATE is taken from REALRATE. When INDDISCOUNTRATE is 0 or null, it is derived as
        /// INDDISCOUNT/AMOUNT*100. WAREHOUSE is returned as NULL.
        /// </summary>
        private ObservableCollection<object> GetSalesOrderListForDelivery(string customer)
        {
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                return new ObservableCollection<object>(con.Query<object>(@"SELECT VCHRNO,TRNAC,MCODE,BARCODE,DESCA,MENUCODE ,REALRATE RATE,ALTRATE,ALTUNIT,CONFACTOR, UNIT,((SALESORDEREDQTY+DELIVEREDRETURNEDQTY)-DELIVEREDQTY) REMAININGQTY,NULL WAREHOUSE,REMARKS,ISNULL(INDDISCOUNTRATE,0) INDDISCOUNTRATE,ISNULL(FLATDISCOUNT,0) FLATDISCOUNT,ISNULL(TOTALFLATDISCOUNT,0)TOTALFLATDISCOUNT,INDDISCOUNT,DELIVEREDRETURNEDQTY FROM	
(
	SELECT OP.VCHRNO,OM.TRNAC,OP.MCODE,OP.BC BARCODE,MI.DESCA,MI.MENUCODE,OP.REALRATE, OP.ALTRATE, OP.ALTUNIT,OP.UNIT,(OP.REALQTY-OP.REALQTY_IN) SALESORDEREDQTY,sum(ISNULL(TP_DL.REALQTY,0)-ISNULL(TP_DL.REALQTY_IN,0)) DELIVEREDQTY, ISNULL(TPS.CONFACTOR,1) CONFACTOR,OM.REMARKS, IIF(OP.INDDISCOUNTRATE = 0 OR OP.INDDISCOUNTRATE IS NULL,(OP.INDDISCOUNT/OP.AMOUNT)*100,OP.INDDISCOUNTRATE ) INDDISCOUNTRATE,OP.FLATDISCOUNT, OM.TOTALFLATDISCOUNT,OP.INDDISCOUNT,SUM(ISNULL(TP_DR.REALQTY_IN,0)) DELIVEREDRETURNEDQTY
	FROM RMD_ORDERMAIN OM 		
	INNER JOIN RMD_ORDERPROD OP ON OM.VCHRNO=OP.VCHRNO AND OM.DIVISION=OP.DIVISION AND OM.PhiscalID=OP.PhiscalID	 
	LEFT JOIN MENUITEM MI ON OP.MCODE=MI.MCODE	 
	LEFT JOIN RMD_TRNPROD_STATUS TPS ON OM.VCHRNO = TPS.VCHRNO AND OM.DIVISION = TPS.DIVISION AND OM.PhiscalID = TPS.PhiscalID AND OP.MCODE = TPS.MCODE AND OP.SNO = TPS.SNO
    LEFT JOIN
	(
		SELECT * FROM RMD_TRNPROD WHERE VCHRNO LIKE 'DL%' AND (ISNULL(REALQTY,0)-ISNULL(REALQTY_IN,0))>=0
	) TP_DL ON OP.MCODE=TP_DL.MCODE AND OP.VCHRNO=TP_DL.INVOICENO AND OP.DIVISION=TP_DL.DIVISION 		 
	LEFT JOIN
	(
		SELECT * FROM RMD_TRNPROD WHERE VCHRNO LIKE 'DR%' AND (ISNULL(REALQTY_IN,0)-ISNULL(REALQTY,0))>=0
	) TP_DR ON TP_DL.MCODE=TP_DR.MCODE AND TP_DR.INVOICENO =TP_DL.VCHRNO AND TP_DL.DIVISION=TP_DR.DIVISION 	
	WHERE OM.VCHRNO LIKE 'SO%' AND OM.TRNAC= @customer
	GROUP BY OP.VCHRNO,OM.TRNAC,OP.MCODE,OP.BC,MI.DESCA,MI.MENUCODE,OP.REALRATE, OP.ALTRATE, OP.ALTUNIT, OP.UNIT,(OP.REALQTY-OP.REALQTY_IN),TPS.CONFACTOR,OM.REMARKS,OP.INDDISCOUNT, OP.AMOUNT,OP.INDDISCOUNTRATE, OP.FLATDISCOUNT, OM.TOTALFLATDISCOUNT,OP.INDDISCOUNT
) AS A WHERE ((SALESORDEREDQTY+DELIVEREDRETURNEDQTY)-DELIVEREDQTY)>0", new { customer }));
            }
        }
        /// <summary>
        /// Used both for DeliveryReturn and for TaxInvoice without a mode. It starts from 'DL'
        /// lines with outstanding real quantity and sums their alternate quantity. It then
        /// subtracts delivery returns ('DR'), invoices ('TI') and sales returns or credit notes
        /// ('SR', 'CN') that reference the delivery by INVOICENO. Matching is on item, division and
        /// barcode, with a null barcode treated as ''. For example, delivered 8, invoiced 3 and
        /// returned 1 leaves 4. The HAVING test uses real quantities, while REMAININGQTY uses
        /// alternate ones.
        /// </summary>
        private ObservableCollection<object> GetDeliveryListForDeliveryReturn(string customer, VoucherTypeEnum vchrtype)
        {

            string tableprefixMain = TransactionTableResolver.GetPrimaryMain(vchrtype);
            string tableprefixProd = TransactionTableResolver.GetPrimaryProd(vchrtype);

            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                return new ObservableCollection<object>(con.Query<object>(@"SELECT A.VCHRNO, A.TRNAC, A.MCODE, A.BARCODE, A.DESCA, A.MENUCODE, A.RATE, A.CONFACTOR, A.ALTRATE, A.ALTUNIT, A.REALRATE, A.UNIT, A.DELIVEREDQTY, A.INDDISCOUNTRATE, SUM(ISNULL(TP_DR.ALTQTY_IN,0)) RETURNQTY, SUM(ISNULL(TP_SR.ALTQTY_IN,0)) SRETURNQTY,
SUM(ISNULL(TP_TI.REALQTY,0)) SOLDQTY, A.DELIVEREDQTY - SUM(ISNULL(TP_DR.ALTQTY_IN,0)) - SUM(ISNULL(TP_TI.AltQty,0)) - SUM(ISNULL(TP_SR.ALTQTY_IN,0)) REMAININGQTY, A.WAREHOUSE,A.REMARKS, A.TOTALFLATDISCOUNT,A.FLATDISCOUNT,A.INDDISCOUNT,A.PRESCRIBEBY FROM
(
	SELECT TM.DIVISION, TM.PhiscalID, TM.VCHRNO, TM.TRNAC, TP.MCODE, TP.BC BARCODE, MI.DESCA, MI.MENUCODE, TP.RATE, ISNULL(TPS.CONFACTOR,1) CONFACTOR, TP.ALTRATE, TP.REALRATE, TP.ALTUNIT, TP.UNIT, SUM(TP.AltQty) DELIVEREDQTY,TP.WAREHOUSE, TP.INDDISCOUNT/IIF(TP.AMOUNT=0,1,TP.AMOUNT) * 100 INDDISCOUNTRATE,TM.REMARKS, TM.TOTALFLATDISCOUNT,TP.FLATDISCOUNT,TP.INDDISCOUNT,TM.PRESCRIBEBY FROM RMD_TRNMAIN TM 
	INNER JOIN RMD_TRNPROD TP ON TM.VCHRNO=TP.VCHRNO AND TM.DIVISION=TP.DIVISION AND TM.PhiscalID=TP.PhiscalID 
	LEFT JOIN RMD_TRNPROD_STATUS TPS ON TM.VCHRNO = TPS.VCHRNO AND TP.MCODE = TPS.MCODE AND ISNULL(TP.BC,'') = ISNULL(TPS.BC, '') AND TP.SNO = TPS.SNO
	LEFT JOIN MENUITEM MI ON TP.MCODE=MI.MCODE WHERE TM.VoucherType LIKE 'DL' AND (TP.REALQTY-TP.REALQTY_IN)>0 
	GROUP BY TM.DIVISION,TM.PhiscalID,TM.VCHRNO,TM.TRNAC,TP.MCODE,TP.BC,MI.DESCA,MI.MENUCODE,TP.REALRATE, TP.ALTUNIT,TP.WAREHOUSE, TP.RATE, TP.UNIT, TPS.CONFACTOR, TP.ALTRATE, TP.ALTUNIT, TP.INDDISCOUNT, TP.AMOUNT ,TM.REMARKS, TM.TOTALFLATDISCOUNT,TP.FLATDISCOUNT,TP.INDDISCOUNT,TM.PRESCRIBEBY
) AS A LEFT JOIN 
(
	SELECT * FROM RMD_TRNPROD WHERE VoucherType = 'DR' AND ISNULL(REALQTY_IN,0)>0
) TP_DR ON A.MCODE=TP_DR.MCODE AND A.VCHRNO=TP_DR.INVOICENO AND A.DIVISION=TP_DR.DIVISION AND COALESCE(A.BARCODE,'') = COALESCE(TP_DR.BC,'')
LEFT JOIN 
(
	SELECT * FROM RMD_TRNPROD WHERE VOUCHERTYPE = 'TI' AND ISNULL(REALQTY,0)>0
) TP_TI ON A.MCODE=TP_TI.MCODE AND A.VCHRNO=TP_TI.INVOICENO AND A.DIVISION=TP_TI.DIVISION  AND COALESCE(A.BARCODE,'') = COALESCE(TP_TI.BC,'')
LEFT JOIN 
(
	SELECT * FROM RMD_TRNPROD WHERE VOUCHERTYPE IN ('SR', 'CN') AND ISNULL(REALQTY_IN,0)>0
) TP_SR ON A.MCODE=TP_SR.MCODE AND A.VCHRNO=TP_SR.INVOICENO AND A.DIVISION=TP_SR.DIVISION  AND COALESCE(A.BARCODE,'') = COALESCE(TP_SR.BC,'')
WHERE A.TRNAC=@customer  GROUP BY A.VCHRNO,A.TRNAC,A.MCODE,A.BARCODE,A.DESCA,A.MENUCODE,A.REALRATE,A.ALTUNIT,A.DELIVEREDQTY,A.WAREHOUSE, A.RATE, A.UNIT, A.CONFACTOR, A.ALTRATE, A.IndDiscountRate, A.REMARKS, A.TOTALFLATDISCOUNT,A.FLATDISCOUNT,A.INDDISCOUNT,A.PRESCRIBEBY
HAVING DELIVEREDQTY > SUM(ISNULL(TP_TI.REALQTY,0)) + SUM(ISNULL(TP_SR.REALQTY_IN,0)) + SUM(ISNULL(TP_DR.REALQTY_IN,0))", new { customer }));
            }
        }
        /// <summary>
        /// Starts from 'GR' lines of the current fiscal year with outstanding real quantity, taking
        /// received quantity as ALTQTY_IN minus ALTQTY. From this it subtracts purchase invoices
        /// ('PI') that reference the note by INVOICENO with the same item, barcode, alternate unit
        /// and division. For example, received 12 and invoiced 5 leaves 7. PURCHASERETURNQTY from
        /// 'DN' and 'PR' rows is reported but not subtracted.
        /// </summary>
        private ObservableCollection<object> GetGoodsReceivedNodeListForPurchase(string supplier, VoucherTypeEnum vchrtype)
        {
            string tableprefixMain = TransactionTableResolver.GetPrimaryMain(vchrtype);
            string tableprefixProd = TransactionTableResolver.GetPrimaryProd(vchrtype);

            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                string sql = @"SELECT A.VCHRNO, A.TRNAC, A.MCODE, A.BARCODE, A.DESCA, A.MENUCODE, A.RATE,  CONFACTOR, A.ALTRATE, A.ALTUNIT, A.REALRATE, A.UNIT, A.GOODSRECEIVEDQTY, SUM(ISNULL(TP_PI.ALTQTY_IN,0)) PURCHASEDQTY,
SUM(ISNULL(TP_DN.ALTQTY, 0))  PURCHASERETURNQTY, A.GOODSRECEIVEDQTY - SUM(ISNULL(TP_PI.ALTQTY_IN,0)) REMAININGQTY, A.WAREHOUSE FROM
(
    SELECT TM.DIVISION, TM.PhiscalID, TM.VCHRNO, TM.TRNAC, TP.MCODE, TP.BC BARCODE, MI.DESCA, MI.MENUCODE, TP.RATE, ISNULL(TPS.CONFACTOR,1) CONFACTOR, TP.ALTRATE, TP.REALRATE, TP.ALTUNIT, TP.UNIT, SUM(TP.ALTQTY_IN-TP.ALTQTY) GOODSRECEIVEDQTY, TP.WAREHOUSE
    FROM GRNMAIN TM INNER JOIN GRNPROD TP ON TM.VCHRNO = TP.VCHRNO AND TM.DIVISION = TP.DIVISION AND TM.PhiscalID = TP.PhiscalID
	LEFT JOIN RMD_TRNPROD_STATUS TPS ON TM.VCHRNO = TPS.VCHRNO AND TP.MCODE = TPS.MCODE AND ISNULL(TP.BC,'') = ISNULL(TPS.BC,'') AND TP.SNO = TPS.SNO
    JOIN MENUITEM MI ON TP.MCODE = MI.MCODE
    WHERE TM.VOUCHERTYPE = 'GR' AND(TP.REALQTY_IN - TP.REALQTY) > 0 AND TM.PHISCALID = @PHISCALID
    GROUP BY TM.DIVISION,TM.PhiscalID,TM.VCHRNO,TM.TRNAC,TP.MCODE,TP.BC,MI.DESCA,MI.MENUCODE,TP.REALRATE, TP.ALTUNIT,TP.WAREHOUSE, TP.RATE, TP.UNIT, TPS.CONFACTOR, TP.ALTRATE, TP.ALTUNIT
) AS A
LEFT JOIN
(
    SELECT* FROM PURPROD WHERE VOUCHERTYPE = 'PI' AND(ISNULL(ALTQTY_IN, 0)) >= 0
) TP_PI ON A.MCODE = TP_PI.MCODE AND ISNULL(A.BARCODE, '') = ISNULL(TP_PI.BC,'') AND A.ALTUNIT = TP_PI.ALTUNIT AND A.VCHRNO = TP_PI.INVOICENO AND A.DIVISION = TP_PI.DIVISION
LEFT JOIN
(
    SELECT* FROM PURPROD WHERE VOUCHERTYPE IN ('DN', 'PR') AND(ISNULL(ALTQTY, 0)) >= 0
) TP_DN ON A.MCODE = TP_DN.MCODE AND ISNULL(A.BARCODE, '') = ISNULL(TP_DN.BC,'') AND A.ALTUNIT = TP_DN.ALTUNIT AND A.VCHRNO = TP_DN.INVOICENO AND A.DIVISION = TP_DN.DIVISION
   
WHERE A.TRNAC = @supplier GROUP BY A.VCHRNO,A.TRNAC,A.MCODE,A.BARCODE,A.DESCA,A.MENUCODE,A.REALRATE,A.ALTUNIT,A.GOODSRECEIVEDQTY,A.WAREHOUSE, A.RATE, A.UNIT, A.CONFACTOR, A.ALTRATE
HAVING GOODSRECEIVEDQTY > SUM(ISNULL(TP_PI.REALQTY_IN,0))";


                // The anonymous member PhiscalID supplies the @PHISCALID parameter.
                return new ObservableCollection<object>(con.Query<object>(sql, new { supplier, GlobalClass.CurFiscalYear.PhiscalID }));
            }
        }
        /// <summary>
        /// Lists order lines of the supplier in the current DIVISION. Orders whose EXPDATE is
        /// before today are skipped; a null EXPDATE counts as today and so is kept. This query has
        /// no voucher-number prefix filter. REMAININGQTY is ordered ALTQTY_IN minus the summed
        /// REALQTY_IN of goods-received lines pointing at the order. The HAVING test uses their
        /// ALTQTY_IN instead. EXPORT carries the item's REQEXPDATE into ValidList.
        /// </summary>
        private ObservableCollection<object> GetPurchaseOrderListForGoodsReceivedNode(string supplier)
        {
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                string sql = @"
                SELECT OM.VCHRNO, OM.TRNAC, OP.MCODE, OP.BC BARCODE, MI.DESCA, MI.MENUCODE, OP.RATE, ISNULL(TPS.CONFACTOR, 1) CONFACTOR, OP.ALTRATE, OP.ALTUNIT, OP.REALRATE, OP.UNIT, 
                OP.ALTQTY_IN PURCHASEORDEREDQTY, SUM(ISNULL(TP_GR.REALQTY_IN,0)) GOODSRECEIVEDQTY, OP.ALTQTY_IN - SUM(ISNULL(TP_GR.REALQTY_IN,0)) REMAININGQTY, NULL WAREHOUSE, MI.REQEXPDATE EXPORT 
	            FROM RMD_ORDERMAIN OM 	
	            INNER JOIN RMD_ORDERPROD OP ON OM.VCHRNO=OP.VCHRNO AND OM.DIVISION=OP.DIVISION AND OM.PhiscalID=OP.PhiscalID
                LEFT JOIN RMD_TRNPROD_STATUS TPS ON OM.VCHRNO = TPS.VCHRNO AND OM.DIVISION = TPS.DIVISION AND OM.PhiscalID = TPS.PhiscalID AND OP.MCODE = TPS.MCODE AND OP.SNO = TPS.SNO
	            LEFT JOIN MENUITEM MI ON OP.MCODE=MI.MCODE
	            LEFT JOIN 
	            (
		            SELECT * FROM GRNPROD WHERE (ISNULL(ALTQTY_IN,0))>=0
	            ) TP_GR	   ON OP.MCODE = TP_GR.MCODE AND ISNULL(OP.BC, '') = ISNULL(TP_GR.BC, '') AND OP.ALTUNIT = TP_GR.ALTUNIT AND OP.VCHRNO = TP_GR.INVOICENO AND OP.DIVISION = TP_GR.DIVISION AND OP.ALTUNIT = TP_GR.ALTUNIT
	            WHERE OM.TRNAC=@supplier AND ISNULL(OM.EXPDATE, @Today) >= @Today AND OM.DIVISION = @DIVISION
                GROUP BY OM.VCHRNO, OM.TRNAC, OP.MCODE, OP.BC, MI.DESCA, MI.MENUCODE, OP.RATE, TPS.CONFACTOR, OP.ALTRATE, OP.ALTUNIT, OP.REALRATE, OP.UNIT, OP.ALTQTY_IN, MI.REQEXPDATE
	            HAVING OP.ALTQTY_IN - SUM(ISNULL(TP_GR.ALTQTY_IN, 0)) > 0";


                return new ObservableCollection<object>(con.Query<object>(sql, new { supplier, Today = DateTime.Today, DIVISION = GlobalClass.DIVISION }));
            }
        }
        /// <summary>
        /// Takes 'PO' orders of the party in the current division that have not expired.
        /// PURCHASEDQTY is the summed ALTQTY_IN minus ALTQTY of 'PI' rows referencing each order
        /// line. Only positive remainders are kept. For example, ordered 10 and purchased 10 drops
        /// the line. BARCODE here comes from the item master rather than the order line, and RATE
        /// from REALRATE.
        /// </summary>
        private ObservableCollection<object> GetPurchaseOrderListForPurchase(string party)
        {
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                string sql = @"
                SELECT VCHRNO,TRNAC,MCODE,BARCODE,DESCA,MENUCODE,REALRATE RATE,ALTRATE,ALTUNIT, UNIT,CONFACTOR,(PURCHASEORDEREDQTY-PURCHASEDQTY) REMAININGQTY,NULL WAREHOUSE FROM
	                (
		                SELECT OP.VCHRNO,OM.TRNAC,OP.MCODE,MI.BARCODE,MI.DESCA,MI.MENUCODE,ISNULL(TPS.CONFACTOR,1) CONFACTOR,OP.ALTRATE,OP.REALRATE,OP.UNIT, OP.ALTUNIT,OP.ALTQTY_IN PURCHASEORDEREDQTY,sum(ISNULL(TP_PI.ALTQTY_IN,0)-ISNULL(TP_PI.ALTQTY,0)) PURCHASEDQTY 
		                FROM RMD_ORDERMAIN OM INNER JOIN RMD_ORDERPROD OP ON OM.VCHRNO=OP.VCHRNO AND OM.DIVISION=OP.DIVISION AND OM.PhiscalID=OP.PhiscalID	
		                LEFT JOIN RMD_TRNPROD_STATUS TPS ON OM.VCHRNO = TPS.VCHRNO AND OP.MCODE = TPS.MCODE AND ISNULL(OP.BC, '') = ISNULL(TPS.BC, '') AND OP.SNO = TPS.SNO
		                LEFT JOIN MENUITEM MI ON OP.MCODE=MI.MCODE	
		                LEFT JOIN
		                (
			                SELECT * FROM RMD_TRNPROD WHERE VCHRNO LIKE 'PI%' AND (ISNULL(REALQTY_IN,0)-ISNULL(REALQTY,0))>=0
		                ) TP_PI	ON OP.MCODE=TP_PI.MCODE AND OP.VCHRNO=TP_PI.INVOICENO AND OP.DIVISION=TP_PI.DIVISION		
		                WHERE OM.VCHRNO LIKE 'PO%' AND OM.TRNAC=@party AND ISNULL(OM.EXPDATE, @Today) >= @Today AND OM.DIVISION = @DIVISION
		                GROUP BY OP.VCHRNO,OM.TRNAC,OP.MCODE,MI.BARCODE,MI.DESCA,MI.MENUCODE,OP.REALRATE, OP.ALTUNIT,OP.ALTQTY_IN,TPS.CONFACTOR,OP.UNIT,OP.ALTRATE
	                ) AS A
                WHERE PURCHASEORDEREDQTY-PURCHASEDQTY > 0";

                return new ObservableCollection<object>(con.Query<object>(sql, new { party, Today = DateTime.Today, DIVISION = GlobalClass.DIVISION }));
            }
        }
        /// <summary>
        /// Takes 'SO' orders of the party whose STATUS is not 10. Sold quantity sums 'SI' and 'TI'
        /// lines referencing the order with the same item, barcode, alternate unit, division and
        /// rate. Their ALTQTY falls back to REALQTY when it is 0. For example, ordered 10 and
        /// invoiced 4 at the same rate leaves 6; an invoice line at another rate does not reduce
        /// it. CONFACTOR comes from MULTIALTUNIT and defaults to 1.
        /// </summary>
        private ObservableCollection<object> GetSalesOrderListForTaxInvoice(string party)
        {
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                string condition = "";
                if (GlobalSetting.ENABLESOPOSTING == 1)
                {
                    // This fragment ends in AND and starts with a space, so it fits just before
                    // the fixed 'OM.VCHRNO LIKE' test in the WHERE clause.
                    condition = " OM.Post = 1 AND";
                }
                return new ObservableCollection<object>(con.Query<object>(@"SELECT OM.VCHRNO, OM.TRNAC, OP.MCODE, OP.BC BARCODE,IIF(OP.INDDISCOUNTRATE = 0 OR OP.INDDISCOUNTRATE IS NULL,(OP.INDDISCOUNT/OP.AMOUNT)*100,OP.INDDISCOUNTRATE ) INDDISCOUNTRATE, MI.DESCA, MI.MENUCODE, OP.RATE, ISNULL(U.CONFACTOR, 1) CONFACTOR, OP.ALTRATE, OP.ALTUNIT, OP.REALRATE, OP.UNIT, OP.ALTQTY SALESORDEREDQTY, SUM(ISNULL(TP_TI.ALTQTY,0)) SOLDQTY, OP.ALTQTY - SUM(ISNULL(TP_TI.ALTQTY,0)) REMAININGQTY, NULL WAREHOUSE,OM.REMARKS,OM.TOTALFLATDISCOUNT,OP.FLATDISCOUNT,OP.INDDISCOUNT FROM RMD_ORDERMAIN OM 		
    INNER JOIN RMD_ORDERPROD OP ON OM.VCHRNO = OP.VCHRNO AND OM.DIVISION = OP.DIVISION AND OM.PhiscalID = OP.PhiscalID
    LEFT JOIN MENUITEM MI ON OP.MCODE = MI.MCODE
    LEFT JOIN MULTIALTUNIT U ON OP.MCODE = U.MCODE AND OP.ALTUNIT = U.ALTUNIT
    LEFT JOIN
    (
        SELECT VCHRNO, DIVISION, PHISCALID, MCODE, BC, ALTUNIT, INVOICENO, RATE, CASE WHEN ISNULL(ALTQTY, 0) = 0 THEN REALQTY ELSE ALTQTY END ALTQTY, REALQTY FROM RMD_TRNPROD WHERE VoucherType IN ('SI', 'TI') AND ISNULL(REALQTY, 0) >= 0
    ) TP_TI ON OP.MCODE = TP_TI.MCODE AND ISNULL(OP.BC, '') = ISNULL(TP_TI.BC, '') AND OP.ALTUNIT = TP_TI.ALTUNIT AND OP.VCHRNO = TP_TI.INVOICENO AND OP.DIVISION = TP_TI.DIVISION AND OP.RATE = TP_TI.RATE --AND OP.PhiscalID = TP_TI.PhiscalID 
    WHERE " + condition + @" OM.VCHRNO LIKE 'SO%' AND OM.TRNAC = @party AND OM.[STATUS] <> 10
    GROUP BY OM.VCHRNO, OM.TRNAC, OP.MCODE, OP.BC,OP.INDDISCOUNTRATE, MI.DESCA, MI.MENUCODE, OP.RATE, U.CONFACTOR, OP.ALTRATE, OP.ALTUNIT, OP.REALRATE, OP.UNIT, OP.ALTQTY,OP.INDDISCOUNT, OP.AMOUNT,OM.REMARKS,OM.TOTALFLATDISCOUNT,OP.FLATDISCOUNT,OP.INDDISCOUNT
    HAVING OP.ALTQTY - SUM(ISNULL(TP_TI.ALTQTY, 0)) > 0", new { party }));
            }
        }


        /// <summary>
        /// Maps one dynamic row to a grid row. The remaining quantity becomes Quantity, and the
        /// order or delivery number is kept as INVOICENO so the new voucher points back to it.
        /// Columns a query leaves out (PRATE, CRATE, TDate, and the purchase-return list's ALTRATE
        /// and CONFACTOR) fall back to 0, today, the line's rate or 1; accessing them on Dapper rows
        /// is expected to give null.
        /// </summary>
        protected TrnProd GetTrnProd(dynamic l)
        {
            TrnProd prod = new TrnProd();
            prod.VCHRNO = l.VCHRNO;
            prod.MCODE = l.MCODE;
            prod.MENUCODE = l.MENUCODE;
            // The remaining quantity becomes the upper bound that ValidList enforces on QUANTITY2.
            prod.Quantity = l.REMAININGQTY;
            prod.ITEMDESC = l.DESCA;
            prod.RATE = l.RATE;
            // REALRATE copies the mapped RATE, not the row's own REALRATE column.
            prod.REALRATE = prod.RATE;
            prod.INVOICENO = l.VCHRNO;
            prod.BC = l.BARCODE;
            prod.UNIT = l.UNIT;
            prod.ALTUNIT = l.ALTUNIT;
            prod.ALTRATE = l.ALTRATE ?? prod.RATE;
            prod.CONFACTOR = l.CONFACTOR ?? 1;
            prod.WAREHOUSE = l.WAREHOUSE;
            prod.PRATE = l.PRATE ?? 0;
            prod.CRATE = l.CRATE ?? 0;
            prod.REMARKS = l.REMARKS;
            prod.TDate = l.TDate ?? DateTime.Today;
            // Runs one database query for each mapped row.
            if (CheckIsVatItem(prod.MCODE)) { prod.ISVAT = 1; }
            else { prod.ISVAT = 0; }

            // Stored as text with a percent sign. For example, 12.5 gives "12.5%", and a missing
            // rate gives "0%".
            prod.IDIS = (l.INDDISCOUNTRATE ?? 0).ToString() + "%";
            prod.FLATDISCOUNT = l.FLATDISCOUNT ?? 0;
            prod.INDDISCOUNT = l.INDDISCOUNT ?? 0;
            return prod;
        }
        #endregion
        /// <summary>
        /// Rebuilds the brand list from the party's rows, then reloads the grid for the chosen
        /// screen and date with item pattern "%", so every item is included.
        /// </summary>
        private void STR_FilterItems()
        {
            BrandWiseList = requiredList.GroupBy(x => new { x.DESCA, x.MCODE }).Select(p => p.First()).ToObservableCollection();
            OrderedReferenceList?.Clear();
            foreach (var l in GetDeliveryListFiltered(Party, SelectedScreen, string.IsNullOrEmpty(Date.ToString()) ? " " : Date.ToString(), "%", VOUCHAR))
            {
                OrderedReferenceList?.Add(GetTrnProd(l));
            }
        }
        /// <summary>
        /// Uses MCODE as a LIKE pattern on item code; a null MCODE becomes "%" inside
        /// GetDeliveryListFiltered.
        /// </summary>
        private void STR_FilterItemsByBrand()
        {
            OrderedReferenceList?.Clear();
            foreach (var l in GetDeliveryListFiltered(Party, SelectedScreen, string.IsNullOrEmpty(Date.ToString()) ? " " : Date.ToString(), MCODE, VOUCHAR))
            {
                OrderedReferenceList?.Add(GetTrnProd(l));
            }
        }
        private void STR_FilterItemsByDate()
        {
            OrderedReferenceList?.Clear();
            foreach (var l in GetDeliveryListFiltered(Party, SelectedScreen, Date.ToString(), MCODE, VOUCHAR))
            {
                OrderedReferenceList?.Add(GetTrnProd(l));
            }
        }

        /// <summary>
        /// Returns 'DL' delivery lines with STATUS 0 and outstanding real quantity. They are
        /// limited to the given customer and cost center, dated on or before the given date, and
        /// matched to the item pattern. Results are sorted by date. Return and sold columns are
        /// fixed at 0, so REMAININGQTY is the full delivered quantity. TDate is returned so
        /// GetTrnProd can copy the delivery date.
        /// </summary>
        private IEnumerable<dynamic> GetDeliveryListFiltered(string customer, string costcenter, string Date, string MCODE, VoucherTypeEnum vchrtype)
        {
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                // Dapper buffers results by default, so the rows are fully read before the
                // connection is disposed.
                return con.Query(@"SELECT A.VCHRNO, A.TRNAC,A.TRNDATE TDate, A.MCODE, A.BARCODE, A.DESCA, A.MENUCODE, A.RATE, A.CONFACTOR, A.ALTRATE, A.ALTUNIT, A.REALRATE, A.UNIT, A.DELIVEREDQTY, A.INDDISCOUNTRATE, 
0 RETURNQTY, 0 SRETURNQTY,
0 SOLDQTY, A.DELIVEREDQTY  REMAININGQTY, A.WAREHOUSE FROM
(
	SELECT TM.DIVISION, TM.PhiscalID, TM.TRNDATE,TM.VCHRNO, TM.TRNAC, TP.MCODE, TP.BC BARCODE, MI.DESCA, MI.MENUCODE, TP.RATE, ISNULL(TPS.CONFACTOR,1) CONFACTOR, TP.ALTRATE, TP.REALRATE, TP.ALTUNIT, TP.UNIT, SUM(TP.AltQty) DELIVEREDQTY,TP.WAREHOUSE, TP.DISCOUNT/IIF(TP.AMOUNT=0,1,TP.AMOUNT) * 100 INDDISCOUNTRATE FROM RMD_TRNMAIN TM 
	INNER JOIN RMD_TRNPROD TP ON TM.VCHRNO=TP.VCHRNO AND TM.DIVISION=TP.DIVISION AND TM.PhiscalID=TP.PhiscalID 
	LEFT JOIN RMD_TRNPROD_STATUS TPS ON TM.VCHRNO = TPS.VCHRNO AND TP.MCODE = TPS.MCODE AND ISNULL(TP.BC,'') = ISNULL(TPS.BC, '') AND TP.SNO = TPS.SNO
	LEFT JOIN MENUITEM MI ON TP.MCODE=MI.MCODE WHERE TM.VoucherType LIKE 'DL' AND (TP.REALQTY-TP.REALQTY_IN)>0 AND TM.[STATUS] = 0 AND TM.COSTCENTER = @COSTCENTER
	GROUP BY TM.DIVISION,TM.PhiscalID,TM.TRNDATE,TM.VCHRNO,TM.TRNAC,TP.MCODE,TP.BC,MI.DESCA,MI.MENUCODE,TP.REALRATE, TP.ALTUNIT,TP.WAREHOUSE, TP.RATE, TP.UNIT, TPS.CONFACTOR, TP.ALTRATE, TP.ALTUNIT, TP.DISCOUNT, TP.AMOUNT
) A 
WHERE A.TRNAC = @customer and A.TRNDATE <= @Date and A.MCODE like @MCODE
ORDER BY A.TRNDATE",
new { customer, costcenter, Date, MCODE = MCODE ?? "%" });
            }
        }
        /// <summary>
        /// Lists the distinct non-null cost centers of the customer's 'DL' entries in INVMAIN with
        /// STATUS 0, sorted by name, for the screen picker.
        /// </summary>
        private IEnumerable<string> STR_FilterScreens(string customer)
        {
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                return con.Query<string>(@"SELECT DISTINCT CostCenter FROM INVMAIN WHERE [STATUS] = 0 AND TRNAC = @customer AND VoucherType = 'DL' AND CostCenter IS NOT NULL ORDER BY CostCenter", new { customer });
            }
        }
    }
#pragma warning restore
}
