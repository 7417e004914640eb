/*
 * Adds to the entry-screen view model the helpers for importing product lines from a spreadsheet,
 * attaching vehicle records from BARCODE_DETAIL to the current line, switching side popups,
 * looking up and validating batches, and asking the user about stock limits. Most methods work on
 * the same shared state: the voucher in TrnMainBaseModelObj and its ProdList, the line being
 * edited in TrnProdObj, and the vehicle in vObj. The vehicle dialogs use this view model as their
 * DataContext, so whatever they edit through vObj is read back here after ShowDialog returns. Each
 * check method returns false when the user cancels or a rule fails, and shows its own message
 * before doing so.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

namespace POS.Library
{
    public partial class ucEntryPartViewModel : BaseViewModel
    {
        #region ValidateTrnProd
        /// <summary>
        /// Turns each imported spreadsheet row into a ProdList line. Column names are matched
        /// case-insensitively, and a missing column leaves its value empty. A row with no
        /// properties ends the whole import at that point, so any later rows are not read. Lines
        /// added before an exception, such as a quantity that Convert.ToDecimal cannot parse, stay
        /// in the list.
        /// </summary>
        public void CsvToProdList()
        {
            try
            {
                List<GenericObject> ListOfMenuItems = CsvToDataTable.FromExcel().ToList();
                foreach (var row in ListOfMenuItems)
                {
                    if (row.Properties == null || row.Properties.Count <= 0)
                        return;
                    string menucode = "";
                    string barcode = "";
                    string quantity = "";
                    string warehouse = "";
                    // ToUpper on the property name makes "MenuCode", "menucode" and "MENUCODE" all
                    // match.
                    GenericProperty props = row.Properties.FirstOrDefault(x => x.Name.ToUpper() == "MENUCODE");
                    if (props != null)
                        menucode = props.Value.ToString();

                    props = row.Properties.FirstOrDefault(x => x.Name.ToUpper() == "BARCODE");
                    if (props != null)
                        barcode = props.Value.ToString();

                    props = row.Properties.FirstOrDefault(x => x.Name.ToUpper() == "QUANTITY");
                    if (props != null)
                        quantity = props.Value.ToString();

                    props = row.Properties.FirstOrDefault(x => x.Name.ToUpper() == "WAREHOUSE");
                    if (props != null)
                        warehouse = props.Value.ToString();

                    TMenuitem tMenuitemObj = null;
                    // Each row opens and closes its own connection.
                    using (var con = new SqlConnection(GlobalClass.DataConnectionString))
                    {
                        con.Open();
                        // A menu code wins over a barcode. If both are given, the barcode is
                        // ignored even when the menu code turns out to be invalid.
                        if (!string.IsNullOrWhiteSpace(menucode))
                        {
                            // Only active items are matched. If several rows match, FirstOrDefault
                            // keeps the first.
                            tMenuitemObj = con.Query<TMenuitem>("SELECT  MCODE,MENUCODE,BARCODE,DESCA,BASEUNIT,PRATE_A,RATE_A, VAT  FROM MENUITEM WHERE ISACTIVE = 1 and MENUCODE = @menucode", new { menucode = menucode }).FirstOrDefault();
                            if (tMenuitemObj == null)
                            {
                                // An unknown code only warns the user. The row is then skipped by
                                // the null check below, and the import goes on with the next row.
                                MessageBox.Show("Invalid MenuCode :" + menucode);
                            }
                        }
                        else if (!string.IsNullOrWhiteSpace(barcode))
                        {
                            tMenuitemObj = con.Query<TMenuitem>("SELECT MCODE,MENUCODE,BARCODE,DESCA,BASEUNIT,PRATE_A,RATE_A, VAT FROM MENUITEM WHERE ISACTIVE = 1 and BARCODE = @barcode", new { barcode = barcode }).FirstOrDefault();
                            if (tMenuitemObj == null)
                            {
                                MessageBox.Show("Invalid Barcode :" + barcode);
                            }
                        }
                    }
                    // A line is added only when an active item was found and a quantity was given.
                    // When neither code is given, no item is looked up, so no line is added.
                    if (tMenuitemObj != null && !string.IsNullOrWhiteSpace(quantity))
                    {
                        // UNIT and ALTUNIT both take the item's base unit, so imported quantities
                        // are in base units. The sales and purchase rates come from the item's A
                        // rates.
                        TrnMainBaseModelObj.ProdList.Add(new TrnProd()
                        {
                            MCODE = tMenuitemObj.MCODE,
                            MENUCODE = tMenuitemObj.MENUCODE,
                            ITEMDESC = tMenuitemObj.DESCA,
                            BC = tMenuitemObj.BARCODE,
                            UNIT = tMenuitemObj.BASEUNIT,
                            ALTUNIT = tMenuitemObj.BASEUNIT,
                            RATE = tMenuitemObj.RATE_A,
                            PRATE = tMenuitemObj.PRATE_A,
                            WAREHOUSE = warehouse,
                            Quantity = Convert.ToDecimal(quantity),
                            ISVAT = tMenuitemObj.VAT,
                    });
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message + "(CsvToPtodList)");
            }
            // This runs whether or not the import failed, so editing is enabled again in every
            // case.
            EditEnabled = true;
        }

        /// <summary>
        /// Source list shown by the vehicle chooser dialog. It is replaced as a whole on each
        /// query, and the change is raised so the dialog rebinds.
        /// </summary>
        public ObservableCollection<Vehicle> Vehicles
        {
            get { return _Vehicles; }
            set
            {
                _Vehicles = value;
                OnPropertyChanged("Vehicles");
            }
        }
        /// <summary>
        /// The vehicle being edited or chosen in the vehicle dialogs. The dialogs bind to it
        /// through this view model.
        /// </summary>
        public Vehicle vObj
        {
            get { return _vObj; }
            set
            {
                _vObj = value;
                OnPropertyChanged("vObj");
            }
        }
        /// <summary>
        /// Opens the vehicle entry dialog for the current line. The dialog starts from the line's
        /// existing vehicle, or from a blank one.
        /// </summary>
        protected void ExecuteVehiclesDetailEntryCommand(object obj)
        {
            try
            {
                UserInterfaces.Transaction.VehiclesDetailsEntryDialog _dialog = new UserInterfaces.Transaction.VehiclesDetailsEntryDialog();
                if (TrnProdObj.VehicleDetails != null)
                {
                    vObj = TrnProdObj.VehicleDetails;
                }
                else
                {
                    vObj = new Vehicle();
                }
                _dialog.DataContext = this;
                // The dialog blocks here. When its add command succeeds, it stores the vehicle on
                // TrnProdObj.VehicleDetails before closing.
                _dialog.ShowDialog();
                if (TrnProdObj.VehicleDetails != null)
                {
                    // The barcode is written to the backing field and the change is raised by
                    // hand, so the line's barcode follows the vehicle without running the BARCODE
                    // setter.
                    TrnProdObj.BC = TrnProdObj.VehicleDetails.Barcode;
                    _BARCODE = TrnProdObj.BC;
                    OnPropertyChanged("BARCODE");
                }
                else
                {
                    // If the line still has no vehicle, the dialog was cancelled, so the
                    // half-filled vObj is dropped.
                    vObj = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// Validates the entered vehicle and saves it on the current line. obj is expected to be
        /// the dialog window, which is closed with a true result on success.
        /// </summary>
        protected void ExecuteAddVehiclesDetailsCommand(object obj)
        {
            try
            {
                if (vObj != null)
                {
                    // Engine, chassis and registration numbers are the required fields. Empty
                    // strings count as missing, but whitespace-only values pass.
                    if (string.IsNullOrEmpty(vObj.EngineNumber) || string.IsNullOrEmpty(vObj.ChasisNumber) || string.IsNullOrEmpty(vObj.RegistrationNumber))
                    {
                        MessageBox.Show("Please Fill the Compulsory Field indicated by * sign");
                        return;
                    }
                    // The checks run in order: engine, then chassis, then registration. The first
                    // number already present in BARCODE_DETAIL stops the save with its own
                    // message, and the window stays open.
                    using (var connection = new System.Data.SqlClient.SqlConnection(GlobalClass.DataConnectionString))
                    {
                        if (!string.IsNullOrEmpty(connection.ExecuteScalar<string>("SELECT BARCODE FROM BARCODE_DETAIL WHERE VEHICLEENGINENO = @EngineNumber", new { vObj.EngineNumber })))
                        {
                            MessageBox.Show("Duplicate Engine Number Detected...");
                            return;
                        }

                        if (!string.IsNullOrEmpty(connection.ExecuteScalar<string>("SELECT BARCODE FROM BARCODE_DETAIL WHERE VEHICLECHASISNO= @ChasisNumber", new { vObj.ChasisNumber })))
                        {
                            MessageBox.Show("Duplicate Chasis Number Detected...");
                            return;
                        }

                        if (!string.IsNullOrEmpty(connection.ExecuteScalar<string>("SELECT BARCODE FROM BARCODE_DETAIL WHERE VEHICLEREGISTRATIONNO= @RegistrationNumber", new { vObj.RegistrationNumber })))
                        {
                            MessageBox.Show("Duplicate Vehicles Registration Number Detected...");
                            return;
                        }
                    }
                    // The engine number doubles as the vehicle's barcode, and the line's BC is
                    // later taken from it.
                    vObj.Barcode = vObj.EngineNumber;
                    TrnProdObj.VehicleDetails = vObj;
                    // For these inward voucher types, one vehicle means an inward quantity of one.
                    // Other types leave the quantity as it is.
                    switch (TrnMainBaseModelObj.VoucherType)
                    {
                        case VoucherTypeEnum.Purchase:
                        case VoucherTypeEnum.PurchaseReturn:
                        case VoucherTypeEnum.DamageCompensationNot:
                        case VoucherTypeEnum.ReceiveVouvher:
                            TrnProdObj.ALTQTY_INSTR = "1";
                            break;
                    }
                    // vObj is reset before closing. The entry dialog caller then sees the vehicle
                    // through TrnProdObj.VehicleDetails instead.
                    vObj = new Vehicle();
                    (obj as Window).DialogResult = true;
                    (obj as Window).Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// Loads the vehicles that can be chosen for the current line and opens the chooser dialog.
        /// The query and its filter depend on the voucher type.
        /// </summary>
        protected void ExecuteVehiclesChooserCommand(object obj)
        {
            try
            {
                UserInterfaces.Transaction.VehicleChooserDialog _dialog = new UserInterfaces.Transaction.VehicleChooserDialog();
                if (vObj != null)
                {
                    vObj = new Vehicle();
                }
                string WarehouseOrParty;
                // On a sales return, the BILLTO party code is used as the value of the
                // ValidationWarehouse parameter in place of the line's warehouse.
                if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.SalesReturn)
                {
                    WarehouseOrParty = TrnMainBaseModelObj.BILLTO;
                }
                else
                {
                    WarehouseOrParty = TrnProdObj.WAREHOUSE;
                }
                using (var connection = new System.Data.SqlClient.SqlConnection(GlobalClass.DataConnectionString))
                {
                    string Query = "SELECT BARCODE, MCODE, VEHICLEREGISTRATIONNO RegistrationNumber, VEHICLECHASISNO ChasisNumber, VEHICLEENGINENO EngineNumber, Color, VEHICLEREMARKS Remarks, VEHICLEMODEL Model, DELIVERY_VOUCHER FROM BARCODE_DETAIL";
                    switch (TrnMainBaseModelObj.VoucherType)
                    {
                        case VoucherTypeEnum.Purchase:
                            {
                                // For a purchase with reference bills, only vehicles bought on
                                // those vouchers are listed. With no REFBILL, the query has no
                                // WHERE clause and every BARCODE_DETAIL row is returned.
                                if (!string.IsNullOrEmpty(TrnMainBaseModelObj.REFBILL))
                                {
                                    Query += " WHERE VEHICLEPURCHASEVOUCHER IN @RefBills";
                                }
                                break;
                            }
                        case VoucherTypeEnum.DeliveryReturn:
                            {
                                // Lists only unsold vehicles of this item whose delivery voucher
                                // equals REFBILL. A null DELIVERY_VOUCHER is compared as 'no', so
                                // it matches only if REFBILL is 'no'.
                                Query = Query + Environment.NewLine + "WHERE MCODE = @MCODE AND ISNULL(ISSOLD,0)=0 AND  (ISNULL(DELIVERY_VOUCHER,'no') = @REFBILL)";
                                break;
                            }
                        default:
                            {
                                // In edit mode, the warehouse stock rows are combined with this
                                // voucher's own lines for the item. A barcode recorded on the
                                // voucher being edited is therefore matched as well as those held
                                // in VEHICLE_WAREHOUSE.
                                if (TrnMainBaseModelObj.Mode == "EDIT")
                                {
                                    Query += " BD" + Environment.NewLine
                                          + "JOIN " + Environment.NewLine
                                          + "(" + Environment.NewLine
                                          + "   SELECT PhiscalID, DIVISION, BC, WAREHOUSE,1 REALQTY_IN, 0 RealQty FROM VEHICLE_WAREHOUSE" + Environment.NewLine
                                          + "   UNION ALL" + Environment.NewLine
                                          + "   SELECT PhiscalID, DIVISION, BC, WAREHOUSE,REALQTY_IN, RealQty FROM RMD_TRNPROD WHERE VCHRNO = @VCHRNO  AND MCODE = @MCODE" + Environment.NewLine
                                          + ") VW ON BD.BARCODE = VW.BC" + Environment.NewLine
                                          + "WHERE MCODE = @MCODE AND WAREHOUSE = @ValidationWarehouse AND DIVISION = @DIVISION AND PhiscalID = @PhiscalID";
                                }
                                else
                                {
                                    // Outside edit mode, only barcodes present in
                                    // VEHICLE_WAREHOUSE for the line's warehouse, the current
                                    // division and the current fiscal year are listed.
                                    Query += "  BD" + Environment.NewLine
                                   + "JOIN VEHICLE_WAREHOUSE VW ON BD.BARCODE = VW.BC" + Environment.NewLine
                                   + "WHERE MCODE = @MCODE AND WAREHOUSE = @ValidationWarehouse AND DIVISION = @DIVISION AND PhiscalID = @PhiscalID";


                                }
                                break;
                            }
                    }

                    // REFBILL holds comma-separated voucher numbers. For example, "P1,P2" becomes
                    // ["P1","P2"], which Dapper expands for the IN @RefBills list. An empty
                    // REFBILL gives an empty array.
                    string[] RefBills = string.IsNullOrEmpty(TrnMainBaseModelObj.REFBILL) ? new string[0] : TrnMainBaseModelObj.REFBILL.Split(',');

                    Vehicles = new ObservableCollection<Vehicle>(connection.Query<Vehicle>(
                        Query
                        , new { VCHRNO = TrnMainBaseModelObj.VCHRNO, MCODE = TrnProdObj.MCODE, ValidationWarehouse = WarehouseOrParty, DIVISION = GlobalClass.CurDivision.INITIAL, PhiscalID = GlobalClass.CurFiscalYear.PhiscalID, REFBILL = TrnMainBaseModelObj.REFBILL, RefBills = RefBills }));
                    if (Vehicles == null)
                    {
                        MessageBox.Show("Vehicles Not Found...");
                        return;
                    }
                    if (TrnProdObj.VehicleDetails != null)
                    {
                        // Marks as selected only the listed vehicle whose registration number
                        // matches the line's current vehicle, and clears the mark on all the
                        // others.
                        Vehicles.ToList().ForEach(x => x.isSelected = (TrnProdObj.VehicleDetails.RegistrationNumber == x.RegistrationNumber));
                        vObj = TrnProdObj.VehicleDetails;
                    }
                    _dialog.DataContext = this;
                    _dialog.ShowDialog();
                    // The chooser is expected to set vObj to the chosen vehicle before closing
                    // with a true result. Cancelling clears vObj and leaves the line unchanged.
                    if (_dialog.DialogResult == true)
                    {
                        TrnProdObj.VehicleDetails = vObj;
                        TrnProdObj.BC = vObj.Barcode;
                        _BARCODE = vObj.Barcode;
                        OnPropertyChanged("BARCODE");
                        // One vehicle counts as a quantity of one. For "In" forms it goes into the
                        // inward quantity text, and for "Out" forms into the outward one. Any
                        // other mode leaves the quantities untouched.
                        switch (FormInventoryMode)
                        {
                            case "In":
                                TrnProdObj.ALTQTY_INSTR = "1";
                                break;
                            case "Out":
                                TrnProdObj.AltQtyStr = "1";
                                break;
                        }
                    }
                    else
                    {
                        vObj = null;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// Reloads vehicle details from BARCODE_DETAIL for every line whose Ptype is 4, matching on
        /// item code and barcode. Where no row matches, the line's VehicleDetails becomes null.
        /// Each such line opens its own connection.
        /// </summary>
        protected void GetVehicleDetails()
        {
            foreach (var item in TrnMainBaseModelObj.ProdList)
            {
                if (item.Ptype == 4)
                {
                    using (var connection = new System.Data.SqlClient.SqlConnection(GlobalClass.DataConnectionString))
                    {
                        item.VehicleDetails = connection.Query<Vehicle>("SELECT VEHICLEENGINENO EngineNumber,VEHICLECHASISNO  ChasisNumber,VEHICLEREGISTRATIONNO  RegistrationNumber,MCODE Mcode,BARCODE Barcode,EDATE edate,COLOR Color,VEHICLEMODEL Model,VEHICLEREMARKS Remarks,TYPE type,VEHICLEPURCHASEVOUCHER pvchrno FROM BARCODE_DETAIL WHERE MCODE = @MCODE AND BARCODE = @BC", new { item.MCODE, item.BC }).FirstOrDefault();
                    }

                }
            }
        }
        #endregion

        /// <summary>
        /// Ledger account dialog view model, exposed for binding.
        /// </summary>
        public POS.ViewModel.LedgerAccountForDialogViewModel vmLedgerAccount
        {
            get { return _vmLedgerAccount; }
            set
            {
                _vmLedgerAccount = value;
                OnPropertyChanged("vmLedgerAccount");
            }
        }
        /// <summary>
        /// Party master dialog view model, exposed for binding.
        /// </summary>
        public POS.ViewModel.PartyMasterDialogViewModel vmPartyMaster
        {
            get { return _vmPartyMaster; }
            set
            {
                _vmPartyMaster = value;
                OnPropertyChanged("vmPartyMaster");
            }
        }
        public string ImageUrl { get; private set; }

        /// <summary>
        /// The popup flags below are plain bindable switches. The commands further down set them so
        /// that only one of ledger, party or message box shows at a time.
        /// </summary>
        public bool ShowLedger
        {
            get { return _ShowLedger; }
            set { _ShowLedger = value; OnPropertyChanged("ShowLedger"); }
        }
        public bool ShowParty
        {
            get { return _ShowParty; }
            set { _ShowParty = value; OnPropertyChanged("ShowParty"); }
        }
        public bool ShowCustomMessageBox
        {
            get { return _ShowCustomMessageBox; }
            set { _ShowCustomMessageBox = value; OnPropertyChanged("ShowCustomMessageBox"); }
        }

        public bool ShowDocument
        {
            get { return _ShowDocument; }
            set { _ShowDocument = value; OnPropertyChanged("ShowDocument"); }
        }
        /// <summary>
        /// Unlike the other popup flags, this one is a Visibility, so it can be bound straight to
        /// an element's Visibility.
        /// </summary>
        public Visibility ShowEmptyDocumentMessage
        {
            get { return _ShowEmptyDocumentMessage; }
            set { _ShowEmptyDocumentMessage = value; OnPropertyChanged("ShowEmptyDocumentMessage"); }
        }


        /// <summary>
        /// Each getter returns a new RelayCommand on every read.
        /// </summary>
        public RelayCommand LedgerEntryCommand { get { return new RelayCommand(new Action<object>(ShowLedgerPopup)); } }
        public RelayCommand LedgerCommand { get { return new RelayCommand(new Action<object>(ExecuteLedgerCommand)); } }
        public RelayCommand PartyCommand { get { return new RelayCommand(new Action<object>(ExecutepartyCommand)); } }

        public RelayCommand CloseCommand { get { return new RelayCommand(new Action<object>(ExecuteCloseCommand)); } }

        public BitmapImage ImageViewer
        {
            get { return _ImageViewer; }
            set { _ImageViewer = value; OnPropertyChanged("ImageViewer"); }
        }


        /// <summary>
        /// Shows the party popup and hides the ledger and message popups. ShowDocument is left as
        /// it is.
        /// </summary>
        void ExecutepartyCommand(object obj)
        {
            ShowCustomMessageBox = false;
            ShowLedger = false;
            ShowParty = true;
        }

        /// <summary>
        /// Shows the ledger popup and hides the party and message popups.
        /// </summary>
        void ExecuteLedgerCommand(object obj)
        {
            ShowCustomMessageBox = false;
            ShowParty = false;
            ShowLedger = true;
        }

        /// <summary>
        /// Hides all four popups, including the document view.
        /// </summary>
        public void ExecuteCloseCommand(object obj)
        {
            ShowLedger = false;
            ShowParty = false;
            ShowCustomMessageBox = false;
            ShowDocument = false;
        }

        /// <summary>
        /// The base version only shows the custom message box, without touching the other flags.
        /// Overrides can change what the ledger entry command opens.
        /// </summary>
        public virtual void ShowLedgerPopup(object obj)
        {
            ShowCustomMessageBox = true;
        }

        /// <summary>
        /// Whenever the ledger view model's SelectedItem changes while it is not in edit mode, its
        /// New action is run.
        /// </summary>
        protected void VmLedgerAccount_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            LedgerAccountViewModel viewModel = sender as LedgerAccountViewModel;
            if (e.PropertyName == "SelectedItem" && viewModel._action.Mode() != ButtonAction.Edit)
            {
                viewModel.ExecuteNew(null);
            }
        }


        #region Batch Events
        /// <summary>
        /// Batches apply only when enabled globally, and never on the two stock transfer voucher
        /// types listed here.
        /// </summary>
        public bool BatchEnabled => GlobalSetting.EnableBatch == 1 && !(new[] { VoucherTypeEnum.StockTransferWithDamage, VoucherTypeEnum.StockTransferWithInprogress }.Any(x => x == TrnMainBaseModelObj.VoucherType));
        /// <summary>
        /// Batch entry fields are shown only in batch mode 0. Other modes still count as
        /// batch-enabled for validation.
        /// </summary>
        public bool BatchVisible => BatchEnabled && GlobalSetting.BatchMode == 0;
        /// <summary>
        /// The per-item VAT toggle depends on the service charge setting and is offered only on
        /// purchases and purchase challans.
        /// </summary>
        public bool EnableItemVATTogleInPurchase => GlobalSetting.GblEnableServiceCharge == 1 && new[] { VoucherTypeEnum.Purchase, VoucherTypeEnum.PurchaseChallan }.Any(x => x == TrnMainBaseModelObj.VoucherType);

        /// <summary>
        /// The batch being entered for the current line. Batch_PropertyChanged fills it in when its
        /// code changes.
        /// </summary>
        public TBatch batch
        {
            get { return _batch; }
            set { _batch = value; OnPropertyChanged("batch"); }
        }
        public IEnumerable<TBatch> BatchList
        {
            get { return _BatchList; }
            set { _BatchList = value; OnPropertyChanged("BatchList"); }
        }
        /// <summary>
        /// The user-entered amount field is shown only on purchase vouchers.
        /// </summary>
        public bool UserEnteredAmountVisible => TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.Purchase;
        public RelayCommand BatchEntryCommand => new RelayCommand(new Action<object>(ExecuteBatchEntry));

        /// <summary>
        /// Fills in batch details when a batch code is typed.
        /// </summary>
        private void Batch_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BATCHCODE")
            {
                // A batch already used on another line of this voucher with the same item and
                // batch code is preferred, so lines of the same batch share one set of details.
                // Only when there is none does it ask the database, using the current line's
                // warehouse.
                TBatch _batch = TrnMainBaseModelObj.ProdList.FirstOrDefault(x => x.MCODE == batch.MCODE && x.BATCH == batch.BATCHCODE)?.BatchDetails;
                if (_batch == null)
                {
                    _batch = daTran.GetBatchDetails(batch.MCODE, batch.BATCHCODE, TrnProdObj.WAREHOUSE);
                }
                if (_batch != null)
                {
                    // The dates, MRP, purchase rate and stock of the known batch are copied into
                    // the batch being entered, and it is flagged as existing.
                    batch.MFGDATE = _batch.MFGDATE;
                    batch.EXPDATE = _batch.EXPDATE;
                    batch.MRP = _batch.MRP;
                    batch.IsExisting = true;
                    batch.PRATE = _batch.PRATE;
                    batch.STOCK = _batch.STOCK;
                }
                else
                {
                    // For an unknown code, only the flag changes. Values typed or copied earlier
                    // stay in the other fields.
                    batch.IsExisting = false;
                }
            }
        }
        /// <summary>
        /// Returns false and moves focus to the field in error when a batch rule fails. When
        /// batches are off, every line passes.
        /// </summary>
        protected bool ValidateBatch(TrnProd prod)
        {
            if (BatchEnabled)
            {
                if (GlobalSetting.BatchMode == 0)
                {
                    // In batch mode 0, a batch code is required for every item when item-wise
                    // batches are off. Otherwise it is required only for products that need an
                    // expiry date.
                    if (GlobalSetting.EnableItemWiseBatch == 0 || TrnProdObj.Product.REQEXPDATE == 1)
                    {
                        if (prod.BatchDetails == null || string.IsNullOrEmpty(prod.BatchDetails.BATCHCODE))
                        {
                            MessageBox.Show("Batch Information is missing. Please enter the Batch Information", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            FocusedElement = 11;
                            return false;
                        }
                    }
                }
                // The stock check applies in any batch mode, but only while the form is in edit
                // mode. For example, with STOCK 5 and RealQty 8, the line is rejected and focus
                // goes to field 14.
                if (prod.BatchDetails != null && prod.BatchDetails.STOCK < prod.RealQty && _action.Mode() == ButtonAction.Edit)
                {
                    MessageBox.Show("Entered Quantity exceeds Stock Qty for selected batch.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    FocusedElement = 14;
                    return false;
                }
            }
            return true;
        }
        #endregion
        #region Integrated Functions
        /// <summary>
        /// Asks the data layer to check stock for the current line against RMD_TRNPROD. Any status
        /// other than "ok" counts as a shortfall, and its result text is shown to the user.
        /// </summary>
        protected bool CheckStock()
        {
            FunctionResponse _response = daTran.checkStock(TrnProdObj, "RMD_TRNPROD");
            if (_response.status != "ok")
            {
                // With the setting on, the shortfall blocks the line. With it off, the user may
                // choose to go on anyway.
                if (GlobalSetting.GblCheckStockOnSales == 1)
                {
                    MessageBox.Show(_response.result.ToString(), "Negative Stock Warning", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
                else
                {
                    MessageBoxResult result = MessageBox.Show(_response.result + " Do you want to proceed?", "Negative Stock Warning", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result != MessageBoxResult.Yes)
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Warns only when a minimum level is set and warnings are on for the product. For example,
        /// ItemStock 10 less AltQty 7 leaves 3, which is below a MINLEVEL of 5, so the user is
        /// asked. Answering No returns false.
        /// </summary>
        protected bool CheckMinimumStockLevel()
        {
            if (productObj.MINLEVEL != 0 && productObj.MINWARN == 1 && (decimal)ItemStock - TrnProdObj.AltQty < productObj.MINLEVEL)
            {
                MessageBoxResult _result = MessageBox.Show("The stock of the current item will get below minimum stock level. Do you want to proceed?", "Alert Message", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (_result != MessageBoxResult.Yes)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Warns when stock plus the inward quantity would pass the maximum. For example, 90 + 20 =
        /// 110, which is above a MAXLEVEL of 100. A MAXLEVEL of 0 turns the check off.
        /// </summary>
        protected bool CheckMaximumStockLevel()
        {
            if (productObj.MAXLEVEL != 0 && productObj.MAXWARN == 1 && (decimal)ItemStock + TrnProdObj.ALTQTY_IN > productObj.MAXLEVEL)
            {
                MessageBoxResult _result = MessageBox.Show("The stock of the current item will exceed the Maximum Stock Level. Do you want to proceed?", "Alert Message", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (_result != MessageBoxResult.Yes)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Warns when stock plus the inward quantity stays under the reorder level. For example, 2
        /// + 1 = 3, which is below an ROLEVEL of 5. An ROLEVEL of 0 or ROWARN not equal to 1 skips
        /// the check.
        /// </summary>
        protected bool CheckReOrderStockLevel()
        {
            if (productObj.ROLEVEL != 0 && productObj.ROWARN == 1 && (decimal)ItemStock + TrnProdObj.ALTQTY_IN < productObj.ROLEVEL)
            {
                MessageBoxResult _result = MessageBox.Show("The stock of the current item will get below Re Order level. Do you want to proceed?", "Alert Message", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (_result != MessageBoxResult.Yes)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
