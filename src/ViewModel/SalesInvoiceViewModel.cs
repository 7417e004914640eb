/*
 * Drives a sales invoice entry screen around one voucher model, TrnMainBaseModelObj, whose
 * ProdList collects the item lines entered through TrnProdObj. The account, cash party, sales
 * account and cost centre selectors write their IDs into that voucher and resolve back from it
 * when read. TrnMode decides which static account list AccountList copies, and the constructor,
 * undo and new-voucher paths rely on its setter to rebuild that list. Lines can also come from a
 * table's KOT, a day's canteen data, a delivery or sales-order import dialog, a loaded proforma
 * invoice or saved draft lines. SaveMethod validates the voucher, has the model build ledger rows,
 * saves through TrnmainSaveAndLoad and then prints, while lookups are read straight from SQL
 * Server with Dapper.
 */
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibrary.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using System.Printing;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using POS.Controls.PartyWiseItemList;
using POS.Library;
using POS.UserInterfaces.Transaction;
using ImsPosLibrary.ViewModel;
using Syncfusion.Data;
using Application = System.Windows.Application;
using System.Windows.Controls;
using System.Xml.Linq;
using Dapper;

namespace POS.ViewModel
{
    public class SalesInvoiceViewModel : POS.Library.ucEntryPartViewModel, ITrnmainBaseModel, POS.Library.IVoucherWithGatePass
    {
        /// <summary>
        /// Static, so one value is shared by every instance of this view model;
        /// ImportDeliveryWiseWise sets it to "DeliveryWise" or "SalesOrderWise" and
        /// nullvalueForUndo clears it to null.
        /// </summary>
        private static string importMode = "";
        /// <summary>
        /// Static backing field for ExcludeVAT, so every instance reads and writes the same flag,
        /// yet only the instance whose setter runs raises the change notification.
        /// </summary>
        public static bool _ExcludeVAT = false;
        public static bool BooleanTrue = true;
        public static bool BooleanFalse = false;
        public ImsPosLibrary.Helpers.RelayCommand LoadOrderCommand { get; set; }
        public ImsPosLibrary.Helpers.RelayCommand LoadShippingDataCommand { get; set; }

        /// <summary>
        /// Back-dated entry needs both the base permission and BackendOnlineBilling equal to 0;
        /// with that setting at 1 the result is false whatever the base allows.
        /// </summary>
        public override bool AllowBackDateEntry
        {
            get { return base.AllowBackDateEntry && GlobalSetting.BackendOnlineBilling == 0; }
        }

