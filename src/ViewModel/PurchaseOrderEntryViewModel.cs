/*
 * A purchase-order voucher screen built on the sales-order entry view model, adding supplier
 * selection and a popup for picking items per supplier. The browse and requisition commands reset
 * popup state, fill the item-group and category lists through poda, switch on the "none" filter
 * (which loads the supplier's items) and open a modal popup bound to this instance. In the popup,
 * load fetches rows for the popup supplier and may filter them by group or category, clear zeroes
 * quantities, and OK copies ordered rows into the voucher and adopts the popup supplier. The
 * voucher's INDDIS holds the listing mode: 0 for supplier-wise, 1 otherwise.
 */
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibrary.Helpers;
using POS.Library;
using POS.UserInterfaces;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace POS.ViewModel
{
    public class PurchaseOrderEntryViewModel : SalesOrderEntryViewModel
    {
        public PurchaseOrderEntryViewModel(VoucherTypeEnum vouchertype)
            :base (vouchertype)
        {
            JournalType = vouchertype;
            voucharList = GetVoucherList();

            // Binds the add and browse commands and the three popup buttons (load, clear, OK) to
            // this class's handlers.
            AddCommand = new RelayCommand(ExecuteAdd);
            browseCommand = new RelayCommand(ExecuteBrowse);
            loadCommand = new RelayCommand(ExecutePopupLoad);
            clearCommand = new RelayCommand(ExecutePopupClear);
            okCommand = new RelayCommand(ExecutePopupOk);
        }

        #region overrides
        /// <summary>
        /// Moves the selected grid row back into the editing fields. It copies the row's properties
        /// into a fresh TrnProd, restores product, alternate unit, barcode and alternate
        /// quantities, then removes the row from ProdList so that adding it again after editing
        /// does not duplicate it. Any exception, such as one from a null productObj, is shown in a
        /// message box and the row is left in the list.
        /// </summary>
        protected override void ExecuteGridLoad(object obj)
        {
            try
            {
                // Switching supplier-wise listing off also sets INDDIS to 1 through the setter.
                supplierWiseItemListing = false;
                TrnProdObj = GParse.CopyPropertyValues(selectedTrnProd, new TrnProd()) as TrnProd;
                if (TrnProdObj == null)
                    return;

                SelectedProduct = selectedTrnProd.MCODE;
                // FirstOrDefault leaves SelectedAltUnit null when the product has no alternate
                // unit matching the row's ALTUNIT.
                SelectedAltUnit = productObj.AlternateUnits.Where(x => x.ALTUNIT == selectedTrnProd.ALTUNIT).FirstOrDefault();
                TrnProdObj.BC = selectedTrnProd.BC;
                // Writes the backing field and raises BARCODE by hand rather than going through
                // the BARCODE property setter.
                _BARCODE = selectedTrnProd.BC;
                OnPropertyChanged("BARCODE");
                TrnProdObj.ALTRATE = selectedTrnProd.ALTRATE;
                TrnProdObj.ALTQTY_IN = selectedTrnProd.ALTQTY_IN;
                TrnProdObj.ALTQTY_INSTR = selectedTrnProd.ALTQTY_INSTR;
                TrnMainBaseModelObj.ProdList.Remove(selectedTrnProd);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName + "[PurchageOrderEntryViewModel.ExecuteGridLoad]");
            }
        }

        /// <summary>
        /// Every set overwrites the voucher's INDDIS, even when the value is unchanged: true gives
        /// 0 and false gives 1.
        /// </summary>
        public bool supplierWiseItemListing
        {
            get { return _supplierWiseItemListing; }
            set
            {
                _supplierWiseItemListing = value;
                OnPropertyChanged("supplierWiseItemListing");

                if (_supplierWiseItemListing)
                    TrnMainBaseModelObj.INDDIS = 0;
                else
                    TrnMainBaseModelObj.INDDIS = 1;
            }
        }
        private bool _supplierWiseItemListing ;

        /// <summary>
        /// Also raises selectedSupplier so that bindings depending on the supplier read it again.
        /// SaveMethod uses this flag to force INDDIS to 1.
        /// </summary>
        public bool all { get { return _all; } set { _all = value; OnPropertyChanged("all"); OnPropertyChanged("selectedSupplier"); } }
        private bool _all;

        /// <summary>
        /// Acts only when the value changes. A non-null supplier has its name, address, VAT number
        /// and ACID copied onto the voucher. Setting null leaves the previous billing fields on the
        /// voucher unchanged.
        /// </summary>
        public TAcList selectedSupplier
        {
            get { return _selectedSupplier; }
            set 
            { 
                if(_selectedSupplier!=value)
                {
                    _selectedSupplier = value;
                    if (_selectedSupplier != null)
                    {
                        TrnMainBaseModelObj.BILLTO = _selectedSupplier.ACNAME;
                        TrnMainBaseModelObj.BILLTOADD = _selectedSupplier.ADDRESS;
                        TrnMainBaseModelObj.BILLTOPAN = _selectedSupplier.VATNO;
                        TrnMainBaseModelObj.TRNAC = selectedSupplier.ACID;
                    }
                   
                    OnPropertyChanged("selectedSupplier");
                    
                }
            }
        }
        private TAcList _selectedSupplier;

        /// <summary>
        /// Rebuilt from the category list each time catagoryWise is set to true.
        /// </summary>
        public ObservableCollection<TMenuitem> _tempList;


        /// <summary>
        /// Built lazily on first read as a new collection from StaticCollection.SupplierList.
        /// Removing discontinued accounts from it therefore leaves the static list's membership
        /// unchanged.
        /// </summary>
        public ObservableCollection<TAcList> supplierList
        {
            get
            {
                if(_supplierList==null)
                {
                    _supplierList = new ObservableCollection<TAcList>(StaticCollection.SupplierList);
                }
                return _supplierList;
            }
            set
            {
                _supplierList = value;
                OnPropertyChanged("supplierList");
            }
        }
        private ObservableCollection<TAcList> _supplierList;
        #endregion


        public RelayCommand RequisitionCommand
        {
            get
            {
                // Each read creates a new RelayCommand instance.
                return new RelayCommand(ExecuteRequisitionCommand);
            }
        }
        #region popupwindow

        public TAcList selectedPopupSupplier
        {
            get { return _selectedPopupSupplier; }
            // The change test compares against the main supplier field, not the popup field. Both
            // backing fields are written directly, so the voucher's billing fields are not touched
            // here; ExecutePopupOk copies them later. The popup list is cleared and reloaded only
            // while the "none" filter is active.
            set {
                if(_selectedSupplier!=value)
                {

                    _selectedPopupSupplier = value;
                    _selectedSupplier = value;
                    OnPropertyChanged("selectedSupplier");
                    OnPropertyChanged("selectedPopupSupplier");
                    popupOrderEntryList = null;
                    if (noneFilter)
                    {
                        ExecutePopupLoad(null);
                    }
                }
            }
        }


        private TAcList _selectedPopupSupplier;

        public bool IsRequisition
        {
            get { return _IsRequisition; }
            set
            {
                _IsRequisition = value;
                OnPropertyChanged("IsRequisition");
            }
        }
        private bool _IsRequisition = false;
        /// <summary>
        /// Setting true clears the group selection and the list, then reloads the supplier's full
        /// item list. Setting false only raises the notification.
        /// </summary>
        public bool noneFilter { get { return _none; } set { _none = value; if (value) { selectedGroupSelection = null; _popupOrderEntryList = null; ExecutePopupLoad(null); OnPropertyChanged("popupOrderEntryList"); } OnPropertyChanged("noneFilter"); } }
        private bool _none;
        /// <summary>
        /// Setting true empties the list and points the selection combobox at the item groups.
        /// Nothing is reloaded until the load command runs.
        /// </summary>
        public bool itemGroupWise { get { return _itemGroupWise; } set { _itemGroupWise = value; if (value) { _popupOrderEntryList = null; OnPropertyChanged("popupOrderEntryList"); dynamicGroupSelectionList = _itemGroupWiseList; } OnPropertyChanged("itemGroupWise"); } }
        private bool _itemGroupWise;
        /// <summary>
        /// Each category becomes a TMenuitem whose MCODE and DESCA are both CATNAME, so the same
        /// combobox can show it. The chosen value is later matched against each row's Mcat.
        /// </summary>
        public bool catagoryWise { get { return _catagoryWise; } set { _catagoryWise = value; if (value) { _popupOrderEntryList = null; OnPropertyChanged("popupOrderEntryList"); _tempList = new ObservableCollection<TMenuitem>(); foreach (TCategory c in _catagoryWiseList) { _tempList.Add(new TMenuitem { MCODE = c.CATNAME, DESCA = c.CATNAME }); } dynamicGroupSelectionList = _tempList; } OnPropertyChanged("catagoryWise"); } }
        private bool _catagoryWise;
        public string selectedGroupSelection { get { return _selectedGroupSelection; } set { _selectedGroupSelection = value; OnPropertyChanged("selectedGroupSelection"); } }
        private string _selectedGroupSelection;
        private ObservableCollection<TrnProd> _tempList2;
        public ObservableCollection<TrnProd> popupOrderEntryList { get { return _popupOrderEntryList; } set { _popupOrderEntryList = value; OnPropertyChanged("popupOrderEntryList"); } }
        private ObservableCollection<TrnProd> _popupOrderEntryList;
        private ObservableCollection<TMenuitem> _itemGroupWiseList;
        private ObservableCollection<TCategory> _catagoryWiseList;
        public ObservableCollection<TMenuitem> dynamicGroupSelectionList { get { return _dynamicGroupSelectionList; } set { _dynamicGroupSelectionList = value; OnPropertyChanged("dynamicGroupSelectionList"); } }
        private ObservableCollection<TMenuitem> _dynamicGroupSelectionList;
        public RelayCommand loadCommand { get; set; }
        public RelayCommand okCommand { get; set; }
        public RelayCommand clearCommand { get; set; }
        #endregion

        #region methodsOverrides

        /// <summary>
        /// The order matters. The popup supplier and requisition flag must be set before noneFilter
        /// becomes true, because that setter runs ExecutePopupLoad. The group and category lists
        /// must exist before the user switches to those filters. ShowDialog blocks until the popup
        /// closes.
        /// </summary>
        private void ExecuteBrowse(object obj)
        {
            try
            {
                // Written to the field without notification;
                // getSupplierWiseItemSelectionListForNone reads it through the getter.
                _IsRequisition = false;
                _selectedPopupSupplier = new TAcList();
                _selectedPopupSupplier = selectedSupplier;
                OnPropertyChanged("selectedPopupSupplier");
                // Sets INDDIS to 0 before the popup opens.
                this.supplierWiseItemListing = true;
                popupOrderEntryList = new ObservableCollection<TrnProd>();
                getItemGroupWiseComboboxList();
                getCatagoryWiseComboboxList();
                noneFilter = true;
                PopUpWindowForPurchaseOrderEntry popup = new PopUpWindowForPurchaseOrderEntry(this);
                popup.ShowDialog();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same sequence as ExecuteBrowse, except that the requisition flag is true, so loads use
        /// the requisition item query.
        /// </summary>
        private void ExecuteRequisitionCommand(object obj)
        {
            try
            {
                _IsRequisition = true;
                _selectedPopupSupplier = new TAcList();
                _selectedPopupSupplier = selectedSupplier;
                OnPropertyChanged("selectedPopupSupplier");
                this.supplierWiseItemListing = true;
                popupOrderEntryList = new ObservableCollection<TrnProd>();
                getItemGroupWiseComboboxList();
                getCatagoryWiseComboboxList();
                noneFilter = true;
                PopUpWindowForPurchaseOrderEntry popup = new PopUpWindowForPurchaseOrderEntry(this);
                popup.ShowDialog();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Starts a fresh purchase-order voucher and resets supplier state. The supplier getter
        /// builds the list when it is empty, so pruning discontinued accounts runs on every undo.
        /// Clearing selectedSupplier after the new voucher exists leaves the new voucher's billing
        /// fields as they were created.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.PurchaseOrder);
            forUndo();
            
            if(supplierList==null)
            {  } else
            {
                supplierList.RemoveDiscontinuedAccount();
            }
            supplierWiseItemListing = true;
            selectedSupplier = null;
            return false;
        }



        /// <summary>
        /// When no stored print format exists for this voucher prefix and type, prints the built-in
        /// purchase-order layout from company data and the current voucher. Otherwise it defers to
        /// the base print. Either way the screen is then reset through UndoMethod.
        /// </summary>
        public override void PrintMethod(object obj)
        {
            var list = RdlPrintFormatDataAccess.Instance.GetPrintFormat(GlobalClass.GetVoucherDefaultPrefix(TrnMainBaseModelObj.VoucherType), TrnMainBaseModelObj.VoucherType.ToString());
            if (list.Count == 0)
            {

                POPrint printObj  = new POPrint() {
                    CompanyName = GlobalClass.company.NAME,
                    CompanyAddress = GlobalClass.company.ADDRESS,
                    CompanyPan=GlobalClass.company.VAT,
                    InvoiceTitle="Purchase Order",
                    VoucherNoCaption = "P.O. No. #",
                    PSales = TrnMainBaseModelObj,
                    PSDetails = TrnMainBaseModelObj.ProdList

                };
                printObj.Print();
            }
            else
            {
                base.PrintMethod(obj);
            }
            
            UndoMethod(null);
        }



        public override void SaveMethod(object obj)
        {
            // With "all" set, INDDIS is forced to 1 before saving, whatever the listing flag left
            // it at.
            if(all)
            {
                TrnMainBaseModelObj.INDDIS = 1;
            }
            base.SaveMethod(obj);
        }

        public override bool LoadVoucher()
        {
            try
            {
                // After the base load succeeds, finds the voucher's supplier by TRNAC and copies
                // its billing fields onto the voucher. If no supplier matches, _selectedSupplier
                // is null, the next access throws, the message box shows the error and false is
                // returned.
                if (base.LoadVoucher())
                {
                    supplierList.CheckDiscontinuedAccount(TrnMainBaseModelObj.TRNAC);

                    _selectedSupplier = supplierList.Where(x => x.ACID == TrnMainBaseModelObj.TRNAC).FirstOrDefault();
                    // The backing field is set directly, so the setter's billing copy does not
                    // run; the next three lines do that copy by hand.
                    OnPropertyChanged("selectedSupplier");
                    
                    TrnMainBaseModelObj.BILLTO = _selectedSupplier.ACNAME;
                    TrnMainBaseModelObj.BILLTOADD = _selectedSupplier.ADDRESS;
                    TrnMainBaseModelObj.BILLTOPAN = _selectedSupplier.VATNO;


                    // Reverses the save mapping: INDDIS 0 turns supplier-wise listing back on
                    // (writing 0 again), while any other value sets "all" and leaves INDDIS
                    // unchanged.
                    if(TrnMainBaseModelObj.INDDIS==0)
                    {
                        supplierWiseItemListing = true;
                    } else
                    {

                        all = true;
                    }
                    return true;

                }
                return false;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        public override void RepositoryChanged()
        {
            base.RepositoryChanged();
        }

        #endregion

        #region methods

        /// <summary>
        /// ok button command
        /// </summary>
        /// <param name="obj"></param>
        private void ExecutePopupOk(object obj)
        {
            // The product list is cleared first, so OK replaces the voucher lines rather than
            // appending to them. Only rows with a positive quantity and a product code are kept.
            // Alternate fields mirror the base unit: RATE 50 and Quantity 4 give AMOUNT 200,
            // ALTQTY_IN 4 and ALTUNIT equal to UNIT. Rows are added as the same objects the popup
            // list holds.
            TrnMainBaseModelObj.ClearProdList();
            foreach (var row in popupOrderEntryList ?? new ObservableCollection<TrnProd>())
            {
                if (row.Quantity > 0 && row.MCODE != null)
                {
                    row.ALTRATE = row.RATE;
                    row.AMOUNT = row.RATE * row.Quantity;
                    row.REALQTY_IN = row.Quantity;
                    row.ALTQTY_IN = row.Quantity;
                    row.REALRATE = row.RATE;
                    row.ALTUNIT = row.UNIT;


                    TrnMainBaseModelObj.ProdList.Add(row);
                }
            }
            if(selectedSupplier==null)
            {
                // With no supplier chosen, an empty account is assigned through the setter, which
                // copies its fields onto the voucher.
                selectedSupplier = new TAcList();
            }
            var popupSupplier = selectedPopupSupplier == null ? null : supplierList.Where(x => x.ACID == selectedPopupSupplier.ACID).FirstOrDefault();
            if (popupSupplier != null)
            {
                // Nulling the field first makes the setter see a change, so billing fields are
                // copied even when the popup supplier is the same object as the current one.
                _selectedSupplier = null;
                selectedSupplier = popupSupplier;
                TrnMainBaseModelObj.TRNAC = selectedSupplier.ACID;
            }
            // Recalculates the bill totals from the new product list.
            TrnMainBaseModelObj.ReCalculateBill();
        }

        /// <summary>
        /// clear button command
        /// </summary>
        /// <param name="obj"></param>
        private void ExecutePopupClear(object obj)
        {
            // Zeroes every row's quantity but keeps the rows, so OK afterwards adds nothing to the
            // voucher.
            if (popupOrderEntryList == null)
                return;

            if (popupOrderEntryList.Count < 1)
                return;

            foreach (var row in popupOrderEntryList)
            {
                row.Quantity = 0;
            }

        }


        /// <summary>
        /// load button command
        /// </summary>
        /// <param name="obj"></param>
        private void ExecutePopupLoad(object obj)
        {
            // Does nothing unless the popup supplier has an ACID. The none filter loads the
            // supplier's full list. The group and category filters reload that full list, then
            // keep only rows whose MGROUP or Mcat equals the selection. If a filter mode is chosen
            // with no selection, the list is left as it is.
            if (selectedPopupSupplier != null && selectedPopupSupplier.ACID != null)
            {
                _tempList2 = new ObservableCollection<TrnProd>();
                if (noneFilter)
                {
                    getSupplierWiseItemSelectionListForNone(selectedPopupSupplier.ACID);
                }
                else
                {
                    if (itemGroupWise && selectedGroupSelection != null)
                    {
                        getSupplierWiseItemSelectionListForNone(selectedPopupSupplier.ACID);
                        foreach (var row in popupOrderEntryList)
                        {
                            if (row.MGROUP == selectedGroupSelection)
                                _tempList2.Add(row);
                        }
                        popupOrderEntryList = _tempList2;
                    }
                    else if (catagoryWise && selectedGroupSelection != null)
                    {
                        getSupplierWiseItemSelectionListForNone(selectedPopupSupplier.ACID);
                        foreach (var row in popupOrderEntryList)
                        {
                            if (row.Mcat == selectedGroupSelection)
                                _tempList2.Add(row);
                        }
                        popupOrderEntryList = _tempList2;
                    }

                }
            }

        }



        private void getItemGroupWiseComboboxList()
        {
            _itemGroupWiseList = new ObservableCollection<TMenuitem>(poda.getItemGroupWiseComboboxList());
        }

        private void getCatagoryWiseComboboxList()
        {
            _catagoryWiseList = new ObservableCollection<TCategory>(poda.getCatagoryWiseComboboxList());
        }

        private void getSupplierWiseItemSelectionListForNone(string supcode)
        {
            // The requisition flag chooses which poda query supplies the popup rows; both replace
            // popupOrderEntryList with a new collection.
            if(IsRequisition)
            {
                popupOrderEntryList = new ObservableCollection<TrnProd>(poda.getSupplierWiseItemSelectionListForRequisition(supcode));
            }
            else
            {
                popupOrderEntryList = new ObservableCollection<TrnProd>(poda.getSupplierWiseItemSelectionListForNone(supcode));
            }
        }

        #endregion



    }
}
