/*
 * Runs the item entry line of a voucher screen. A barcode or item code fills the pending line
 * (TrnProdObj) with its product, first alternate unit and that unit's rate. ExecuteAdd then moves
 * the finished line into TrnMainBaseModelObj.ProdList, recalculates totals and discounts, and
 * starts a fresh line that keeps the warehouse, exchange rate and VAT flag.
 * CommonValuesForSaveTrnmain stamps user, terminal and server date and time on the header before a
 * save, and PrepareBarcodeList passes the barcoded lines to the save connection. Focus-lost
 * handlers set which entry fields stay focusable, and other members show or attach a scanned
 * document image.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace POS.Library
{
    public partial class ucEntryPartViewModel : BaseViewModel
    {
        #region Methods
        #region Trnmain Save/Binding methods     

        /// <summary>
        /// Stamps the header before it is saved. An empty TRNUSER means no user is recorded on the
        /// voucher yet, so the current user becomes its creator; otherwise TRNUSER is kept and the
        /// current user goes into EditUser.
        /// </summary>
        public void CommonValuesForSaveTrnmain()
        {
            // For example, check if the User is the creator of the TrnMain or editng another user.
            if (string.IsNullOrEmpty(TrnMainBaseModelObj.TRNUSER))
            {
                TrnMainBaseModelObj.TRNUSER = GlobalClass.CurUser.UNAME;
            } 
            else
            {
                TrnMainBaseModelObj.EditUser = GlobalClass.CurUser.UNAME;
            }

            // Terminal, entry date and entry time come from this terminal and the server clock,
            // whatever the screen held.
            TrnMainBaseModelObj.TERMINAL = GlobalClass.Terminal;
            TrnMainBaseModelObj.EDATE = GlobalClass.ServerDate;
            TrnMainBaseModelObj.TRNTIME = GlobalClass.ServerTime;
            // Without back-date entry, TRNDATE is forced to the server date with its time part
            // dropped, so any other date on the screen is replaced.
            if (!AllowBackDateEntry)
            {
                TrnMainBaseModelObj.TRNDATE = GlobalClass.ServerDate.Date;
            }

            // When the second date field is disabled, TRN_DATE and BS_DATE are cleared so no
            // leftover values are saved.
            if (!isTrn_dateEnabled)
            {
                TrnMainBaseModelObj.TRN_DATE = null;
                TrnMainBaseModelObj.BS_DATE = null;
            }
        }
        #endregion
        /// <summary>
        /// Read by the focus-lost handlers below: when a right is false, RateFocus is set to false.
        /// SRateEditRight is checked only for the sales invoice view model, and PRateEditRight in
        /// every other case.
        /// </summary>
        public bool PRateEditRight { get; set; }
        public bool SRateEditRight { get; private set; }

        public bool OnlyDefaultUnitInPurchase { get; set; }


        #region TextBox Event
        /// <summary>
        /// Maps a voucher type to its inventory direction: "In", "Out", or an empty string for any
        /// type not listed. The first switch also turns IndDiscountVisible on for the listed types;
        /// nothing here turns it off, so other types leave it as it was.
        /// </summary>
        private string getFormInventoryMode(VoucherTypeEnum voucherType)
        {

            switch (voucherType)
            {
                // Opening and closing stock entries also show the per-line discount, even though
                // the second switch files them under "In".
                case VoucherTypeEnum.TaxInvoice:
                case VoucherTypeEnum.SalesReturn:
                case VoucherTypeEnum.PerformaInvoice:
                case VoucherTypeEnum.QuotationOut:
                case VoucherTypeEnum.OpeningStockEntry:
                case VoucherTypeEnum.ClosingStockEntry:
                    IndDiscountVisible = true;
                    break;
            }

            // SalesReturn counts as "Out" and PurReturn as "In", grouped with their parent
            // document types rather than by the actual stock direction: the screens enter a
            // return as its parent and swap the quantities when they save it. The same holds for
            // the other names of these types that the screens are built with. A delivery return
            // takes its lines in (its extra rows leave the delivery warehouse); a conversion
            // enters its issued lines "Out", a new stock conversion its received lines "In".
            switch (voucherType)
            {
                case VoucherTypeEnum.ClosingStockEntry:
                case VoucherTypeEnum.OpeningStockEntry:
                case VoucherTypeEnum.DebitNote:
                case VoucherTypeEnum.CreditNote:
                case VoucherTypeEnum.QuotationIn:
                case VoucherTypeEnum.PurchaseInvoice:
                case VoucherTypeEnum.PurchaseOrder:
                case VoucherTypeEnum.PurReturn:
                case VoucherTypeEnum.OpeningStockBalance:
                case VoucherTypeEnum.OpeningStockBaseList:
                case VoucherTypeEnum.StockUploadOpening:
                case VoucherTypeEnum.CreditNoteItemBase:
                case VoucherTypeEnum.Purchase:
                case VoucherTypeEnum.LocalPurchaseInvoice:
                case VoucherTypeEnum.LocalPurchase:
                case VoucherTypeEnum.GoodsReceivedPO:
                case VoucherTypeEnum.PurchaseChallan:
                case VoucherTypeEnum.PurchaseReturn:
                case VoucherTypeEnum.AdditionalCost:
                case VoucherTypeEnum.BarcodePrint:
                case VoucherTypeEnum.BranchTransferIn:
                case VoucherTypeEnum.DeliveryReturn:
                case VoucherTypeEnum.Requisition:
                case VoucherTypeEnum.NewStock:
                case VoucherTypeEnum.VoucharTypeStockAdjustment:
                    return "In";
                case VoucherTypeEnum.Sales:
                case VoucherTypeEnum.SalesReturn:
                case VoucherTypeEnum.SalesOrder:
                case VoucherTypeEnum.TaxInvoice:
                case VoucherTypeEnum.PerformaInvoice:
                case VoucherTypeEnum.QuotationOut:
                case VoucherTypeEnum.DeliveryOrder:
                case VoucherTypeEnum.ProformaInvoice:
                case VoucherTypeEnum.Delivery:
                case VoucherTypeEnum.StockIssue:
                case VoucherTypeEnum.BranchTransferOut:
                case VoucherTypeEnum.StockSettlement:
                case VoucherTypeEnum.StockConversion:
                    return "Out";
                // An unlisted type gets an empty string, not an exception.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Commits the pending line. Nothing happens unless ValidateAddItem passes. The line then
        /// takes the header's voucher type and exchange rate, and a header rate of 0 is stored on
        /// the line as 1.
        /// </summary>
        protected virtual void ExecuteAdd(object obj)
        {
            try
            {
                if (!ValidateAddItem()) return;
                
                TrnProdObj.VoucherType = TrnMainBaseModelObj.VoucherType;               
                TrnProdObj.EXRATE = TrnMainBaseModelObj.EXRATE == 0 ? 1 : TrnMainBaseModelObj.EXRATE;


                //Below will fire when trying to insert
                if (TrnProdObj.SNO == 0 || TrnMainBaseModelObj.ProdList.Count < TrnProdObj.SNO - 1)
                {
                    TrnProdObj.SNO = TrnMainBaseModelObj.GetSno();
                    TrnMainBaseModelObj.ProdList.Add(TrnProdObj);

                }
                else if(TrnProdObj.SNO != 0)//Fire this when editing the already existing TrnProdObj.
                {
                    TrnMainBaseModelObj.ProdList.Insert(TrnProdObj.SNO - 1, TrnProdObj);
                }
                // After the list changes, the totals are rebuilt in this order: the margin for the
                // line, a change notice so bound views refresh, total quantity over every line,
                // the flat discount re-spread only when it is above zero, and then the full bill
                // recalculation.
                CalculateMargin(TrnMainBaseModelObj, TrnProdObj);
                TrnMainBaseModelObj.OnPropertyChanged("ProdList");
                TrnMainBaseModelObj.TotalQuantity = TrnMainBaseModelObj.ProdList.Sum(x =>  x.Quantity);
                if (GParse.ToDecimal(TrnMainBaseModelObj.FlatDiscountValue) > 0)
                {
                    TrnMainBaseModelObj.SetFlatDiscount();
                }
                TrnMainBaseModelObj.ReCalculateBill();
                // Uses the committed line's warehouse, so it has to run before TrnProdObj is
                // replaced below.
                GetMultiWarehousePerTransactionSetting(TrnMainBaseModelObj.ProdList, TrnProdObj.WAREHOUSE);

                // The next line starts blank but takes the warehouse, the header exchange rate,
                // and the header's VATBILL as ISVAT, so consecutive lines share them.
                TrnProd trnProd = new TrnProd();
                trnProd.WAREHOUSE = TrnProdObj.WAREHOUSE;
                trnProd.EXRATE = TrnMainBaseModelObj.EXRATE;
                trnProd.ISVAT = (byte)TrnMainBaseModelObj.VATBILL;
                TrnProdObj = trnProd;
                // Setting BARCODE and SelectedProduct to null goes through their setters, and
                // neither one looks up a product when the value is null.
                productObj = new Product();
                BARCODE = null;
                SelectedProduct = null;
                isVehicle = false;
                IndDiscountValue = 0;
                IndDiscountValueStr = string.Empty;
                FocusedElement = 10;

            }
            catch (System.Exception err)
            {
                // Any failure, including one after the line was added to ProdList, is shown in a
                // message box. In that case the line stays in the list and the entry state is not
                // reset.
                MessageBox.Show(err.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Shows the scanned document of the selected voucher. The voucher number is looked up
        /// through daTran, its slashes are removed, and the image is requested over HTTP from the
        /// configured server address under that name plus ".jpg".
        /// </summary>
        public void ExecuteViewDocument(object obj)
        {
            try
            {
                if (selectedVouchar != null)
                {
                    string VchrNo = daTran.GetVoucherByvchrNo(((dynamic)selectedVouchar).VCHRNO);
                    string __VchrNo = VchrNo.Replace("/", string.Empty);
                    GC.Collect();
                    ImageViewer = new BitmapImage();
                    ImageViewer.Freeze();
                    ImageViewer = new BitmapImage(new Uri("http://" + GlobalSetting.ServerIpAddress + "/" + __VchrNo + ".jpg"));
                    OnPropertyChanged("ImageViewer");
                    ShowDocument = true;
                    ShowEmptyDocumentMessage = Visibility.Collapsed;
                    if (VchrNo == null) { ShowEmptyDocumentMessage = Visibility.Visible; }
                }

            }
            catch (Exception e)
            {
                // Failures go to the shared error handler instead of a message box.
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("ExecuteViewDocument", e.Message, e, true));
            }
        }

        /// <summary>
        /// Lets the user attach an image file. The image is shown in the viewer, and the file's
        /// bytes are stored on the header in browsedImage as a Base64 string. Cancelling the dialog
        /// leaves both unchanged.
        /// </summary>
        private void ExecuteBrowse(object obj)
        {
            System.Windows.Forms.OpenFileDialog OFD = new System.Windows.Forms.OpenFileDialog();
            OFD.Filter = "Image files (*.jpg, *.jpeg, *.jpe, *.jfif, *.png) | *.jpg; *.jpeg; *.jpe; *.jfif; *.png";
            if (OFD.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ImageViewer = Imaging.FileToImage(OFD.FileName);
                ImageViewer.Freeze();
                byte[] fileBytes = File.ReadAllBytes(OFD.FileName);
                TrnMainBaseModelObj.browsedImage = Convert.ToBase64String(fileBytes);
                this.ShowDocument = true;
            }
        }

        /// <summary>
        /// Reacts to header changes. During an Undo, a VoucherNumber change runs UndoMethod. An
        /// EXRATE change is copied onto the pending line, and an INDDIS change re-spreads the flat
        /// discount.
        /// </summary>
        protected virtual void TrnMainBaseModelObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_action == ButtonAction.Undo && e.PropertyName == "VoucherNumber")
            {
                UndoMethod(null);
            }
            if (e.PropertyName == "EXRATE")
            {
                TrnProdObj.EXRATE = TrnMainBaseModelObj.EXRATE;                
            }

            if (e.PropertyName == "INDDIS")
            {
                TrnMainBaseModelObj.SetFlatDiscount();
            }
        }

        /// <summary>
        /// Builds one TBarcode record for each line with a non-blank BC, taking division, voucher
        /// number, supplier PARAC, fiscal year and TRNDATE from the header. cnn.BcodeList is
        /// assigned only when at least one such line exists; with none, any list cnn already held
        /// is left as it was.
        /// </summary>
        protected void PrepareBarcodeList(TrnmainSaveAndLoad cnn)
        {
            IList<TBarcode> timsBarcode = new List<TBarcode>();
            foreach (TrnProd item in TrnMainBaseModelObj.ProdList)
            {
                if (!string.IsNullOrWhiteSpace(item.BC))
                {
                    TBarcode tbc = new TBarcode
                    {
                        BCODE = item.BC,
                        MCODE = item.MCODE,
                        DIV = TrnMainBaseModelObj.DIVISION,
                        ISSUENO = TrnMainBaseModelObj.VCHRNO,
                        EXPIRY = item.EXPDATE,
                        SUPCODE = TrnMainBaseModelObj.PARAC,
                        UNIT = item.ALTUNIT,
                        FYEAR = TrnMainBaseModelObj.PhiscalID,
                        EDATE = TrnMainBaseModelObj.TRNDATE
                    };
                    timsBarcode.Add(tbc);
                    cnn.BcodeList = timsBarcode;
                }
            }
        }
        #region Common Methods
	    #region Stock
	    /// <summary>
	    /// Set to true while the background stock query in CalculateStock runs, and back to false
	    /// when it returns.
	    /// </summary>
	    public bool IsStockLoading {
                get {return _IsStockLoading; }
                set { _IsStockLoading = value;
		    OnPropertyChanged("IsStockLoading");
		}

        }	    
    	/// <summary>
    	/// The selected item's stock as returned by daTran.getStock, or 0 when no item is selected.
    	/// </summary>
    	public double ItemStock {
                get {return _ItemStock; }
                set { _ItemStock = value;
		    OnPropertyChanged("ItemStock");
		}
	    }
		#endregion

		/// <summary>
		/// Items offered for selection. GetProductFromBarcode rejects a barcode whose item is not
		/// in this list.
		/// </summary>
		public virtual ObservableCollection<Item> ProductList { get { return _productList; }
            set {
                _productList = value;
                OnPropertyChanged("ProductList");
            } }
        /// <summary>
        /// Setting a barcode writes it to the pending line's BC, creating the line if there is
        /// none. A non-null value then triggers a product lookup, while null only clears the value.
        /// </summary>
        public string BARCODE
        {
            get { return _BARCODE; }
            set
            {
                _BARCODE = value;
                if (TrnProdObj == null) TrnProdObj = new TrnProd();
                TrnProdObj.BC = _BARCODE;
                OnPropertyChanged("BARCODE");
                if (value != null)
                {
                    GetProductFromBarcode(value);
                }
            }
        }
        public Product productObj
        {
            get
            {
                return _productObj;
            }
            set
            {
                _productObj = value;
                OnPropertyChanged("productObj");
            }
        }

        public TrnProd TrnProdObj
        {
            get
            {
                return _TrnProdObj;
            }
            set
            {
                _TrnProdObj = value;
                OnPropertyChanged("TrnProdObj");
            }
        }

        /// <summary>
        /// Choosing a unit fills the line's unitQty: the base unit from the product, and the
        /// conversion factor and unit name from the choice. The unit's discount uses the wholesale
        /// variant when OnlyWholesaleRateInBackend is 1, and SetAltRate then sets the rate. Because
        /// productObj is read here, the product must be loaded first, as FillLineWithProduct does.
        /// Null only stores the field.
        /// </summary>
        public AlternateUnit SelectedAltUnit
        {
            get
            {
                return _selectedAltUnit;
            }
            set
            {
                _selectedAltUnit = value;
                OnPropertyChanged("SelectedAltUnit");
                if (value != null)
                {
                    if (TrnProdObj == null) TrnProdObj = new TrnProd();
                    if (TrnProdObj.unitQty == null) TrnProdObj.unitQty = new UnitAndQty();
                    TrnProdObj.unitQty.BaseUnit = productObj.BASEUNIT;
                    TrnProdObj.unitQty.ConversionFactor = _selectedAltUnit.CONFACTOR;
                    TrnProdObj.unitQty.Unit = _selectedAltUnit.ALTUNIT;
                    TrnProdObj.unitQty.Discount = _selectedAltUnit.GetDiscount(GlobalSetting.OnlyWholesaleRateInBackend == 1);
                    SetAltRate(TrnProdObj, _selectedAltUnit);
                    TrnProdObj.ALTUNIT = _selectedAltUnit.ALTUNIT;
                    TrnProdObj.UNIT = productObj.BASEUNIT;
                }
            }
        }
        /// <summary>
        /// The MCODE of the line's item. An item chosen by its code (one the line does not hold
        /// yet) fills the line as a barcode does.
        /// </summary>
        public virtual string SelectedProduct
        {
            get { return _SelectedProduct; }
            set
            {
                _SelectedProduct = value;
                // Also runs for an item code typed or picked from the list. A null or empty value
                // is only stored, and a code equal to the loaded product's MCODE does not reload
                // it.
                if (!string.IsNullOrEmpty(value) && value != productObj?.MCODE)
                    FillLineWithProduct(value);
                OnPropertyChanged("SelectedProduct");
            }
        }        

        /// <summary>
        /// Looks up the selected item's stock. Sales read the stock of BILLTO instead of the line
        /// warehouse, and an empty warehouse is sent to the query as "%".
        /// </summary>
        private void CalculateStock()
        {
            string Warehouse;
            try
            {
                Warehouse = TrnProdObj.WAREHOUSE;
                if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.Sales)
                {
                    Warehouse = TrnMainBaseModelObj.BILLTO;
                }

                if (string.IsNullOrEmpty(SelectedProduct))
                {
                    ItemStock = 0;
                    return;
                }

                if (string.IsNullOrEmpty(Warehouse))
                {
                    Warehouse = "%";
                }

                IsStockLoading = true;
                // The query runs on a pool thread and the method returns at once; ItemStock and
                // IsStockLoading are set when the query finishes. The catch covers only starting
                // the task, not failures inside it.
                System.Threading.Tasks.Task.Run(async () => {
                    double _stock = await daTran.getStock(new TrnProd { MCODE = SelectedProduct, PhiscalID = GlobalClass.CurFiscalYear.PhiscalID, DIVISION = GlobalClass.DIVISION, WAREHOUSE = Warehouse }, "RMD_TRNPROD");
                    ItemStock = _stock; IsStockLoading = false;
                });
            }
            catch (Exception error)
            {
                MessageBox.Show(error.GetBaseException().Message, "Stock Check");
            }
        }

        /// <summary>
        /// Resolves a barcode through BarcodePopUpBase. An unknown barcode, or one whose item is
        /// not in ProductList, clears BARCODE and SelectedProduct; the second case also shows a
        /// message first. Setting BARCODE to null re-enters its setter, which stops without a
        /// lookup.
        /// </summary>
        public virtual void GetProductFromBarcode(string  value)
        {
            ImsPosLibrary.ViewModels.BarcodePopUpBase bcodebase = new ImsPosLibrary.ViewModels.BarcodePopUpBase(value);
            if (bcodebase.SelectedBcode != null)
            {
                if (!ProductList.Any(i => i.MCODE == bcodebase.SelectedBcode.MCODE))
                {
                    MessageBox.Show("The Item with this Barcode is not in the List");
                    this.BARCODE = null;
                    SelectedProduct = null;
                    return;
                }
                // Writes the backing field and fills the line directly, then raises the change, so
                // the SelectedProduct setter does not fill the line a second time.
                _SelectedProduct = bcodebase.SelectedBcode.MCODE;
                FillLineWithProduct(_SelectedProduct);
                OnPropertyChanged("SelectedProduct");
            }
            else
            {
                this.BARCODE = null;
                SelectedProduct = null;
            }
        }

        /// <summary>Puts the item of the code on the entry line, with its first unit and that unit's rate.</summary>
        private void FillLineWithProduct(string mcode)
        {
            // Loads the product by code and copies its menu code, description (into both ITEMDESC
            // and DESCRIPTION), MCODE, VAT flag and the product itself onto the pending line.
            // TrnProdObj must already exist when this runs.
            productObj = new Product(mcode, true);
            TrnProdObj.MENUCODE = _productObj.MENUCODE;
            TrnProdObj.ITEMDESC = _productObj.DESCA;
            TrnProdObj.DESCRIPTION = _productObj.DESCA;
            TrnProdObj.MCODE = _productObj.MCODE;
            TrnProdObj.ISVAT = _productObj.VAT;
            TrnProdObj.Product = _productObj;
            // A vehicle (PTYPE 4) takes its details through VehiclesDetailEntryCommand.
            isVehicle = _productObj.PTYPE == 4;
            // Only a product with at least one alternate unit gets a unit and rate set; otherwise
            // the line keeps its earlier unit fields.
            if (productObj.AlternateUnits != null && productObj.AlternateUnits.Count > 0)
            {
                this.SelectedAltUnit = productObj.AlternateUnits.First();
            }
        }

        /// <summary>
        /// Returns the items whose DISCONTINUE value is 0 or 2 and leaves out every other value.
        /// </summary>
        public virtual ObservableCollection<Item> GetItemlist()
        {
            var query = StaticCollection.ItemList
          .Where(x => new byte[] { 0, 2 }.Any(y => y == x.DISCONTINUE));
            return new ObservableCollection<Item>(query);
        }

        public RelayCommand BarcodeFocusLostEvent { get; set; }
        public RelayCommand  ItemCodeFocusLostEvent { get; set; }

        /// <summary>
        /// These focus properties hold the strings "Local" or "None", not booleans. isFocusable
        /// resets all three to "Local" before each focus-lost handler picks which ones to set to
        /// "None".
        /// </summary>
        public string ItemCodeFocus {
            get { return _ItemCodeFocus; }
            set {
                _ItemCodeFocus = value;
                OnPropertyChanged("ItemCodeFocus");
            }
        }
        public string UnitFocus {
            get { return _UnitFocus; }
            set
            {
                _UnitFocus = value;
                OnPropertyChanged("UnitFocus");
            }
        }
        public string Description {
                get { return _description; }
                set {
                    _description = value;
                    OnPropertyChanged("Description");
                    }
        }
        public virtual bool RateFocus
        {
            get { return _RateFocus; }
            set
            {
                _RateFocus = value;
                OnPropertyChanged("RateFocus");
            }
        }

        public void isFocusable()
        {
            ItemCodeFocus = "Local";
            UnitFocus = "Local";
            Description = "Local";
        }
        /// <summary>
        /// When a product with a MENUCODE is loaded, sets item code and description to "None". It
        /// does the same for the unit when only-default-unit is on or the product has exactly one
        /// unit. RateFocus is set false when the matching rate-edit right is missing, and it is
        /// never set back to true here. Focus then moves to the next element in either case.
        /// </summary>
        private void ExecuteItemCodeFocusLostEvent(object obj)
        {
            isFocusable();
            if (((productObj == null)))
                return;
            if (!string.IsNullOrEmpty(productObj.MENUCODE))
            {
                ItemCodeFocus = "None";
                Description = "None";
                if (!LocalSettings.OnlyDefaultUnitInPurchase && productObj.AlternateUnits.Count == 1)
                {
                    UnitFocus = "None";
                }

                if (LocalSettings.OnlyDefaultUnitInPurchase)
                {
                    UnitFocus = "None";
                }
                // This is an exact type comparison, so a subclass of SalesInvoiceViewModel is
                // checked against PRateEditRight.
                if (this.GetType() == typeof(POS.ViewModel.SalesInvoiceViewModel))
                {
                    if (SRateEditRight == false)
                    {
                        RateFocus = false;
                    }
                }
                else
                {
                    if (PRateEditRight == false)
                    {
                        RateFocus = false;
                    }
                }
            }
            UIElement element = Keyboard.FocusedElement as UIElement;
            if (element != null)
            {
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// Works like the item code handler but depends on a non-null BARCODE, and it checks only
        /// PRateEditRight, whatever the screen.
        /// </summary>
        private void ExecuteBarcodeFocusLostEvent(object obj)
        {
            isFocusable();
            if (BARCODE != null)
            {
                ItemCodeFocus = "None";
                Description = "None";
                if (!LocalSettings.OnlyDefaultUnitInPurchase && productObj.AlternateUnits.Count == 1)
                {
                    UnitFocus = "None";
                }

                if (LocalSettings.OnlyDefaultUnitInPurchase)
                {
                    UnitFocus = "None";
                }
                if (PRateEditRight == false)
                {
                    RateFocus = false;
                }
            }
            UIElement element = Keyboard.FocusedElement as UIElement;
            if (element != null)
            {
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
		#endregion
		#endregion
        #endregion
    }

}