        /// <summary>
        /// Loads the KOT lines of the table number held in REFORDBILL, for the current division, as
        /// the bill's lines. ProdList is replaced first, so any lines already on the bill are
        /// dropped. The BILLTO column of the table's KOT header is used as an account ID and the
        /// bill is switched to credit with that account. Each KOT line is copied into TrnProdObj,
        /// added and followed by a full bill recalculation. Any exception is shown in a message
        /// box, and lines added before the failure stay in place.
        /// </summary>
        private void LoadOrder(object obj)
        {
            try
            {
                using(var conn=new SqlConnection(ImsPosLibraryCore.Helper.GlobalClass.DataConnectionString)) 
                {
                    TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>();
                    var acid = conn.ExecuteScalar<string>("SELECT BILLTO FROM RMD_KOTMAIN WHERE TABLENO = @REFORDBILL AND DIVISION = @DIVISION", new { REFORDBILL = TrnMainBaseModelObj.REFORDBILL, DIVISION = GlobalClass.DIVISION });
                    // TrnMode must be set before SelectedAccount, because its setter rebuilds
                    // AccountList from the customer list, which is the list searched next. If no
                    // customer has that ACID, SelectedAccount becomes null and TRNAC keeps its old
                    // value; a found account also becomes the cash party and PARAC, since the mode
                    // is now credit.
                    TrnMode = "Credit";
                    SelectedAccount = AccountList.FirstOrDefault((x) => x.ACID == acid);
                    // Dapper maps each row to a dynamic object, so the column names and aliases
                    // (ISVAT, ISSERVICECHARGE, DISCOUNT with null read as 0) are the member names
                    // read below; a misspelt member fails only at run time.
                    foreach (dynamic prod in conn.Query<dynamic>(string.Format(@"SELECT KP.MCODE, KP.MENUCODE, ITEMDESC, UNIT, Quantity, RATE, AMOUNT, ISNULL(DISCOUNT,0) DISCOUNT, KP.VAT, RealQty, REALRATE, REALQTY_IN, ALTQTY,  KP.ALTUNIT,  ALTQTY_IN, ALTRATE, MI.VAT ISVAT, ISNULL(MI.HASSERVICECHARGE,0) ISSERVICECHARGE,WAREHOUSE   FROM RMD_KOTPROD KP
JOIN MENUITEM MI ON KP.MCODE = MI.MCODE WHERE TABLENO = @REFORDBILL AND DIVISION = @DIVISION"), new { REFORDBILL = TrnMainBaseModelObj.REFORDBILL, DIVISION = GlobalClass.DIVISION })?.ToList())
                    {
                        TrnProdObj.WAREHOUSE = prod.WAREHOUSE;
                        TrnProdObj.ITEMDESC = prod.ITEMDESC;
                        TrnProdObj.MENUCODE = prod.MENUCODE;
                        TrnProdObj.MCODE = prod.MCODE;
                        TrnProdObj.ALTUNIT = prod.ALTUNIT;
                        TrnProdObj.UNIT = prod.UNIT;
                        TrnProdObj.RATE = prod.RATE;
                        TrnProdObj.Quantity = prod.Quantity;
                        // RealQty takes the KOT's REALQTY_IN column, while the line's own
                        // REALQTY_IN and ALTQTY_IN are zeroed; PRATE is given the same value as
                        // REALRATE.
                        TrnProdObj.RealQty = prod.REALQTY_IN;
                        TrnProdObj.REALQTY_IN = 0;
                        TrnProdObj.ALTQTY_IN = 0;
                        TrnProdObj.REALRATE = prod.REALRATE;
                        TrnProdObj.PRATE = prod.REALRATE;
                        TrnProdObj.VoucherType = ImsPosLibraryCore.Helper.VoucherTypeEnum.Sales;
                        TrnProdObj.COSTCENTER = TrnMainBaseModelObj.COSTCENTER;
                        // GENERIC holds the line amount after discount as text with two decimals:
                        // AMOUNT 250 and DISCOUNT 25 give "225.00". The total below sums these
                        // strings back to decimals.
                        TrnProdObj.GENERIC = (prod.AMOUNT - prod.DISCOUNT).ToString("#0.00");
                        TrnProdObj.ISVAT = prod.ISVAT;
                        TrnProdObj.ISSERVICECHARGE = prod.ISSERVICECHARGE;
                        TrnMainBaseModelObj.ProdList.Add(TrnProdObj);
                        TrnMainBaseModelObj.ReCalculateBill();

                        // Recomputed after every row, so once the loop ends total is the sum over
                        // all loaded lines, e.g. "225.00" and "100.00" give "325.00".
                        total = TrnMainBaseModelObj.ProdList.Sum(i => i.GENERIC.ToDecimal()).ToString();
                        // A fresh TrnProd is needed because the previous object now sits in
                        // ProdList; reusing it would make every row the same instance. No
                        // TrnProdObj_PropertyChanged handler is attached to this new object here,
                        // and disabling the entry panel blocks manual line entry after a KOT load.
                        TrnProdObj = new TrnProd();
                        EntryPanelEnabled = false;
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Public backing field for AccountList; ChooseAccountList replaces it with a fresh copy of
        /// a static list whenever TrnMode changes.
        /// </summary>
        public ObservableCollection<TAcList> _AccountList;
        public ObservableCollection<TAcList> AccountList
        {
            get { return _AccountList; }
            set
            {
                _AccountList = value;
                OnPropertyChanged("AccountList");
            }
        }
        /// <summary>
        /// Filled once by GetCashCustomer in the constructor; as a plain list it raises no change
        /// notification, and SelectedCashParty searches it for Sales and PurchaseOrder vouchers.
        /// </summary>
        public IList<TAcList> CashCustomerList { get; set; }

        private TAcList _SelectedAccount;

        /// <summary>
        /// Read directly by PrepareTranList; it holds whatever SelectedSalesAccount last stored,
        /// which that property's getter refreshes from RETTO on each read.
        /// </summary>
        private TAcList _selectedSalesAccount;

        private TAcList _SelectedCashParty;

        private TrnProd _selectedTrnProd;

        private ObservableCollection<UnitAndQty> _unitList;

        private ObservableCollection<TWarehouse> _warehouseList;

        private string _POVoucher;

        private string _SelectedWarehouse;

        private TCostCenter _SelectedCostcenter;

        private string _TrnMode;

        private ObservableCollection<SalesMan> _SalesManList;

        private SalesMan _SelectedSalesMan;

        private ObservableCollection<ShippingAndLogistic> _ShippingList;

        private ObservableCollection<TCostCenter> _costCenters;
        /// <summary>
        /// Lazily copies the static cost centre list on first read. SelectedCostcenter searches the
        /// _costCenters field rather than this property, so the field is filled only once this
        /// getter has run.
        /// </summary>
        public ObservableCollection<TCostCenter> CostCenters
        {
            get
            {
                if (_costCenters == null)
                {
                    _costCenters = new ObservableCollection<TCostCenter>(ImsPosLibraryCore.Helper.StaticCollection.CostcenterList);
                }
                return _costCenters;
            }
            set
            {
                _costCenters = value;
                OnPropertyChanged("CostCenters");
            }
        }

        /// <summary>
        /// The getter re-resolves the account from the voucher's RETTO on every read, searching the
        /// static PurchaseAccountList; a RETTO with no match yields null and overwrites the stored
        /// value. Setting null clears the selection but leaves RETTO unchanged.
        /// </summary>
        public TAcList SelectedSalesAccount
        {
            get
            {
                if (TrnMainBaseModelObj.RETTO != null)
                {
                    _selectedSalesAccount = ImsPosLibraryCore.Helper.StaticCollection.PurchaseAccountList.Where
                        (x => x.ACID == TrnMainBaseModelObj.RETTO).FirstOrDefault();
                }
                return _selectedSalesAccount;
            }

            set
            {
                _selectedSalesAccount = value;
                if (_selectedSalesAccount != null)
                {
                    TrnMainBaseModelObj.RETTO = _selectedSalesAccount.ACID;
                }
                OnPropertyChanged("SelectedSalesAccount");
            }
        }

        private ObservableCollection<string> _KotTableList;
        /// <summary>
        /// Loaded on first read; GetKotTableList returns null on any error, which leaves the field
        /// null so the next read queries again.
        /// </summary>
        public ObservableCollection<string> KotTableList
        {

            get
            {
                if (_KotTableList == null)
                {
                    _KotTableList = GetKotTableList();
                }
                return _KotTableList;
            }
            set
            {
                _KotTableList = value;
                OnPropertyChanged("KotTableList");
            }
        }

        private ObservableCollection<dynamic> _OrderList;
        /// <summary>
        /// When the field is null the getter starts GetOrderlist and still returns null on that
        /// read; the list arrives later through the setter's notification. Each read made before
        /// the load completes starts another load.
        /// </summary>
        public ObservableCollection<dynamic> OrderList
        {
            get
            {
                if (_OrderList == null) { GetOrderlist(); };
                return _OrderList;
            }
            set
            {
                _OrderList = value;
                OnPropertyChanged("OrderList");
            }
        }

        /// <summary>
        /// Lists each table number that has a KOT header with at least one matching KOT line in the
        /// same division; DISTINCT collapses a table with many lines to one entry. The query does
        /// not filter by the current division, and any exception is swallowed and gives null.
        /// </summary>
        private ObservableCollection<string> GetKotTableList()
        {
            try
            {
                using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    return new ObservableCollection<string>(conn.Query<string>("SELECT DISTINCT KM.TABLENO FROM RMD_KOTMAIN KM INNER JOIN RMD_KOTPROD KP ON KM.TABLENO=KP.TABLENO AND KM.DIVISION=KP.DIVISION "));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Fetches the sales order vouchers for the current division in the background, passing the
        /// sales order series prefix as both prefix arguments. The method returns before the list
        /// exists; OrderList is assigned from the task when the fetch finishes, so the setter's
        /// notification runs on a thread pool thread.
        /// </summary>
        public virtual void GetOrderlist()
        {
            var vseriesClass = new VoucherSeries(VoucherTypeEnum.SalesOrder);
            string prefix = vseriesClass.VoucherMainPrefix;
            Task.Run(async () =>
            {
                var vouchers = await ListOfVouchers.getVouchers(VoucherTypeEnum.SalesOrder.ToString(), vseriesClass.VoucherMainPrefix, prefix, Division);
                OrderList = new ObservableCollection<dynamic>(vouchers);
            });
        }

        /// <summary>
        /// The getter resolves the account from TRNAC only while the stored field is null. If
        /// AccountList has not been built, it sets TrnMode from the voucher's TRNMODE, whose setter
        /// builds the list, but that read still returns null; a later read then finds the account.
        /// </summary>
        public TAcList SelectedAccount
        {
            get
            {
                if (_SelectedAccount == null && TrnMainBaseModelObj.TRNAC != null)
                {
                    if (AccountList == null) { TrnMode = TrnMainBaseModelObj.TRNMODE; }
                    else _SelectedAccount = AccountList.Where(x => x.ACID == TrnMainBaseModelObj.TRNAC).FirstOrDefault();

                }

                return _SelectedAccount;
            }

            // Setting an account writes its ACID to TRNAC, while setting null leaves TRNAC as it
            // was. In credit mode the same account also becomes the cash party, which copies its
            // name, address and VAT number into the bill-to fields and sets PARAC.
            set
            {
                _SelectedAccount = value;

                if (_SelectedAccount != null)
                {
                    TrnMainBaseModelObj.TRNAC = value.ACID;

                    if (TrnMode == "Credit")
                    {
                        SelectedCashParty = SelectedAccount;
                        TrnMainBaseModelObj.PARAC = value.ACID;
                    }
                    // The balance is fetched without awaiting: the task reads the _SelectedAccount
                    // field when it starts, not the value passed to this setter, and writes
                    // BALANCE onto that object when the lookup completes.
                    Task.Run(async () => { _SelectedAccount.BALANCE = await daTran.getAccountBalance(_SelectedAccount.ACID, GlobalClass.CurFiscalYear.PhiscalID, GlobalClass.DIVISION); });
                }

                OnPropertyChanged("SelectedAccount");
            }

        }




        /// <summary>
        /// When PARAC is set, the getter looks the party up in CashCustomerList for Sales and
        /// PurchaseOrder vouchers and in CustomerList for SalesQuotation vouchers, and an ACID
        /// missing from the list gives null. For any other voucher type, or while PARAC is null, it
        /// returns the last stored object.
        /// </summary>
        public TAcList SelectedCashParty
        {
            get
            {
                if (TrnMainBaseModelObj.PARAC != null)
                {
                    if (CashCustomerList != null &&
                        new[] { VoucherTypeEnum.PurchaseOrder, VoucherTypeEnum.Sales }.Any(x => x == TrnMainBaseModelObj.VoucherType))
                    {
                        _SelectedCashParty = CashCustomerList.FirstOrDefault(x => x.ACID == TrnMainBaseModelObj.PARAC);
                    }
                    if (CustomerList != null && TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.SalesQuotation)
                    {
                        _SelectedCashParty = CustomerList.FirstOrDefault(x => x.ACID == TrnMainBaseModelObj.PARAC);
                    }
                }

                return _SelectedCashParty;
            }

            // Setting a party copies ACID to PARAC, ACNAME to BILLTO, ADDRESS to BILLTOADD and
            // VATNO to BILLTOTEL, then queries the customer profile of that ACID for RECEIVEBY,
            // using an empty string when no profile exists. Setting null leaves these voucher
            // fields unchanged.
            set
            {
                _SelectedCashParty = value;
                if (_SelectedCashParty != null)
                {
                    TrnMainBaseModelObj.PARAC = value.ACID;
                    TrnMainBaseModelObj.BILLTO = value.ACNAME;
                    TrnMainBaseModelObj.BILLTOADD = value.ADDRESS;
                    TrnMainBaseModelObj.BILLTOTEL = value.VATNO;
                    TrnMainBaseModelObj.RECEIVEBY = new CustomerDataAccess().GetCustomerProfile
                        (TrnMainBaseModelObj.PARAC)?.CUSTID ?? "";
                }
                OnPropertyChanged("SelectedCashParty");
            }
        }


        /// <summary>
        /// The grid's current row; ExecuteGridLoad moves it back into the entry panel.
        /// </summary>
        public TrnProd selectedTrnProd
        {

            get { return _selectedTrnProd; }

            set
            {
                _selectedTrnProd = value;
                OnPropertyChanged("selectedTrnProd");
            }
        }

        public ObservableCollection<UnitAndQty> UnitList
        {
            get { return _unitList; }
            set
            {
                _unitList = value;
                OnPropertyChanged("UnitList");
            }
        }

        private decimal _FlatDiscountValue;

        /// <summary>
        /// Whether the entry line's discount text was a percentage; TrnProdObj_PropertyChanged sets
        /// it each time IDIS changes.
        /// </summary>
        private bool _IndDiscountByPercent = true;
        private bool _FlatDiscountByPercent = true;

        /// <summary>
        /// Built once, when the object is created, from the VAT rate stored as a fraction and
        /// scaled by 100; a later change to VATRate does not update the tooltip.
        /// </summary>
        private string _tooltipsforVat = (GlobalSetting.VATRate * 100).ToString() + "%of Taxable Amount";

        private bool _CheckChequeDate;
        private bool _DeliveryWiseIsChecked;

        private bool _SalesOrderWiseIsChecked;
        /// <summary>
        /// Ticking stamps the cheque date with the current local date and time and unticking clears
        /// it; SaveMethod refuses a voucher that has a cheque number but no cheque date.
        /// </summary>
        public bool CheckChequeDate
        {
            get { return _CheckChequeDate; }
            set
            {
                _CheckChequeDate = value;
                OnPropertyChanged("CheckChequeDate");
                if (_CheckChequeDate) { TrnMainBaseModelObj.CHEQUEDATE = DateTime.Now; }
                else { TrnMainBaseModelObj.CHEQUEDATE = null; }
            }
        }
        /// <summary>
        /// Only ticking opens the import dialog; unticking just stores the value.
        /// </summary>
        public bool DeliveryWiseIsChecked
        {
            get { return _DeliveryWiseIsChecked; }
            set
            {
                _DeliveryWiseIsChecked = value;
                OnPropertyChanged("DeliveryWiseIsChecked");
                if (_DeliveryWiseIsChecked)
                {
                    ImportDeliveryWiseWise();
                }
            }
        }

        /// <summary>
        /// Also calls ImportDeliveryWiseWise, which checks DeliveryWiseIsChecked first, so with
        /// both boxes ticked the import runs in delivery mode. A cancelled or empty import unticks
        /// this box again shortly afterwards.
        /// </summary>
        public bool SalesOrderWiseIsChecked
        {
            get { return _SalesOrderWiseIsChecked; }

            set
            {
                _SalesOrderWiseIsChecked = value;
                OnPropertyChanged("SalesOrderWiseIsChecked");
                if (_SalesOrderWiseIsChecked)
                {
                    ImportDeliveryWiseWise();
                }
            }
        }

        public bool purchaseTypeAccountVisibility { get; set; }
        public bool CostCenterVisibility { get; set; }

        public string _TRNUSER;

        private string _total;

        /// <summary>
        /// Bill total as text, the sum of each line's GENERIC value. It is recalculated by hand
        /// where lines are added, removed or loaded, and set to null on undo.
        /// </summary>
        public string total
        {
            get { return _total; }
            set
            {
                _total = value;
                OnPropertyChanged("total");
            }
        }

        public string tooltipsforVat { get { return _tooltipsforVat; } }

        public ObservableCollection<ShippingAndLogistic> ShippingList
        {
            get { return _ShippingList; }
            set
            {
                _ShippingList = value;
                OnPropertyChanged("ShippingList");
            }
        }

        /// <summary>
        /// Each of these lists is rebuilt on every read as the distinct values of one column of
        /// ShippingList, so ShippingList must already be loaded by GetShippingData before any of
        /// them is read. The setters ignore the value and only raise the change notification.
        /// </summary>
        public ObservableCollection<string> ShipperList
        {
            get { return ShippingList.Select(x => x.SHIPPER).Distinct().ToObservableCollection(); }
            set { OnPropertyChanged("ShipperList"); }
        }

        public ObservableCollection<string> ConsigneeList
        {
            get { return ShippingList.Select(x => x.CONSIGNEE).Distinct().ToObservableCollection(); }
            set { OnPropertyChanged("ConsigneeList"); }
        }

        public ObservableCollection<string> VesselFlightList
        {
            get { return ShippingList.Select(x => x.VESFLT).Distinct().ToObservableCollection(); }
            set { OnPropertyChanged("VesselFlightList"); }
        }

        public ObservableCollection<string> PlaceOfLoadingList
        {
            get { return ShippingList.Select(x => x.PLCLOAD).Distinct().ToObservableCollection(); }
            set { OnPropertyChanged("PlaceOfLoadingList"); }
        }

        public ObservableCollection<string> PortofDischargeList
        {
            get { return ShippingList.Select(x => x.PORTDIS).Distinct().ToObservableCollection(); }
            set { OnPropertyChanged("PortofDischargeList"); }
        }

        public ObservableCollection<string> PlaceOfDeliveryList
        {
            get { return ShippingList.Select(x => x.PLCDEV).Distinct().ToObservableCollection(); }
            set { OnPropertyChanged("PlaceOfDeliveryList"); }
        }


        public bool CheckBoxDeliveryVisibility { get; set; }
        public bool CheckBoxOrderVisibility { get; set; }
        public bool ProformaSelectionVisibility { get; set; }
        public bool CanteenKotLoadVisibility { get; set; }
        public bool SelectDefaultAccount { get; set; }

        /// <summary>
        /// Order matters here. TrnProdObj must exist before the handler near the end is attached,
        /// and TrnMode = "Cash" runs while SelectDefaultAccount is still false, so
        /// ChooseAccountList builds the cash account list without picking default accounts.
        /// </summary>
        public SalesInvoiceViewModel(VoucherTypeEnum voucherType) : base(voucherType)
        {

            TempVoucherName = "SalesInvoice";
            JournalType = voucherType;
            purchaseTypeAccountVisibility = GlobalSetting.GblShowPurchaseTypeAccount == 1;
            CostCenterVisibility = GlobalSetting.GblShowCostCenter == 1;
            // SalesBillFlow 1 or 3 shows the delivery import box and 2 shows the sales order box;
            // the visibility flags are read from settings only here.
            CheckBoxDeliveryVisibility = ImsPosLibraryCore.Helper.GlobalSetting.SalesBillFlow == 1 || ImsPosLibraryCore.Helper.GlobalSetting.SalesBillFlow == 3;
            CheckBoxOrderVisibility = ImsPosLibraryCore.Helper.GlobalSetting.SalesBillFlow == 2;
            CanteenKotLoadVisibility = ImsPosLibraryCore.Helper.GlobalSetting.EnableCanteenKotBilling == 1;
            TrnProdObj = new TrnProd();
            TrnMode = "Cash";
            productObj = new Product();

            // Starts with an empty account object, so SelectedCashParty is not null; its setter
            // writes that object's empty fields into PARAC and the bill-to fields and looks up a
            // profile for that ACID.
            SelectedCashParty = new TAcList();
            AddCommand = new ImsPosLibrary.Helpers.RelayCommand(ExecuteAdd);
            OpenShipppingCommand = new ImsPosLibrary.Helpers.RelayCommand(ExecuteOpenShippping);
            AddShippingCommand = new ImsPosLibrary.Helpers.RelayCommand(ExecuteAddShipping);
            LoadOrderCommand = new ImsPosLibrary.Helpers.RelayCommand(LoadOrder);
            LoadShippingDataCommand = new ImsPosLibrary.Helpers.RelayCommand(ExecuteLoadShippingData);
            ShippingAndLogistic = new ShippingAndLogistic();

            ProductList = GetItemlist();
            GetCashCustomer();
            GlobalClass.StaticPropertyChanged += GlobalClass_StaticPropertyChanged;
            // The handler is attached to this TrnProdObj instance only; ExecuteAdd and
            // nullvalueForUndo attach it again to each new entry line.
            TrnProdObj.PropertyChanged += TrnProdObj_PropertyChanged;
            if (GlobalSetting.ENABLEMULTICURRENCY == 1)
            {
                EnableForex = true;
            }
            if (GlobalSetting.EnableShippingAndLogistics == 1)
            {
                GetShippingData();
            };
            // Excise fields are shown when EnableECS is 1 or 3.
            ExciseVisible = new byte[] { 1, 3 }.Any(x => x == GlobalSetting.EnableECS);
        }

        /// <summary>
        /// Fills the shipping form from the nsal row whose VCHRNO matches the chosen voucher.
        /// SelectedShippingVouchar is read through dynamic, so any object with a VCHRNO member
        /// works and one without it fails at run time; when no row matches, ShippingAndLogistic
        /// becomes null.
        /// </summary>
        private void ExecuteLoadShippingData(object obj)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                conn.Open();
                var sql = @"select * from nsal where vchrno=@VCHRNO";
                ShippingAndLogistic = conn.QueryFirstOrDefault<ShippingAndLogistic>(sql, new { VCHRNO = ((dynamic)SelectedShippingVouchar).VCHRNO });

            }
        }

        ShippingAndLogisticWindow shippingAndLogisticWindow;

        /// <summary>
        /// Attaches the form's object itself, not a copy, to the voucher and closes the dialog.
        /// shippingAndLogisticWindow is set only by ExecuteOpenShippping, so this command has to
        /// come from that open window.
        /// </summary>
        private void ExecuteAddShipping(object obj)
        {
            TrnMainBaseModelObj.ShippingAndLogistic = ShippingAndLogistic;
            shippingAndLogisticWindow.Close();
        }

        private ShippingAndLogistic _ShippingAndLogistic;

        public ShippingAndLogistic ShippingAndLogistic
        {
            get
            {
                return _ShippingAndLogistic;
            }
            set
            {
                _ShippingAndLogistic = value;
                OnPropertyChanged("ShippingAndLogistic");
            }
        }

        public ImsPosLibrary.Helpers.RelayCommand AddShippingCommand { get; set; }
        public ImsPosLibrary.Helpers.RelayCommand OpenShipppingCommand { get; set; }

        public ImsPosLibrary.Helpers.RelayCommand checkBoxCommand { get; set; }

        /// <summary>
        /// These getters build a new RelayCommand on each read, so a binding that reads twice gets
        /// two separate command objects.
        /// </summary>
        public ImsPosLibrary.Helpers.RelayCommand LoadCanteenKotCommand
        {
            get { return new ImsPosLibrary.Helpers.RelayCommand(LoadCanteenKot); }
        }

        public ImsPosLibrary.Helpers.RelayCommand PrintGatePassCommand
        {
            get { return new ImsPosLibrary.Helpers.RelayCommand(PrintGatePass); }
        }

        public ImsPosLibrary.Helpers.RelayCommand AddCustomerCommand
        {
            get { return new ImsPosLibrary.Helpers.RelayCommand(ExecuteAddCustomerCommand); }
        }

        /// <summary>
        /// Returns active items of TYPE 'A' whose Discontinue value is 0 or 3, sorted by DESCA. The
        /// column aliases (BASEUNIT as UNIT, PRATE_A as PRATE, RATE_A as SRATE) match the Item
        /// property names Dapper maps to, so renaming an alias leaves that property at its default.
        /// </summary>
        public ObservableCollection<Item> GetItemlist()
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                conn.Open();
                var sql = "SELECT MENUCODE, MCODE, DESCA, DESCB, BARCODE, BASEUNIT UNIT, PRATE_A PRATE, RATE_A SRATE FROM MENUITEM WHERE  TYPE='A' AND IsActive = 1 AND Discontinue IN (0,3) ORDER BY DESCA";
                return new ObservableCollection<Item>(conn.Query<Item>(sql));
            }
        }

        /// <summary>
        /// Reads every nsal row without a filter; the shipper, consignee, vessel and place pick
        /// lists are all derived from this collection.
        /// </summary>
        public void GetShippingData()
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                conn.Open();
                var sql = "select * from nsal";
                ShippingList = new ObservableCollection<ShippingAndLogistic>(conn.Query<ShippingAndLogistic>(sql));
            }
        }

        /// <summary>
        /// Builds the ledger pairs for the voucher from scratch. The counter account is the stored
        /// sales account if there is one, otherwise a default chosen by VoucherPrefix (PI, PR, DN,
        /// CN, TI, SR), and any other prefix leaves it an empty string. SaveMethod calls the
        /// voucher model's PrepareTranList("") rather than this method.
        /// </summary>
        public void PrepareTranList()
        {
            string salesAccount = string.Empty;
            TrnMainBaseModelObj.TrntranList = new ObservableCollection<TrnTran>();
            if (_selectedSalesAccount != null)
            {
                salesAccount = _selectedSalesAccount.ACID;
            }
            else if (TrnMainBaseModelObj.VoucherPrefix == "PI")
            {
                salesAccount = LocalSettings.DefaultAccounts.PurchaseAc;
            }
            else if (TrnMainBaseModelObj.VoucherPrefix == "PR")
            {
                salesAccount = LocalSettings.DefaultAccounts.PurchaseReturnAc;
            }
            else if (TrnMainBaseModelObj.VoucherPrefix == "DN")
            {
                salesAccount = LocalSettings.DefaultAccounts.PurchaseReturnAc;
            }
            else if (TrnMainBaseModelObj.VoucherPrefix == "CN")
            {
                salesAccount = LocalSettings.DefaultAccounts.SalesReturnAc;
            }
            else if (TrnMainBaseModelObj.VoucherPrefix == "TI")
            {
                salesAccount = LocalSettings.DefaultAccounts.SalesAc;
            }
            else if (TrnMainBaseModelObj.VoucherPrefix == "SR")
            {
                salesAccount = LocalSettings.DefaultAccounts.SalesReturnAc;
            }
            // The check comes after TrntranList was replaced, so a throw here leaves the voucher
            // with an empty ledger list.
            if (SelectedAccount == null)
            {
                throw new SyntaxErrorException("Account Has not been selected");
            }
            // The main pair posts the gross less DCAMNT. With TOTAMNT 1000, DCAMNT 100, VATAMNT
            // 117 and ROUNDOFF 0.5, the pairs are 900 to the counter account, 117 to the VAT
            // account and 0.5 to the round-off account, six rows in all.
            AddInTran(TrnMainBaseModelObj.TRNAC, TrnMainBaseModelObj.TOTAMNT - TrnMainBaseModelObj.DCAMNT, salesAccount, TrnMainBaseModelObj.COSTCENTER);
            if (TrnMainBaseModelObj.ServiceCharge > 0)
            {
                // Service charge is posted like the other extras: the transaction account is
                // debited and the service tax account credited.
                AddInTran(TrnMainBaseModelObj.TRNAC, TrnMainBaseModelObj.ServiceCharge, LocalSettings.DefaultAccounts.ServiceTaxAc, TrnMainBaseModelObj.COSTCENTER);
            }
            if (TrnMainBaseModelObj.VATAMNT > 0)
            {
                AddInTran(TrnMainBaseModelObj.TRNAC, TrnMainBaseModelObj.VATAMNT, LocalSettings.DefaultAccounts.VATAc, TrnMainBaseModelObj.COSTCENTER);
            }
            // Only a positive round-off is posted and a negative one is skipped, so Math.Abs here
            // does not change the value that reaches AddInTran.
            if (TrnMainBaseModelObj.ROUNDOFF > 0)
            {
                AddInTran(TrnMainBaseModelObj.TRNAC, Math.Abs(TrnMainBaseModelObj.ROUNDOFF), LocalSettings.DefaultAccounts.RoundOffAc, TrnMainBaseModelObj.COSTCENTER);
            }
        }

        /// <summary>
        /// Adds one balanced pair: a debit row on aacid and a credit row on bacid for the same
        /// amount, each naming the other account in B_ACID. Both rows copy voucher number,
        /// division, fiscal ID, challan number and voucher type from the voucher, and each gets a
        /// TAcList carrying only its own ACID.
        /// </summary>
        public virtual void AddInTran(string aacid, decimal dramnt, string bacid, string costceter)
        {
            TrnMainBaseModelObj.TrntranList.Add(new TrnTran
            {
                VCHRNO = TrnMainBaseModelObj.VCHRNO,
                DIVISION = TrnMainBaseModelObj.DIVISION,
                PhiscalID = TrnMainBaseModelObj.PhiscalID,
                A_ACID = aacid,
                DRAMNT = dramnt,
                CRAMNT = 0,
                CHALANNO = TrnMainBaseModelObj.CHALANNO,
                CostCenter = costceter,
                AccountItem = new TAcList { ACID = aacid },
                B_ACID = bacid,
                VoucherType = TrnMainBaseModelObj.VoucherType
            });
            TrnMainBaseModelObj.TrntranList.Add(new TrnTran
            {
                VCHRNO = TrnMainBaseModelObj.VCHRNO,
                DIVISION = TrnMainBaseModelObj.DIVISION,
                PhiscalID = TrnMainBaseModelObj.PhiscalID,
                A_ACID = bacid,
                CRAMNT = dramnt,
                B_ACID = aacid,
                DRAMNT = 0,
                CHALANNO = TrnMainBaseModelObj.CHALANNO,
                CostCenter = costceter,
                AccountItem = new TAcList { ACID = bacid },
                VoucherType = TrnMainBaseModelObj.VoucherType
            });
        }

        /// <summary>
        /// Sets ISVAT on every line from its product's VAT flag on a VAT bill, or to 0 otherwise,
        /// then recalculates the whole bill. With IsVatBill true, each line needs a non-null
        /// Product.
        /// </summary>
        private void ExecuteIsVatBill(object obj)
        {
            foreach (var prod in TrnMainBaseModelObj.ProdList)
            {
                if (IsVatBill)
                {
                    prod.ISVAT = prod.Product.VAT;
                }
                else
                {
                    prod.ISVAT = 0;
                }
            }
            TrnMainBaseModelObj.ReCalculateBill();
        }


        /// <summary>
        /// Opens the shipping dialog modally only when shipping and logistics is enabled. The
        /// dialog binds to this view model, and its add command stores the form and closes the
        /// window.
        /// </summary>
        private void ExecuteOpenShippping(object obj)
        {
            if (GlobalSetting.EnableShippingAndLogistics == 1)
            {
                shippingAndLogisticWindow = new ShippingAndLogisticWindow();
                shippingAndLogisticWindow.DataContext = this;
                shippingAndLogisticWindow.ShowDialog();
            }
        }

        /// <summary>
        /// The party dialog's view model receives this view model as an argument; any exception
        /// while building or showing the dialog is shown in a message box.
        /// </summary>
        private void ExecuteAddCustomerCommand(object obj)
        {
            try
            {
                POS.UserInterfaces.Transaction.wPartyDetails _win = new POS.UserInterfaces.Transaction.wPartyDetails();
                _win.DataContext = new POS.ViewModel.Transaction.Bill_Transaction.PartyDetailsViewModel(_win, this, null);
                _win.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        bool _IsVatBill = true;

        /// <summary>
        /// Keeps the view model's discount and barcode fields in step with the entry line. IDIS
        /// text without a '%' is an amount and text with one is a percentage: "50" gives 50 as an
        /// amount, and "10%" gives 10 as a percentage. The local TrnProdObj is the sender and hides
        /// the property of the same name.
        /// </summary>
        private void TrnProdObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IDIS")
            {
                TrnProd TrnProdObj = sender as TrnProd;

                if ((TrnProdObj.IDIS?.IndexOf("%") ?? -1) < 0)
                {
                    _IndDiscountValue = (TrnProdObj.IDIS?.Trim()).ToDecimal();

                    _IndDiscountByPercent = false;
                }
                else
                {
                    _IndDiscountValue = (TrnProdObj.IDIS.Replace("%", "").Trim()).ToDecimal();

                    _IndDiscountByPercent = true;
                }

                OnPropertyChanged("IndDiscountValue");
            }
            if (e.PropertyName == "BC")
            {
                TrnProd TrnProdObj = sender as TrnProd;
                // Writes the backing field and raises BARCODE by hand instead of assigning the
                // BARCODE property.
                _BARCODE = TrnProdObj.BC;
                OnPropertyChanged("BARCODE");
            }
        }

        private void GlobalClass_StaticPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Validates the entry line before the base add. Cash mode needs both a cash account and a
        /// cash party, and credit mode needs a party. Modes are compared in upper case, and any
        /// other mode, such as Bank, skips these checks.
        /// </summary>
        protected override void ExecuteAdd(object obj)
        {

            if (TrnMode.ToUpper() == "CASH")
            {
                if (SelectedAccount == null)
                {
                    MessageBox.Show(" Cash Account must be provided  ...Please select the value of the list", "Alert Message",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                    // The focus index is set and then reset to 0, so a later request for the same
                    // field changes the value again.
                    FocusedElement = 5;
                    FocusedElement = 0;
                    return;
                }


                if (SelectedCashParty == null)
                {
                    MessageBox.Show("Please select the Transaction Account from the list... ", "Alert Message",
                                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    FocusedElement = 6;
                    FocusedElement = 0;
                    return;
                }
            }
            if (TrnMode.ToUpper() == "CREDIT")
            {
                if (SelectedAccount == null)
                {
                    MessageBox.Show("Party must be provided  ...Please select the value of the list", "Alert Message",
                                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    FocusedElement = 5;
                    FocusedElement = 0;
                    return;
                }
            }

            // A negative net amount on the entry line stops the add; zero is allowed.
            if (TrnProdObj.NETAMOUNT < 0)
            {
                MessageBox.Show("Please insert the valid Amount. Net amount cannot be negative ", "Alert Message",
                                    MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            // Warns only on the bill's first line, while ProdList is still empty, and does not
            // stop the add.
            if (!GlobalClass.IsAuditEnabled && TrnMainBaseModelObj.ProdList.Count == 0)
            {
                MessageBox.Show("Database Server Audit is not Enabled. Please contact VELLENO Software for support." ,"Configuration Error" , MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
            // On a non-VAT bill each new line is forced to ISVAT 0 before it is added.
            if (!IsVatBill) { TrnProdObj.ISVAT = 0; }
            // Keeps a reference to the entry line as it was before the base add, which the check
            // below compares with TrnProdObj afterwards.
            var line = TrnProdObj;
            base.ExecuteAdd(obj);
            // Each added line is also written to the temporary draft, which NewMethod offers to
            // restore (a line the add refused stays the entry line and is not written).
            if (TrnProdObj != line)
                POS.Library.TempVouchers.SaveTempVoucher(line, TempVoucherName);


            // Recomputed after the base add, e.g. lines of "120.00" and "80.50" give "200.50".
            total = TrnMainBaseModelObj.ProdList.Sum(i => i.GENERIC.ToDecimal()).ToString();

            // Attaches the discount and barcode handler to whatever entry line TrnProdObj now
            // holds, then moves focus to field 9.
            TrnProdObj.PropertyChanged += TrnProdObj_PropertyChanged;
            FocusedElement = 9;
        }



        /// <summary>
        /// After the base load succeeds, TrnMode is taken from the voucher, which rebuilds
        /// AccountList for that mode, and the stored account IDs are checked against the lists.
        /// Raising SelectedAccount and SelectedCashParty makes bound views read those getters
        /// again. An exception is shown in a message box, and the method then returns true.
        /// </summary>
        public override bool LoadVoucher()
        {
            try
            {

                if (base.LoadVoucher())
                {
                    TrnMode = TrnMainBaseModelObj.TRNMODE;
                    AccountList.CheckDiscontinuedAccount(TrnMainBaseModelObj?.TRNAC);
                    CustomerList.CheckDiscontinuedAccount(TrnMainBaseModelObj?.PARAC);
                    CashCustomerList.CheckDiscontinuedAccount(TrnMainBaseModelObj?.PARAC);
                    OnPropertyChanged("SelectedAccount");
                    OnPropertyChanged("SelectedCashParty");
                    // A voucher without shipping data keeps the current ShippingAndLogistic form.
                    if (TrnMainBaseModelObj.ShippingAndLogistic != null)
                        ShippingAndLogistic = TrnMainBaseModelObj.ShippingAndLogistic;
                    return true;
                }


                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, FormTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                return true;
            }

        }

        /// <summary>
        /// The checks run in this order, and each failure returns before anything is saved:
        /// salesman, shipping details when enabled, non-negative flat discount and net amount, a
        /// yes/no confirmation, the account checks of the mode, and a cheque date when a cheque
        /// number is set. Prompts inside the try can still cancel. On success the bill prints, the
        /// voucher list refreshes, the draft lines are deleted and a new shipping form is created.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            // The salesman ID is copied before the compulsory-salesman check, so a chosen salesman
            // satisfies that check.
            if (SelectedSalesMan != null)
            {
                TrnMainBaseModelObj.SalesManID = SelectedSalesMan.SALESMANID.ToString();
            }
            if (GlobalSetting.CompulsorySalesManTag == 1 && string.IsNullOrEmpty(TrnMainBaseModelObj.SalesManID))
            {
                MessageBox.Show("Sales Man is not selected. Please select a sales man and try again", "Sales Invoice", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (GlobalSetting.EnableShippingAndLogistics == 1)
            {
                if (TrnMainBaseModelObj.ShippingAndLogistic == null)
                {
                    MessageBox.Show("Please add Shipping Details by pressing Ctrl+O");
                    return;
                }
            }

            if (TrnMainBaseModelObj._FlatDiscountValueDecimal < 0)
            {
                MessageBox.Show("Invalid Flat Discount percent.", "Sales Invoice [Save]", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (TrnMainBaseModelObj.NETAMNT < 0)
            {
                MessageBox.Show("Amount cannot be negative.", "Sales Invoice [Save]");
                return;
            }
            if (MessageBox.Show("You are going to save the transaction.Do you want to continue?", "Alert", MessageBoxButton.YesNo,
                MessageBoxImage.Warning) == MessageBoxResult.No)
            {
                return;
            }

            if (TrnMode.ToUpper() == "CASH")
            {
                if (SelectedAccount == null)
                {
                    MessageBox.Show(" Cash Account must be provided  ...Please select the value of the list", "Alert Message",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                    FocusedElement = 5;
                    FocusedElement = 0;
                    return;
                }


                if (SelectedCashParty == null)
                {
                    MessageBox.Show("Please select the Transaction Account from the list... ", "Alert Message",
                                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    FocusedElement = 6;
                    FocusedElement = 0;
                    return;
                }
            }
            if (TrnMode.ToUpper() == "CREDIT")
            {
                if (SelectedAccount == null)
                {
                    MessageBox.Show("Party must be provided  ...Please select the value of the list", "Alert Message",
                                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    FocusedElement = 5;
                    FocusedElement = 0;
                    return;
                }
            }
            if (!string.IsNullOrEmpty(TrnMainBaseModelObj.CHEQUENO))
            {
                if (!TrnMainBaseModelObj.CHEQUEDATE.HasValue)
                {
                    MessageBox.Show("Cheque Date must be Provided...");
                    return;
                }
            }
            // A missing server audit only warns, and the save goes on.
            if (!GlobalClass.IsAuditEnabled)
            {
                MessageBox.Show("Database Server Audit is not Enabled. Please contact VELLENO Software for support.", "Configuration Error", MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
            try
            {
                // For credit bills the bill-to name, address and VAT number come from the party
                // account, replacing any values the cash party wrote.
                if (TrnMode.Equals("Credit", StringComparison.CurrentCultureIgnoreCase))
                {
                    TrnMainBaseModelObj.BILLTO = SelectedAccount.ACNAME;
                    TrnMainBaseModelObj.BILLTOADD = SelectedAccount.ADDRESS;
                    TrnMainBaseModelObj.BILLTOTEL = SelectedAccount.VATNO;

                }
                // An empty address or VAT/PAN number asks for confirmation; any answer other than
                // Yes stops the save, and the finally block still runs.
                if (string.IsNullOrEmpty(TrnMainBaseModelObj.BILLTOADD))
                {
                    if (MessageBox.Show("Address for selected Party is not set. Do you want to proceed?", "Sales Bill",
                        MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }
                if (string.IsNullOrEmpty(TrnMainBaseModelObj.BILLTOTEL))
                {
                    if (MessageBox.Show("VAT/PAN No. for selected Party is not set. Do you want to proceed?", "Sales Bill",
                        MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }
                // Every line takes the voucher's cost centre, replacing any value set on the line.
                foreach (var prod in TrnMainBaseModelObj.ProdList)
                {
                    prod.COSTCENTER = TrnMainBaseModelObj.COSTCENTER;
                }
                // This writes a global setting, so mixed tender mode is set to 0 for the whole
                // application, not just for this voucher.
                GlobalSetting.GblEnableMixedTenderMode = 0;
                TrnMainBaseModelObj.IsOffline = 1;
                TrnMainBaseModelObj.ExpandProdDetail();
                // Selling rates are checked against cost rates across all lines, and a failed
                // check returns without saving.
                if (!ImsPosLibrary.Helpers.ImsPosModelValidation.ValidateSRateAgainstCRate(TrnMainBaseModelObj.ProdList.ToList(), FormTitle, TrnMainBaseModelObj.guid))
                {
                    return;
                }

                TrnMainBaseModelObj.PrepareTranList("");
                TrnmainSaveAndLoad saveMetodObj;
                // A proforma invoice saves its item lines but no ledger rows; every other voucher
                // type saves both.
                if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.ProformaInvoice)
                {
                    saveMetodObj = new TrnmainSaveAndLoad(TrnMainBaseModelObj) { DoSaveProd = true, DoSaveTran = false };
                }
                else
                {
                    saveMetodObj = new TrnmainSaveAndLoad(TrnMainBaseModelObj) { DoSaveProd = true, DoSaveTran = true };
                }
                PrepareBarcodeList(saveMetodObj);
                CommonValuesForSaveTrnmain();
                var result = saveMetodObj.SaveData("");
                // With BackendOnlineBilling 1 the original prints after a notice; otherwise the
                // user is asked first.
                if (result.status == "ok")
                {
                    if (GlobalSetting.BackendOnlineBilling == 1)
                    {
                        MessageBox.Show("Records are Saved Successfully.", "Sales Bill", MessageBoxButton.OK, MessageBoxImage.Information);
                        PrintCommand.Execute("Original");
                    }
                    else if (MessageBox.Show("The Records are successfully saved. Do you want to Print the voucher?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        PrintCommand.Execute("Original");
                    }

                    SetAction(ButtonAction.None);

                    GetVoucharlist();
                    POS.Library.TempVouchers.DeleteTempVouchers(TempVoucherName);
                    ShippingAndLogistic = new ShippingAndLogistic();
                    return;
                }
                else
                {
                    MessageBox.Show(result.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Runs on every exit from the try, including declined prompts, failed saves,
                // exceptions and success: whenever SummaryProdList has rows, it becomes ProdList
                // again.
                if (TrnMainBaseModelObj.SummaryProdList != null && TrnMainBaseModelObj.SummaryProdList.Count != 0)
                {
                    TrnMainBaseModelObj.ProdList = TrnMainBaseModelObj.SummaryProdList;
                }
            }
        }

        /// <summary>
        /// Turns a chosen proforma invoice into a new sales voucher. The loaded voucher replaces
        /// TrnMainBaseModelObj and is renamed and renumbered as a sales voucher. Its selections are
        /// then raised again for the view, and its total and bill are recalculated. The shipping
        /// form is loaded even when the voucher load returns null.
        /// </summary>
        public override void ProformaLoadVoucher()
        {
            TrnmainSaveAndLoad saveloadObj = new TrnmainSaveAndLoad(TrnMainBaseModelObj)
            {
                ConnString = ConnectionDbInfo.ConnectionString
            };

            var loadedTrnmain = saveloadObj.LoadVoucher(VoucherTypeEnum.ProformaInvoice, "", "", "");
            ShippingAndLogistic = saveloadObj.LoadShipping();
            if (loadedTrnmain != null)
            {
                _CheckTrn_Date = true;
                OnPropertyChanged("CheckTrn_Date");
                TrnMainBaseModelObj = loadedTrnmain;
                TrnMainBaseModelObj.SetDefaultVoucherName(VoucherTypeEnum.Sales);
                TrnMainBaseModelObj.VoucherPrefix = TrnMainBaseModelObj.VoucherAbbName;
                // The number is the prefix, the voucher number text, the division and the fiscal
                // ID joined with hyphens: prefix "TI", VnString "25", division "D1" and fiscal ID
                // "F1" give "TI25-D1-F1".
                TrnMainBaseModelObj.VCHRNO = TrnMainBaseModelObj.VoucherPrefix + VnString + "-" + TrnMainBaseModelObj.DIVISION + "-" + TrnMainBaseModelObj.PhiscalID;
                TrnMainBaseModelObj.VoucherType = VoucherTypeEnum.Sales;

                // A loaded voucher without TRN_DATE has the date check box cleared again.
                if (TrnMainBaseModelObj.TRN_DATE == null)
                {
                    _CheckTrn_Date = false;
                    OnPropertyChanged("CheckTrn_Date");

                }

                TrnMode = TrnMainBaseModelObj.TRNMODE;
                OnPropertyChanged("SelectedAccountTranMode");
                OnPropertyChanged("SelectedAccount");
                OnPropertyChanged("SelectedDivision");
                OnPropertyChanged("SelectedCashParty");
                OnPropertyChanged("SelectedCostcenter");
                OnPropertyChanged("SelectedSalesAccount");

                total = TrnMainBaseModelObj.ProdList.Sum(i => i.GENERIC.ToDecimal()).ToString();

                TrnMainBaseModelObj.ReCalculateBill();

                // Lines with Ptype 4 get vehicle details from BARCODE_DETAIL, matched on item code
                // and on the line's VCHRNO as the purchase voucher. One connection is opened per
                // such line, and a line with no match gets null VehicleDetails.
                foreach (var item in TrnMainBaseModelObj.ProdList)
                {
                    if (item.Ptype == 4)
                    {
                        using (SqlConnection connection = new SqlConnection(GlobalClass.DataConnectionString))
                        {
                            item.VehicleDetails = connection.Query<Vehicle>("SELECT VEHICLEENGINENO EngineNumber,VEHICLECHASISNO  ChasisNumber,VEHICLEREGISTRATIONNO  RegistrationNumber,MCODE Mcode,BARCODE Barcode,EDATE edate,COLOR Color,VEHICLEMODEL Model,VEHICLEREMARKS Remarks,TYPE type,VEHICLEPURCHASEVOUCHER pvchrno FROM BARCODE_DETAIL WHERE MCODE = @MCODE AND VEHICLEPURCHASEVOUCHER = @VCHRNO", new { MCODE = item.MCODE, VCHRNO = item.VCHRNO }).FirstOrDefault();
                        }
                    }
                }


                SetAction(ButtonAction.Edit);
                // The handler has to be attached to the newly loaded model, since a subscription
                // on the replaced object does not carry over.
                TrnMainBaseModelObj.PropertyChanged += TrnMainBaseModelObj_PropertyChanged;
                Tmode = "NEW";
            }

        }

        /// <summary>
        /// Clears the screen to an empty sales voucher. SelectDefaultAccount is set to false first,
        /// so that TrnMode = "Cash" in nullvalueForUndo rebuilds the cash list without selecting
        /// default accounts. The result is always false.
        /// </summary>
        public override  bool UndoMethod(object obj)
        {
            SelectDefaultAccount = false;
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.Sales, "", null);
            TrnMainBaseModelObj.PropertyChanged += TrnMainBaseModelObj_PropertyChanged;
            nullvalueForUndo();
            return false;
        }
        /// <summary>
        /// Starts a blank voucher and offers any saved draft lines for this screen. Yes appends
        /// them to ProdList as they are, and No deletes the draft. Only after that are
        /// SelectDefaultAccount set and ChooseAccountList run, which in cash mode picks the default
        /// cash party and the terminal's cash account.
        /// </summary>
        public override void NewMethod(object obj)
        {
            UndoMethod(null);
            forNewVoucher();
            // UndoMethod closed the entry panel; the new voucher opens it, as the base NewMethod does.
            EntryPanelEnabled = true;
            FocusedElement = 2;
            FocusedElement = 0;
            // Wholesale pricing is on when OnlyWholesaleRateInBackend is 1.
            TrnMainBaseModelObj.IsWholesale = GlobalSetting.OnlyWholesaleRateInBackend == 1;
            var tvouchers = POS.Library.TempVouchers.GetTempVouchers(TempVoucherName);
            if (tvouchers.Count() > 0)
            {
                if (MessageBox.Show("Would you like to restore your previous progress?", "Sales Invoice", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    foreach (var vtran in tvouchers)
                    {
                        TrnMainBaseModelObj.ProdList.Add(vtran);
                    }

                }
                else
                {
                    POS.Library.TempVouchers.DeleteTempVouchers(TempVoucherName);
                }


            }
            SelectDefaultAccount = true;
            ChooseAccountList();


        }
        /// <summary>
        /// Builds a canteen bill for one past day. The date must be earlier than the server's date,
        /// a gap after the next date still to be billed asks for confirmation, and a day already
        /// billed is refused. For example, with server date day 10 and next unbilled day 6,
        /// choosing day 10 is refused and day 8 asks first. Loaded lines take the current
        /// warehouse.
        /// </summary>
        private void LoadCanteenKot(object obj)
        {
            try
            {
                if (TrnMainBaseModelObj.TRNDATE >= GlobalClass.ServerDate.Date)
                {
                    MessageBox.Show("Cannot generate invoice for selected date. Please select a past date.", "Sales Invoice",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                CanteenDataAccess canteenDataAccess = new CanteenDataAccess();
                var nextTrnDate = canteenDataAccess.GetNextTrnDate();
                if (TrnMainBaseModelObj.TRNDATE > nextTrnDate)
                {
                    if (System.Windows.MessageBox.Show($"The bills before {TrnMainBaseModelObj.TRNDATE} date is not generated. Do you still want to continue?", "Sales Invoice",
                        System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
                    {
                        return;
                    }
                }
                if (canteenDataAccess.CheckIfTransactionAlreadyExists(TrnMainBaseModelObj.TRNDATE))
                {
                    MessageBox.Show("The bill is already Generated int.", "Alert Message", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    return;
                }
                TrnMainBaseModelObj.VMODE = 1;
                foreach (var prod in canteenDataAccess.GetCanteenBillData(TrnMainBaseModelObj.TRNDATE))
                {
                    prod.WAREHOUSE = GlobalClass.CurWarehouse;
                    TrnMainBaseModelObj.ProdList.Add(prod);
                }
                TrnMainBaseModelObj.ReCalculateBill();
                // Replaces the TOTAMNT computed by ReCalculateBill with the plain sum of line
                // AMOUNT values.
                TrnMainBaseModelObj.TOTAMNT = TrnMainBaseModelObj.ProdList.Sum(x => x.AMOUNT);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        public bool ExcludeVAT
        {
            get { return _ExcludeVAT; }
            set
            {
                _ExcludeVAT = value;
                OnPropertyChanged("ExcludeVAT");
            }
        }
        /// <summary>
        /// Setting the flag rewrites ISVAT on every existing line and recalculates the bill before
        /// raising the change.
        /// </summary>
        public bool IsVatBill
        {
            get { return _IsVatBill; }
            set
            {
                _IsVatBill = value;
                ExecuteIsVatBill(null);
                OnPropertyChanged("IsVatBill");
            }
        }

        /// <summary>
        /// Resolves the cost centre by name from the voucher's COSTCENTER on each read. Storing one
        /// writes its name back, and setting null leaves COSTCENTER unchanged.
        /// </summary>
        public TCostCenter SelectedCostcenter
        {
            get
            {
                if (TrnMainBaseModelObj.COSTCENTER != null)
                {
                    _SelectedCostcenter = _costCenters.Where(x => x.CostCenterName == TrnMainBaseModelObj.COSTCENTER).FirstOrDefault();
                }
                return _SelectedCostcenter;
            }
            set
            {
                _SelectedCostcenter = value;
                if (_SelectedCostcenter != null)
                {
                    TrnMainBaseModelObj.COSTCENTER = _SelectedCostcenter.CostCenterName;
                }
                OnPropertyChanged("SelectedCostcenter");
            }
        }

        public string SelectedWarehouse
        {
            get { return _SelectedWarehouse; }
            set
            {
                _SelectedWarehouse = value;
                OnPropertyChanged("SelectedWarehouse");
            }
        }

        public string POVoucher
        {
            get { return _POVoucher; }
            set
            {
                _POVoucher = value;
                OnPropertyChanged("POVoucher");
            }
        }

        /// <summary>
        /// Stores the mode, rebuilds AccountList for it, then writes it to the voucher's TRNMODE.
        /// ChooseAccountList matches "Credit", "Bank" and "Cash" exactly, so any other spelling
        /// keeps the previous account list.
        /// </summary>
        public string TrnMode
        {
            get { return _TrnMode; }
            set
            {
                _TrnMode = value;
                ChooseAccountList();
                TrnMainBaseModelObj.TRNMODE = value;
                OnPropertyChanged("TrnMode");
            }
        }

        /// <summary>
        /// Loads every SALESMAN row on first read and keeps that list.
        /// </summary>
        public ObservableCollection<SalesMan> SalesManList
        {
            get
            {
                if (_SalesManList == null)
                {
                    using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                    {
                        _SalesManList = new ObservableCollection<SalesMan>(conn.Query<SalesMan>("SELECT * FROM SALESMAN"));
                    }
                }
                return _SalesManList;
            }
            set
            {
                _SalesManList = value;
                OnPropertyChanged("SalesManList");
            }
        }

        public SalesMan SelectedSalesMan
        {
            get { return _SelectedSalesMan; }
            set
            {
                _SelectedSalesMan = value;
                OnPropertyChanged("SelectedSalesMan");
            }
        }

        /// <summary>
        /// Moves the selected grid row back into the entry panel for editing and removes it from
        /// the bill. The selected row itself is the one removed.
        /// </summary>
        protected override void ExecuteGridLoad(object obj)
        {
            if (selectedTrnProd == null) return;
            // The row is copied into a new TrnProd, so the entry line is a separate object from
            // the row about to leave ProdList.
            TrnProdObj = selectedTrnProd.CopyPropertyValues(new TrnProd()) as TrnProd;
            SelectedProduct = selectedTrnProd.MCODE;
            // The item's alternate units are read from the database again, and the line's unit is
            // then matched by name.
            productObj.AlternateUnits = new ObservableCollection<AlternateUnit>(new ProductSaveAndUpdate().GetItemAltUnits(selectedTrnProd.MCODE));
            SelectedAltUnit = productObj.AlternateUnits.Where(x => x.ALTUNIT == selectedTrnProd.ALTUNIT).FirstOrDefault();
            // The custom format drops trailing zeros: 12.50 gives "12.5" and 0 gives an empty
            // string.
            TrnProdObj.ALTRATESTR = selectedTrnProd.ALTRATE.ToString("#.#########");
            TrnProdObj.AltQty = selectedTrnProd.AltQty;
            TrnProdObj.AltQtyStr = selectedTrnProd.AltQtyStr;
            TrnProdObj.MCODE = selectedTrnProd.MCODE;
            TrnProdObj.MENUCODE = selectedTrnProd.MENUCODE;
            TrnProdObj.ITEMDESC = selectedTrnProd.DESCRIPTION;
            TrnProdObj.COLOR = selectedTrnProd.Product?.COLOR;
            TrnProdObj.BC = selectedTrnProd.BC;
            TrnProdObj.Product = selectedTrnProd.Product;
            ExecuteGridLoadForDiscount(selectedTrnProd);
            SelectedWarehouse = selectedTrnProd.WAREHOUSE;
            _BARCODE = selectedTrnProd.BC;
            OnPropertyChanged("BARCODE");
            // After the removal the total is recomputed, the flat discount is spread again when
            // one is set, and the whole bill is recalculated.
            TrnMainBaseModelObj.ProdList.Remove(selectedTrnProd);
            total = TrnMainBaseModelObj.ProdList.Sum(i => i.GENERIC.ToDecimal()).ToString();
            if (TrnMainBaseModelObj.FlatDiscountValue.ToDecimal() > 0)
            {
                TrnMainBaseModelObj.SetFlatDiscount();
            }
            TrnMainBaseModelObj.ReCalculateBill();
        }

        /// <summary>
        /// Resets the entry line, selections, discounts and flags after an undo. TrnMode = "Cash"
        /// rebuilds AccountList, and the last line unticks the sales order box, which does not open
        /// the import, since only ticking does.
        /// </summary>
        public void nullvalueForUndo()
        {
            TrnProdObj = new TrnProd();
            // The new entry line takes the voucher's exchange rate and gets the discount and
            // barcode handler.
            TrnProdObj.EXRATE = TrnMainBaseModelObj.EXRATE;
            TrnProdObj.PropertyChanged += TrnProdObj_PropertyChanged;
            importMode = null;

            SelectedAccount = null;
            SelectedCashParty = null;
            SelectedCostcenter = null;
            SelectedProduct = null;
            SelectedWarehouse = GlobalClass.CurUser.userWarehouse;

            SelectedSalesAccount = null;
            // In View mode, vn and VnString keep the voucher number on show.
            if (_action.Mode() != ButtonAction.View)
            {
                vn = 0;
                VnString = string.Empty;
            }
            total = null;
            BARCODE = null;

            productObj = new Product();
            _IndDiscountValue = 0;
            TrnMainBaseModelObj._FlatDiscountValueDecimal = 0;
            CheckTrn_Date = false;
            CheckChequeDate = false;
            OnPropertyChanged("IndDiscountValue");
            OnPropertyChanged("FlatDiscountValue");
            importMode = null;
            EntryPanelEnabled = false;
            FocusedElement = 1;
            AccountList?.RemoveDiscontinuedAccount();
            CashCustomerList?.RemoveDiscontinuedAccount();
            CustomerList?.RemoveDiscontinuedAccount();
            TrnMode = "Cash";
            TrnMainBaseModelObj._FlatDiscountValueDecimal = 0;
            SalesOrderWiseIsChecked = false;
        }

        /// <summary>
        /// Runs the delivery or sales-order import. The dialog opens filtered by the entry
        /// warehouse and party. On OK with at least one ticked row of positive QUANTITY2, the
        /// bill's lines are replaced by those rows, prorated to the quantity taken. A cancel or an
        /// empty pick falls through to untick the sales order box.
        /// </summary>
        private void ImportDeliveryWiseWise()
        {
            PartyWiseItemListViewModel partyWiseItemListViewModel = null;
            if (DeliveryWiseIsChecked == true)
            {
                partyWiseItemListViewModel = new PartyWiseItemListViewModel(VoucherTypeEnum.TaxInvoice, null);
            }
            else if (SalesOrderWiseIsChecked == true)
            {
                partyWiseItemListViewModel = new PartyWiseItemListViewModel(VoucherTypeEnum.TaxInvoice, "byorder");
            }
            else
            {
                return;
            }


            partyWiseItemListViewModel.WareHouse = TrnProdObj.WAREHOUSE;
            partyWiseItemListViewModel.Party = TrnMainBaseModelObj.PARAC;
            Window partyListWin;
            if (CompanyWiseSetting.EnableSTRAdvertMode)
            {
                partyListWin = new PartyWiseItemList_Str();
            }
            else
            {
                partyListWin = new PartyWiseItemList();
            }
            partyListWin.DataContext = partyWiseItemListViewModel;
            partyListWin.ShowDialog();
            if (partyListWin.DialogResult == true)
            {
                if (partyWiseItemListViewModel.OrderedReferenceList.Any(a => a.QUANTITY2 > 0 && a.RowChecked == true))
                {

                    // If a different party was picked in the dialog, it is selected according to
                    // mode: cash mode searches CustomerList for the cash party, and credit mode
                    // searches AccountList for the account.
                    if (TrnMainBaseModelObj.PARAC != partyWiseItemListViewModel.Party)
                    {
                        if (TrnMode.Equals("Cash", StringComparison.CurrentCultureIgnoreCase))
                        {
                            SelectedCashParty = CustomerList.FirstOrDefault(x => x.ACID == partyWiseItemListViewModel.Party);
                        }
                        else if (TrnMode.Equals("Credit", StringComparison.CurrentCultureIgnoreCase))
                        {
                            SelectedAccount = AccountList.FirstOrDefault(x => x.ACID == partyWiseItemListViewModel.Party);
                        }

                    }

                    EntryPanelEnabled = false;

                    // With multiple references allowed, REFORDBILL lists each voucher's text
                    // before its first '-', separated by commas: "SO12-A-1,SO15-A-1" builds
                    // ",SO12,SO15", and Substring(1) drops the leading comma to leave "SO12,SO15".
                    // Otherwise the dialog's SelectedVouchers is stored as given.
                    if (GlobalSetting.EnableMultiRefInAVchr)
                    {
                        string refBills = string.Empty;
                        if (partyWiseItemListViewModel.SelectedVouchers != null)
                        {
                            partyWiseItemListViewModel.SelectedVouchers?.Split(new char[] { ',' })?.ToList()?.
                                ForEach(x => { refBills += ',' + x?.Split(new char[] { '-' }).FirstOrDefault(); });
                        }
                        else
                        {
                            partyWiseItemListViewModel.OrderedReferenceList.Where(x => x.RowChecked)?.GroupBy(x => x.VCHRNO)?.
                                ToList()?.ForEach(x => { refBills += ',' + x.Key?.Split(new[] { '-' }).FirstOrDefault(); });
                        }
                        TrnMainBaseModelObj.REFORDBILL = refBills.Substring(1);

                    }
                    else
                    {
                        TrnMainBaseModelObj.REFORDBILL = partyWiseItemListViewModel.SelectedVouchers;
                    }
                    // Existing lines are dropped before the imported ones are added.
                    TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>();

                    if (DeliveryWiseIsChecked)
                    {
                        importMode = "DeliveryWise";
                        TrnMainBaseModelObj.PRESCRIBEBY = partyWiseItemListViewModel.PRESCRIBEBY;
                    }
                    else if (SalesOrderWiseIsChecked)
                    {
                        importMode = "SalesOrderWise";
                    }
                    var orderedRef = GetOrderReference(partyWiseItemListViewModel);
                    foreach (var prod in orderedRef)
                    {
                        if (prod.QUANTITY2 > 0 && prod.RowChecked == true)
                        {
                            prod.VoucherType = TrnMainBaseModelObj.VoucherType;
                            prod.Product = new Product(prod.MCODE, true);
                            // The difference uses the original Quantity, so it is taken before
                            // Quantity is overwritten below. Discounts are prorated by the
                            // quantity taken: ordered 10 with a flat discount of 50, taking 4
                            // gives 20. Quantity and RealQty become QUANTITY2 times CONFACTOR,
                            // e.g. 4 × 12 = 48, while AltQty keeps 4.
                            prod.QuantityDifference = prod.Quantity - prod.QUANTITY2;
                            prod.FLATDISCOUNT = prod.FLATDISCOUNT / prod.Quantity * prod.QUANTITY2;
                            prod.INDDISCOUNT = prod.INDDISCOUNT / prod.Quantity * prod.QUANTITY2;
                            prod.AltQty = prod.QUANTITY2;
                            prod.Quantity = prod.QUANTITY2 * prod.CONFACTOR;
                            prod.RealQty = prod.QUANTITY2 * prod.CONFACTOR;
                            // Order imports use the dialog's warehouse, and delivery imports use
                            // the fixed name DefaultDeliveryWarehouse.
                            if (SalesOrderWiseIsChecked)
                            {
                                prod.WAREHOUSE = partyWiseItemListViewModel.WareHouse;
                            }
                            else if (DeliveryWiseIsChecked)
                            {
                                prod.WAREHOUSE = "DefaultDeliveryWarehouse";
                            }
                            TrnMainBaseModelObj.ProdList.Add(prod);

                        }

                    }
                    // The remark comes from the first reference row. The summed flat discount
                    // becomes the voucher's flat discount text, and when lines also carry
                    // individual discounts, OverWriteIndDiscount is set to 0 first.
                    TrnMainBaseModelObj.REMARKS = orderedRef.FirstOrDefault()?.REMARKS;
                    TrnMainBaseModelObj.TOTALFLATDISCOUNT = TrnMainBaseModelObj.ProdList.Sum(x => x.FLATDISCOUNT);
                    if (TrnMainBaseModelObj.TOTALFLATDISCOUNT > 0)
                    {
                        if (TrnMainBaseModelObj.ProdList.Sum(x => x.INDDISCOUNT) > 0)
                        {
                            TrnMainBaseModelObj.OverWriteIndDiscount = 0;
                        }
                        TrnMainBaseModelObj.FlatDiscountValue = TrnMainBaseModelObj.TOTALFLATDISCOUNT.ToString();
                    }
                    TrnMainBaseModelObj.ReCalculateBill();
                    // TOTAMNT is set to the sum of line amounts after the recalculation.
                    TrnMainBaseModelObj.TOTAMNT = TrnMainBaseModelObj.ProdList.Sum(x => x.AMOUNT);
                    return;
                }
            }
            // The untick waits about 100 ms and is posted to the captured UI context, so it runs
            // after the setter that opened the dialog has returned rather than inside it.
            Task.Factory.StartNew((a) => { Thread.Sleep(100); }, TaskScheduler.Default).ContinueWith((a) =>
            {
                SalesOrderWiseIsChecked = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// A configured PDF design for the voucher's default prefix takes precedence. Otherwise
        /// "Original" (in any case) prints a "Tax Invoice" copy and an "Invoice" copy, plus another
        /// "Invoice" when EnableThirdCopyInTi is 1. Any other argument, including null, prints one
        /// "Invoice" with the reprint caption and records a print log entry.
        /// </summary>
        public override void PrintMethod(object obj)
        {
            if (ImsPosLibraryCore.Helper.Extensions.ValidateInPdfPrintConfig(ConnectionDbInfo.ConnectionString, GlobalClass.GetVoucherDefaultPrefix(TrnMainBaseModelObj.VoucherType)).status == "ok")
            {
                ImsPosLibrary.ViewModel.PrintFunction.PdfDesignerPrint(TrnMainBaseModelObj.VCHRNO,
                    TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, GlobalClass.GetVoucherDefaultPrefix(TrnMainBaseModelObj.VoucherType), "", "");
            }
            else
            {
                if (obj != null && obj.ToString().Equals("Original", StringComparison.CurrentCultureIgnoreCase))
                {
                    string printCaption = "original";
                    ImsPosLibrary.Helpers.PrintRdlcHelper.PrintRdlTIBill(TrnMainBaseModelObj.VCHRNO,
                        TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, "", printCaption, TrnMainBaseModelObj.VoucherType, false, "Tax Invoice");
                    ImsPosLibrary.Helpers.PrintRdlcHelper.PrintRdlTIBill(TrnMainBaseModelObj.VCHRNO,
                         TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, "", printCaption, TrnMainBaseModelObj.VoucherType, false, "Invoice");
                    if (GlobalSetting.EnableThirdCopyInTi == 1)
                    {
                        ImsPosLibrary.Helpers.PrintRdlcHelper.PrintRdlTIBill(TrnMainBaseModelObj.VCHRNO,
                        TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, "", printCaption, TrnMainBaseModelObj.VoucherType, false, "Invoice");
                    }
                }
                else
                {
                    var printTag = GlobalClass.GetReprintCaption(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.PhiscalID, TrnMainBaseModelObj.DIVISION);

                    ImsPosLibrary.Helpers.PrintRdlcHelper.PrintRdlTIBill(TrnMainBaseModelObj.VCHRNO,
                        TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, string.Empty, printTag, TrnMainBaseModelObj.VoucherType, false, "Invoice");
                    ActivityLog.SavePrintLog(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.TRNUSER,
                        TrnMainBaseModelObj.PhiscalID);
                }
            }
        }
        /// <summary>
        /// Prints three documents for the current voucher, all captioned "original": one as a sales
        /// delivery and two as transfer journal vouchers.
        /// </summary>
        public void PrintGatePass(object obj)
        {
            ImsPosLibrary.Helpers.PrintRdlcHelper.PrintRdlTIBill(TrnMainBaseModelObj.VCHRNO,
                TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, string.Empty, "original", VoucherTypeEnum.SalesDelivery, false, "Invoice");
            ImsPosLibrary.Helpers.PrintRdlcHelper.PrintRdlTIBill(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, string.Empty, "original", VoucherTypeEnum.TransferJournalVoucher, false, "Invoice");
            ImsPosLibrary.Helpers.PrintRdlcHelper.PrintRdlTIBill(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, string.Empty, "original", VoucherTypeEnum.TransferJournalVoucher, false, "Invoice");

        }
        /// <summary>
        /// After the base refresh, the account list is rebuilt from the static collections for the
        /// current mode.
        /// </summary>
        public override void RepositoryChanged()
        {
            base.RepositoryChanged();
            OnPropertyChanged("AccountList");
            ChooseAccountList();
        }

        /// <summary>
        /// Each case copies a static list into a new collection, so adding or removing entries in
        /// AccountList leaves the static list unchanged. In cash mode with SelectDefaultAccount
        /// true, the cash party becomes the first customer whose PMODE is "Cash" (in any case), and
        /// the account becomes the terminal's account; either is null when nothing matches. A null
        /// or unknown TrnMode leaves AccountList as it was.
        /// </summary>
        private void ChooseAccountList()
        {
            switch (TrnMode)
            {
                case "Credit":

                    AccountList = new ObservableCollection<TAcList>(ImsPosLibraryCore.Helper.StaticCollection.CustomerList);
                    break;

                case "Bank":
                    AccountList = new ObservableCollection<TAcList>(ImsPosLibraryCore.Helper.StaticCollection.BankList);
                    break;

                case "Cash":
                    AccountList = new ObservableCollection<TAcList>(ImsPosLibraryCore.Helper.StaticCollection.CashList);

                    if (SelectDefaultAccount == true)
                    {
                        SelectedCashParty = CustomerList.FirstOrDefault(x => x.PMODE?.Equals("Cash", System.StringComparison.CurrentCultureIgnoreCase) == true);
                        SelectedAccount = AccountList.FirstOrDefault(x => x.ACID == GlobalClass.TerminalAccount);
                    }
                    break;
            }
        }
        /// <summary>
        /// Import is allowed only in New mode and once a party is selected; otherwise a warning is
        /// shown and the base import does not run.
        /// </summary>
        protected override void ExecuteImport(object obj)
        {
            if (_action.Mode() != ButtonAction.New)
            {
                MessageBox.Show("Please, Click New To Import.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (SelectedAccount == null)
            {
                MessageBox.Show("Please choose the Party Name", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            base.ExecuteImport(obj);
        }

        /// <summary>
        /// When EnableSTRAdvertMode is on, the ticked rows collapse to one line per RATE. Days
        /// counts ticked rows, not distinct dates, and the date range keeps the text before the
        /// first space of each date's string form. The distinct voucher numbers go to RefDelList
        /// and the dialog's screen to COSTCENTER. Otherwise the dialog's own collection is
        /// returned, so the caller's changes alter those same rows.
        /// </summary>
        ObservableCollection<TrnProd> GetOrderReference(PartyWiseItemListViewModel dataContext)
        {
            if (CompanyWiseSetting.EnableSTRAdvertMode)
            {
                int Days = dataContext.OrderedReferenceList.Where(x => x.RowChecked).Count();
                string MaxDate = dataContext.OrderedReferenceList.Where(x => x.RowChecked).Max(x => x.TDate).ToString();
                string MinDate = dataContext.OrderedReferenceList.Where(x => x.RowChecked).Min(x => x.TDate).ToString();
                TrnMainBaseModelObj.RefDelList =
                dataContext.OrderedReferenceList.Where(x => x.RowChecked)?.GroupBy(x => x.VCHRNO)?.Select(x => new { REFNO = x.Key })?.ToArray();
                TrnMainBaseModelObj.COSTCENTER = dataContext.SelectedScreen;
                // Within a group, QUANTITY2 is the summed Quantity and every other field comes
                // from the first row: three ticked rows at rate 500 with quantities 1, 2 and 3
                // give one line with QUANTITY2 6 and Quantity 1.
                return dataContext.OrderedReferenceList.Where(x => x.RowChecked)?.GroupBy(x => x.RATE)?.Select(p => new TrnProd
                {
                    RATE = p.Key,
                    FRATE = p.First().FRATE,
                    QUANTITY2 = p.Sum(s => s.Quantity),
                    ITEMDESC = "Brand : " + p.First().ITEMDESC,
                    MCODE = p.First().MCODE,
                    VoucherType = p.First().VoucherType,
                    Quantity = p.First().Quantity,
                    CONFACTOR = p.First().CONFACTOR,
                    WAREHOUSE = p.First().WAREHOUSE,
                    RowChecked = p.First().RowChecked,
                    ALTRATE = p.First().ALTRATE,
                    ALTRATESTR = p.First().ALTRATESTR,
                    ALTUNIT = p.First().ALTUNIT,
                    BC = p.First().BC,
                    DIVISION = p.First().DIVISION,
                    EXRATE = p.First().EXRATE,
                    INVOICENO = p.First().INVOICENO,
                    MENUCODE = p.First().MENUCODE,
                    PhiscalID = p.First().PhiscalID,
                    REALRATE = p.First().REALRATE,
                    UNIT = p.First().UNIT,
                    TDate = p.First().TDate,
                    VCHRNO = p.First().VCHRNO,
                    REMARKS = $"As Per Content, Advertisement released at WTC Right Board {MinDate.Split(' ')[0]} - {MaxDate.Split(' ')[0]} Days {Days}."
                }).ToObservableCollection();
            }
            else
            {
                return dataContext.OrderedReferenceList;
            }
        }

        /// <summary>
        /// Loads the cash party list as a UNION of two sources. The first is account rows: ACID
        /// beginning 'PA', TYPE 'A', PTYPE 'C' or COMMON 1, plus the static active and division
        /// conditions appended as SQL text. The second is customer profiles with no account, whose
        /// CUSTID, CUSTNAME and PANNO fill ACID, ACNAME and VATNO. UNION removes identical rows,
        /// and the DIVISION parameter is supplied for the appended conditions.
        /// </summary>
        private void GetCashCustomer()
        {
            using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                conn.Open();
                CashCustomerList = conn.Query<TAcList>("SELECT ACID, ACNAME, ADDRESS, VATNO " +
                        " FROM RMD_ACLIST WHERE LEFT(ACID,2) = 'PA' AND TYPE='A' AND ( PTYPE = 'C' OR COMMON = 1) " +
                        $"{ImsPosLibraryCore.Helper.StaticCollection.accountActiveCondition} {ImsPosLibraryCore.Helper.StaticCollection.divisionWiseAccountCondition}" +
                        " UNION SELECT CUSTID, CUSTNAME, ADDRESS, PANNO from CustomerProfile WHERE CUSTACCOUNT IS NULL", new { DIVISION = GlobalClass.DIVISION }).ToList();
            }
        }
    }
}
