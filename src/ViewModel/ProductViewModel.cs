/*
 * Drives the product master screen: it holds the product being edited plus child view models for
 * barcodes, alternate units, item rates, brand/model, yield loss and multiple retail prices.
 * Picking a tree node calls Load, which fetches the product, refills the child view models and
 * starts background stock and valuation-rate lookups. NewMethod builds a blank record under the
 * selected group, SaveMethod validates before calling SaveAll or UpdateAll and patches the tree,
 * and DeleteMethod removes the record and its node. Save and Delete both end in ExecuteUndo, which
 * resets the form. Every new Product instance must have product_PropertyChanged hooked again,
 * because the product setter does not move the subscription.
 */
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibrary.Helpers;
using POS.ACommandBehavior;
using POS.Models;
using POS.UserInterfaces.Configuration.Product_Master;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using Dapper;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using ImsPosLibraryCore.Interfaces;
namespace POS.ViewModel
{
    internal class ProductViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for daTran. The getter creates it on first use and then reuses it, so
        /// every stock lookup started by CalculateStock goes through the same instance.
        /// </summary>
        private TrnmainSaveAndLoad _SaveObj;
        internal TrnmainSaveAndLoad daTran
        {
            get
            {
                if (_SaveObj == null)
                {
                    _SaveObj = new TrnmainSaveAndLoad();
                }
                return _SaveObj;
            }
        }

        /// <summary>
        /// Values cast to short and stored in FocusedElement to tell the view which control gets
        /// focus: the product name for a new item, the group name for a new group, and the tree
        /// after undo.
        /// </summary>
        private enum FocusElements : int
        {
            ProductName = 1,
            GroupName = 2,
            Tree = 3
        }

        #region Observable Properties
        /// <summary>
        /// The product currently on screen. Assigning a new Product here does not carry over the
        /// PropertyChanged subscription, so the constructor, NewMethod, UndoMethod and Load each
        /// hook product_PropertyChanged on the instance they assign.
        /// </summary>
        private Product _product;
        public Product product
        {
            get { return _product; }
            set
            {
                _product = value;
                OnPropertyChanged("product");
            }
        }

        public IMessageBoxService Msgbox
        {
            get
            {
                return _Msgbox;
            }

            set
            {
                _Msgbox = value;
                OnPropertyChanged("Msgbox");
            }
        }

        /// <summary>
        /// When this is false at save time, product.MultiStockLevels is cleared before saving. Load
        /// sets it to true whenever the fetched product already has at least one stock level.
        /// </summary>
        private bool _EnableMultiStockLevel;
        public bool EnableMultiStockLevel
        {
            get { return _EnableMultiStockLevel; }
            set
            {
                _EnableMultiStockLevel = value;
                OnPropertyChanged("EnableMultiStockLevel");
            }
        }

        private MultiStockLevel _MSLevel;
        private IMessageBoxService _Msgbox;
        private AlternateUnitViewModel _AltUnitVM;
        private ProductTreeViewModel _PTreeVM;
        private PBarcodeViewModel _PBarCodeVM;
        private ItemRateViewModel _vmItemRate;
        private NewItemLogViewModel _NewItemLogVM;
        private BrandModelViewModel _BMViewModel;
        private YieldLossViewModel _YieldLossVm; // viewmodel for yield loss
        private vmMultipleRetailPrice _vmMRPrice;

        /// <summary>
        /// Multiple retail price list. It is loaded in Load, emptied in NewMethod, replaced in
        /// UndoMethod and handed to the saver in SaveMethod.
        /// </summary>
        public vmMultipleRetailPrice vmMRPrice
        {
            get { return _vmMRPrice; }
            set
            {
                _vmMRPrice = value;
                this.OnPropertyChanged("vmMRPrice");

            }
        }

        public ItemRateViewModel vmItemRate
        {
            get { return _vmItemRate; }
            set
            {
                _vmItemRate = value;
                this.OnPropertyChanged("vmItemRate");
            }
        }

        public PBarcodeViewModel PBarCodeVM
        {
            get { return _PBarCodeVM; }
            set
            {
                _PBarCodeVM = value;
                this.OnPropertyChanged("PBarCodeVM");
            }
        }

        /// <summary>
        /// Replaced with a new instance built from MCODE and BASEUNIT whenever a type "A" product
        /// is loaded or its MCODE changes. Its AlternateUnits collection is passed to the saver on
        /// save.
        /// </summary>
        public AlternateUnitViewModel AltUnitVM
        {
            get { return _AltUnitVM; }
            set
            {
                _AltUnitVM = value;
                this.OnPropertyChanged("AltUnitVM");
            }
        }

        public NewItemLogViewModel NewItemLogVM
        {
            get { return _NewItemLogVM; }
            set
            {
                _NewItemLogVM = value;
                this.OnPropertyChanged("NewItemLogVM");
            }
        }

        public BrandModelViewModel BMViewModel
        {
            get { return _BMViewModel; }
            set
            {
                _BMViewModel = value;
                this.OnPropertyChanged("BMViewModel");
            }
        }
        /// <summary>
        /// Unit names offered as alternate units. GetAltUnits rebuilds it from Units with the base
        /// unit left out.
        /// </summary>
        private IList<string> _AltUnits;
        public IList<string> AltUnits
        {
            get { return _AltUnits; }
            set
            {
                _AltUnits = value;
                OnPropertyChanged("AltUnits");
            }
        }

        public YieldLossViewModel YieldLossVm
        {
            get { return _YieldLossVm; }
            set
            {
                _YieldLossVm = value;
                OnPropertyChanged("YieldLossVm");
            }
        }

        /// <summary>
        /// Created on first read with the argument true. The constructor reads it to subscribe
        /// PItem_PropertyChanged, so the tree exists from construction. Assigning a different
        /// instance through the setter would not carry that subscription over.
        /// </summary>
        public ProductTreeViewModel PTreeVM
        {
            get
            {
                if (_PTreeVM == null)
                {
                    _PTreeVM = new ProductTreeViewModel(true);
                }
                return _PTreeVM;
            }
            set
            {
                _PTreeVM = value;
                OnPropertyChanged("PTreeVM");
            }
        }

        /// <summary>
        /// Assigned in the constructor with CanSetItemRate as its guard, so the rate panel opens
        /// only for a text box whose text parses to a non-zero number.
        /// </summary>
        public RelayCommand SetItemRateCommand { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// A new RelayCommand is returned on every read. Each one only wraps the method named, so
        /// the command objects hold no state of their own.
        /// </summary>
        public RelayCommand AddUnitCommand
        {
            get
            {
                return new RelayCommand(ExecuteAddUnitCommand);
            }
        }
        /// <summary>
        /// The command parameter is the markup percent as text. CalculateSRate and CalculateWRate
        /// do the arithmetic.
        /// </summary>
        public RelayCommand CalculateSRateCommand
        {
            get
            {
                return new RelayCommand(CalculateSRate);
            }
        }
        public RelayCommand CalculateWRateCommand
        {
            get
            {
                return new RelayCommand(CalculateWRate);
            }
        }
        #endregion

        #region Commands Implementations
        /// <summary>
        /// Bound inside the wUnit dialog, whose DataContext is this view model, so the text typed
        /// there is already here when the dialog closes.
        /// </summary>
        private string _newInputUnit;
        public string newInputUnit
        {
            get { return _newInputUnit; }
            set
            {
                _newInputUnit = value;
                OnPropertyChanged("newInputUnit");
            }
        }
        /// <summary>
        /// Shows the unit dialog modally. Only an OK result with non-empty text goes on to the
        /// duplicate check, the insert, a refresh of the shared "unit" collection and assigning the
        /// unit as the product's base unit. That assignment raises product_PropertyChanged, which
        /// updates AltUnitVM and rebuilds AltUnits. Any exception is shown in a message box and not
        /// rethrown.
        /// </summary>
        private void ExecuteAddUnitCommand(object obj)
        {
            try
            {
                wUnit wp = new wUnit();
                wp.DataContext = this;
                wp.ShowDialog();


                if (wp.DialogResult == true && !string.IsNullOrEmpty(newInputUnit))
                {
                   ProductSaveAndUpdate da = new ProductSaveAndUpdate();
                    if (da.checkDuplicateUnit(newInputUnit) == false)
                    {
                        da.SaveNewUnit(newInputUnit);
                        StaticCollection.Refresh("unit");
                        product.BASEUNIT = newInputUnit;
                    }
                    else
                        MessageBox.Show("Duplicate Unit Detected...");

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The order matters here. The child view models are created before product is set and
        /// before any handler is hooked, because product_PropertyChanged and
        /// ProductViewModel_PropertyChanged use AltUnitVM, vmItemRate and PBarCodeVM. If any step
        /// throws, the error is shown and the members after it stay unset.
        /// </summary>
        public ProductViewModel()
        {
            try
            {
                BMViewModel = new BrandModelViewModel();
                BMViewModel.PropertyChanged += BMViewModel_PropertyChanged; 
                vmItemRate = new ItemRateViewModel();
                NewItemLogVM = new NewItemLogViewModel();
                AltUnitVM = new AlternateUnitViewModel();
                PBarCodeVM = new PBarcodeViewModel();
                YieldLossVm = new YieldLossViewModel();
                vmMRPrice = new vmMultipleRetailPrice();
                // The starting product is an empty type "A" item. The next line hooks its handler
                // because the product setter does not.
                product = new Product("") { TYPE = "A" };
                this.product.PropertyChanged += product_PropertyChanged;
                this.PTreeVM.PropertyChanged += PItem_PropertyChanged;
                SetItemRateCommand = new RelayCommand(SetItemRate, CanSetItemRate);
                this.PropertyChanged += ProductViewModel_PropertyChanged;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Product Master", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Copies the chosen brand or model name onto the product. A null selection, for example
        /// after Clear, leaves the product's earlier BRAND or MODEL as it was.
        /// </summary>
        private void BMViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                case "SelectedBrand":
                    if(BMViewModel.SelectedBrand != null)
                        product.BRAND = BMViewModel.SelectedBrand.BrandName;
                    break;
                case "SelectedModel":
                    if(BMViewModel.SelectedModel != null)
                        product.MODEL = BMViewModel.SelectedModel.ModelName;
                    break;                
            }
            
        }

        /// <summary>
        /// Pushes this screen's Tmode down to the rate, alternate unit and barcode view models so
        /// all of them follow the same mode. It then raises IsEnableUnits so its binding is read
        /// again.
        /// </summary>
        private void ProductViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Tmode")
            {
                this.vmItemRate.Tmode = this.Tmode;
                this.AltUnitVM.Tmode = this.Tmode;
                this.PBarCodeVM.Tmode = this.Tmode;
                this.OnPropertyChanged("IsEnableUnits");
            }
        }

        /// <summary>
        /// The parameter is expected to be the rate TextBox. Text whose parsed value is 0 turns the
        /// command off, and any other value turns it on.
        /// </summary>
        private bool CanSetItemRate(object obj)
        {
            var txt = obj as TextBox;
            double v = GParse.ToDouble(txt.Text);
            if (v == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Shows the item rate panel for the product's base unit. The rate type comes from the name
        /// of the text box that raised the command: tbSRate gives "1", tbWRate gives "2" and
        /// tbICRate gives "3". A text box with any other name leaves RateType and RateTypeName
        /// unchanged.
        /// </summary>
        private void SetItemRate(object obj)
        {
            vmItemRate.Unit = product.BASEUNIT;
            vmItemRate.visibility = Visibility.Visible;

            var txt = obj as TextBox;
            switch (txt.Name)
            {
                case "tbSRate":
                    vmItemRate.RateType = "1";
                    vmItemRate.RateTypeName = "Retail Sales Rate";
                    break;
                case "tbWRate":
                    vmItemRate.RateType = "2";
                    vmItemRate.RateTypeName = "Whole Sale Rate";
                    break;
                case "tbICRate":
                    vmItemRate.RateType = "3";
                    vmItemRate.RateTypeName = "Intercompany Sale Rate";
                    break;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Built again from DivisionList on every read, mapping NAME to INITIAL. ToDictionary
        /// throws if two divisions share a NAME.
        /// </summary>
        public Dictionary<string, string> DivisionDictionary
        {
            get { return DivisionList.ToDictionary(x => x.NAME, y => y.INITIAL); }
        }

        private List<SplashNodeBrand> _SNBrandList;
        public List<SplashNodeBrand> SNBrandList
        {
            get { return _SNBrandList; }
            set
            {
                _SNBrandList = value;
                OnPropertyChanged("SNBrandList");
            }
        }

        /// <summary>
        /// The getter returns true on every path. ProductViewModel_PropertyChanged raises it again
        /// whenever Tmode changes.
        /// </summary>
        public bool IsEnableUnits
        {
            get
            {
                if (Tmode == "EDIT")
                {
                    ProductSaveAndUpdate da = new ProductSaveAndUpdate();
                    da.ConnString = ConnectionDbInfo.ConnectionString;
                }
                return true;
            }
        }

        public override void RefreshRepository()
        {

        }

        /// <summary>
        /// Reacts only to SelectedItem and ignores a null selection. It loads the chosen product by
        /// MCODE, rebuilds AltUnitVM for a type "A" item, and then sets the button state.
        /// </summary>
        void PItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedItem":
                    if (PTreeVM.SelectedItem != null)
                    {
                        Load(PTreeVM.SelectedItem.MCODE);
                        if (product.TYPE == "A")
                        {
                            this.AltUnitVM = new AlternateUnitViewModel(product.MCODE, product.BASEUNIT);
                        }

                        // Selecting the root allows only New; any other node is shown (View), for New, Edit or Delete.
                        if (PTreeVM.SelectedItem.MCODE == "MI")
                            SetAction(ButtonAction.Init);
                        else
                            SetAction(ButtonAction.View);
                    }
                    break;
            }

        }

        /// <summary>
        /// Rebuilds the alternate-unit view model for the current MCODE and BASEUNIT. Only type "A"
        /// products get a new instance; other types keep the existing one.
        /// </summary>
        private void InitiateViewModels()
        {
            if (product.TYPE == "A")
            {
                this.AltUnitVM = new AlternateUnitViewModel(product.MCODE, product.BASEUNIT);
            }
        }

        /// <summary>
        /// An MCODE change rebuilds AltUnitVM. A BASEUNIT change passes the new unit to AltUnitVM
        /// and recomputes AltUnits, so the base unit is no longer offered as an alternate.
        /// </summary>
        void product_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "MCODE":
                    {
                        InitiateViewModels();
                        break;
                    }
                case "BASEUNIT":
                    AltUnitVM.BASEUNIT = product.BASEUNIT;
                    GetAltUnits();
                    break;
            }
        }

        /// <summary>
        /// Warehouse names offered for multi-stock levels. Only warehouses with ISDELWARE 0 and
        /// ISVIRTUAL 0 are kept, and the list is recomputed on every read.
        /// </summary>
        public List<string> MSLWarehouses
        {
            get
            {
                return StaticCollection.WarehouseList.Where(x => x.ISDELWARE == 0 && x.ISVIRTUAL == 0).Select(x => x.NAME).ToList();
            }
        }

        #endregion
       
        /// <summary>
        /// On top of the base rule, New needs a tree selection, except when the parameter is
        /// "NewGroup".
        /// </summary>
        public override bool CanExecuteNew(object obj)
        {
            if (base.CanExecuteNew(obj) == false)
                return false;
            if (PTreeVM.SelectedItem == null && obj?.ToString() != "NewGroup")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The parameter picks what is created: "NewGroup" makes a group and any other value makes
        /// a product; null returns at once. If the form is not showing the selected node, that node
        /// is loaded first. The parent is the shown product itself when it is a group, or the shown
        /// item's Parent when it is an item.
        /// </summary>
        public override void NewMethod(object obj)
        {
            try
            {
                if (obj == null)
                    return;
                if (product.MCODE != PTreeVM.SelectedItem?.MCODE)
                {
                    Load(PTreeVM.SelectedItem.MCODE);
                }
                // A new item is refused while the shown product has LEVELS 0, but a new group is
                // still allowed.
                if (product.LEVELS == 0 && obj.ToString() != "NewGroup")
                {
                    MessageBox.Show("Please, Specify Product MGroup by Selecting It in the Treeview.", "Product Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                Product aproduct = product.TYPE == "G" ? this.product : (Product)product.Parent;
                if (aproduct == null)
                {
                    MessageBox.Show("Please select a group, under which you want to create new product/group.", "Product Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // FCODE is read before product is replaced, because after the swap product refers
                // to the blank new record.
                decimal currentFCode = product.FCODE;

                Product newProduct = new Product();
                newProduct.MGROUP = this.product.MGROUP;
                newProduct.MajorGroup = this.product.MajorGroup;
                newProduct.Parent = aproduct;
                newProduct.PARENT = aproduct.MCODE;
                // Under a group the level goes one deeper, and beside an item the level is copied.
                // Example: creating under a group at LEVELS 2 gives LEVELS 3, while creating next
                // to an item at LEVELS 3 keeps 3, so the two are siblings.
                newProduct.LEVELS = this.product.TYPE == "G" ? (byte)(aproduct.LEVELS + 1) : this.product.LEVELS;
                newProduct.MCAT = aproduct.MCAT;
                newProduct.MCAT1 = aproduct.MCAT1;
                newProduct.RECRATE = aproduct.RECRATE;
                newProduct.RECWRATE = aproduct.RECWRATE;
                newProduct.BillingDisplay = aproduct.BillingDisplay;
                newProduct.SHELFLIFE = aproduct.SHELFLIFE;
                newProduct.VAT = 1;
                product = newProduct;
                // Directly under the root "MI", the new record gets a fresh code from
                // GenerateGroupCode. Anywhere deeper it takes the FCODE of the node it was created
                // from.
                product.FCODE = aproduct.MCODE == "MI" ? GenerateGroupCode() : currentFCode;
                // The child collections are emptied so nothing from the previously shown product
                // is saved with the new one. The yield list starts again with a single "Default"
                // sub-item at 100 percent.
                PBarCodeVM.PBarCodeCollection.Clear();
                YieldLossVm.SubItemList.Clear();
                YieldLossVm.SubItemList.Add(new YieldDetail() { SubItem = "Default", Yield = 100M });
                AltUnitVM.AlternateUnits.Clear();
                vmMRPrice.MRPriceList?.Clear();
                // The brand and model shown are the new item's own, chosen afresh.
                BMViewModel.Clear();

                if (obj != null && obj.ToString() == "NewGroup")
                {
                    product.TYPE = "G";
                    FocusedElement = (short)FocusElements.GroupName;
                }
                else
                {
                    product.TYPE = "A";
                    FocusedElement = (short)FocusElements.ProductName;
                }
                ProductSaveAndUpdate da = new ProductSaveAndUpdate(product);
                da.ConnString = GlobalClass.TConnectionString;
                da.GetMenuCode();

                // Hooked only after the new product has been filled in, so the assignments above
                // never reach product_PropertyChanged.
                this.product.PropertyChanged += product_PropertyChanged;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Product Master", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Converts the GetMaxGroupCode result with Convert.ToDecimal. A null result becomes 0, and
        /// non-numeric text throws, which NewMethod catches and shows.
        /// </summary>
        private decimal GenerateGroupCode()
        {
            ProductSaveAndUpdate da = new ProductSaveAndUpdate();
            da.ConnString = ConnectionDbInfo.ConnectionString;
            return Convert.ToDecimal(da.GetMaxGroupCode());
        }

        /// <summary>
        /// Returns the form to its idle state. It sets a blank product with its handler hooked,
        /// creates fresh child view models, clears brand and model, moves focus to the tree and
        /// turns the stock display off. The splash node brand list is reloaded only when
        /// EnableSTRAdvertMode is on.
        /// </summary>
        public override bool UndoMethod(object parameter)
        {
            product = new Product("");
            product.PropertyChanged += product_PropertyChanged;
            PBarCodeVM = new PBarcodeViewModel();
            AltUnitVM = new AlternateUnitViewModel();
            vmItemRate = new ItemRateViewModel();
            YieldLossVm = new YieldLossViewModel();
            vmMRPrice = new vmMultipleRetailPrice();
            if (BMViewModel != null)
            {
                BMViewModel.Clear();
            }

            FocusedElement = (short)FocusElements.Tree;
            ItemStock = 0;
            IsCheckedShowStock = false;

            ProductSaveAndUpdate daProduct = new ProductSaveAndUpdate();
            daProduct.ConnString = GlobalClass.TConnectionString;
            if (CompanyWiseSetting.EnableSTRAdvertMode)
            {
                SNBrandList = daProduct.GetSplashNodeBrands();
            }
            return false;
        }

        /// <summary>
        /// Asks for confirmation, naming "Product Group" or "Product" according to TYPE, and then
        /// deletes through the saver. If the status is "ok", the selected node is removed from its
        /// parent's Children and from TotalNodes, and the form resets through ExecuteUndo.
        /// Otherwise fr.result is shown as a warning.
        /// </summary>
        public override void DeleteMethod(object obj)
        {
            try
            {
                if (MessageBox.Show("You are going to delete selected " + (product.TYPE == "G" ? "Product Group" : "Product") + ". Do you want to proceed ?", GlobalClass.AppName, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return;
                }
                ProductSaveAndUpdate da = new ProductSaveAndUpdate();
                da.ConnString = GlobalClass.TConnectionString;
                da.product = this.product;
                FunctionResponse fr = da.DeleteProduct();

                if (fr.status == "ok")
                {
                    this.PTreeVM.SelectedItem.Parent.Children.Remove(this.PTreeVM.SelectedItem);
                    this.PTreeVM.TotalNodes.Remove(this.PTreeVM.SelectedItem);
                    MessageBox.Show("Product Deleted Successfully.", "Product Master [Item Delete]", MessageBoxButton.OK, MessageBoxImage.Information);
                    ExecuteUndo(null);
                }
                else
                    MessageBox.Show(fr.result.ToString(), "Product Master [Item Delete]", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Product Master [Item Delete]", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }


        /// <summary>
        /// The root code "MI" is never fetched. The current product is filled in place as the top
        /// "Products" group with FCODE 0, and the method returns early, so the child view models
        /// and the stock are not reloaded. Any other code is fetched and replaces product.
        /// </summary>
        private void Load(object parameter)
        {
            try
            {
                if (parameter == null)
                    return;
                string MCODE = parameter.ToString();
                if (MCODE == "MI")
                {
                    product.MCODE = "MI";
                    product.DESCA = "Products";
                    product.MajorGroup = null;
                    product.Parent = new Product() { MCODE = "MI", DESCA = "Products" };
                    product.PARENT = "MI";
                    product.TYPE = "G";
                    product.FCODE = 0;
                    product.MCAT = string.Empty;
                    product.MCAT1 = string.Empty;
                    return;
                }
                else
                {
                    ProductSaveAndUpdate da = new ProductSaveAndUpdate();
                    da.ConnString = GlobalClass.TConnectionString;
                    // .Result blocks the calling thread until the fetch finishes, so the code
                    // below always works with a completed response.
                    var response = da.GetProductByMCode(MCODE).Result;
                    if (response.status == "error")
                    {
                        // An "error" status becomes an exception. The catch below shows it, and
                        // product stays as it was before the call.
                        throw new Exception(response.result as string);
                    }

                    product = response.result as Product;
                    if (product.TYPE == "A")
                    {
                        // For items, the brand picker is set to the entry with the stored name,
                        // which raises BMViewModel_PropertyChanged and writes the same name back
                        // to BRAND. When GblMultiBrandModel is 0, a single model is selected the
                        // same way. Otherwise the whole brand/model list is read from the database
                        // for this code.
                        this.BMViewModel.SelectedBrand = StaticCollection.BrandList.FirstOrDefault(x => x.BrandName == product.BRAND);
                        if (GlobalSetting.GblMultiBrandModel == 0)
                        {
                            this.BMViewModel.SelectedModel = StaticCollection.ModelList.FirstOrDefault(x => x.ModelName == product.MODEL);
                        }
                        else
                        {
                            var multiBrandmodel = da.GetMultiBrandModeByMCode(MCODE).Result;
                            BMViewModel.BrandModelList = new ObservableCollection<BrandModel>(multiBrandmodel.result as IEnumerable<BrandModel>);
                        }

                        product.HasTransaction = da.HasTransaction();
                        // Raised after the assignment so the view reads HasTransaction again.
                        product.OnPropertyChanged("HasTransaction");
                    }
                    // Each fetch returns a new Product instance, so the handler is hooked on every
                    // load.
                    product.PropertyChanged += product_PropertyChanged;
                }
                // Every child view model is keyed by the product's MCODE. For the root they keep
                // whatever they held before.
                PBarCodeVM.LoadBarCode(product.MCODE);
                YieldLossVm.LoadYieldInfo(product.MCODE);
                vmMRPrice.LoadMultipleRetailPriceDetails(product.MCODE);
                this.vmItemRate.MCODE = product.MCODE;
                this.EnableMultiStockLevel = product.MultiStockLevels.Count > 0;
                GetAltUnits();
                CalculateStock(MCODE);
                // The valuation-rate lookup runs on a pool thread and is not awaited. VRATE and
                // the rate list arrive after Load has returned, and GetItem_VRate returns any
                // error inside its response instead of throwing.
                Task.Run(async () =>
                {
                    await GetItem_VRate(MCODE);
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// In single brand/model mode, AddBrandModel(null) runs before the saver is built, because
        /// BrandModelList is passed into the saver's constructor.
        /// </summary>
        public override void SaveMethod(object parameter)
        {
            if (GlobalSetting.GblMultiBrandModel == 0)
                BMViewModel.AddBrandModel(null);
            // The saver receives the product and every child collection in one constructor:
            // barcodes, rate list, alternate units, brand/model, yield sub-items and retail
            // prices. SaveAll or UpdateAll then work from these.
            ProductSaveAndUpdate da = new ProductSaveAndUpdate(product, null, null, null
                , PBarCodeVM.PBarCodeCollection, vmItemRate._RGList, AltUnitVM.AlternateUnits, BMViewModel.BrandModelList, YieldLossVm.SubItemList, vmMRPrice.MRPriceList);
            da.ConnString = GlobalClass.TConnectionString;
            FunctionResponse fr;
            if (MessageBox.Show("Do you want to save this product?", "Product Master", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                try
                {
                    // A false result from CheckDuplicateItemName is only a warning the user can
                    // override. A false result from CheckDuplicateName further down stops the
                    // save.
                    if (!da.CheckDuplicateItemName(_action.ToString()))
                    {
                        if (MessageBox.Show("The item name already exists. Do you want to continue?", "Product Master", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                        {
                            return;
                        }
                    }

                    // Rate checks against PRATE_A. Example: PRATE_A 100 with RATE_A 95 stops the
                    // save. A RATE_B or RATE_C of 0 skips its own check, and the wholesale check
                    // applies only when EnableWholesaleRate is 1. Because of the else if, RATE_C
                    // is checked only when the wholesale branch does not fire.
                    if (product.RATE_A < product.PRATE_A)
                    {
                        MessageBox.Show("Retail Rate cannot be less than Purchase Rate", "Product Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    if (product.RATE_B > 0 && product.RATE_B < product.PRATE_A && GlobalSetting.EnableWholesaleRate == 1)
                    {
                        MessageBox.Show("Whole Sale Rate cannot be less than Purchase Rate", "Product Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    else if (product.RATE_C > 0 && product.RATE_C < product.PRATE_A)
                    {
                        MessageBox.Show("Inter Company Rate cannot be less than Purchase Rate", "Product Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    if (!da.CheckDuplicateName())
                    {
                        MessageBox.Show("Product/Group name already exists. Please enter another name and try again.", "Product Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    if (!da.CheckDuplicateMGroupCode())
                    {
                        MessageBox.Show("Group code already exists. Please enter another code and try again.", "Product Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    // The manual product code must be unique only for items, and only when
                    // GblManualCode is 1.
                    if (product.TYPE == "A" && GlobalSetting.GblManualCode == 1 && !da.CheckDuplicateMenuCode())
                    {
                        MessageBox.Show("Product code already exists. Please enter another code and try again.", "Product Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    if(product.TYPE == "A" &&( string.IsNullOrEmpty(product.BASEUNIT)))
                    {
                        MessageBox.Show("Stock Unit is not selected. Please select stock unit and try again.", "Product Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    // Items need all four account fields, SAC, SRAC, PAC and PRAC. Groups skip
                    // this check and the stock unit check.
                    if (product.TYPE == "A" && (string.IsNullOrEmpty(product.SAC) || string.IsNullOrEmpty(product.SRAC)
                         || string.IsNullOrEmpty(product.PAC) || string.IsNullOrEmpty(product.PRAC)))
                    {
                        MessageBox.Show("Accounts mapping is not configured. Please configure accounts mapping and try again.", "Product Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    if (!EnableMultiStockLevel)
                    {
                        product.MultiStockLevels.Clear();
                    }
                    // If any stock level has an error, the Error text of every row is joined with
                    // newlines and shown in one message. Rows with no error add blank lines, and
                    // the save stops.
                    if (product.MultiStockLevels.Any(x => !string.IsNullOrEmpty(x.Error)))
                    {
                        string message = string.Empty;
                        product.MultiStockLevels.ToList().ForEach(x => message = message + x.Error + Environment.NewLine);
                        MessageBox.Show(message, "Product Master", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    else
                    {
                        if (_action == ButtonAction.New)
                        {
                            // The path is the parent group's path plus the new name, joined with
                            // a backslash.
                            product.PATH = (PTreeVM.SelectedItem.IsGroup ? PTreeVM.SelectedItem.GetPath : ((ProductTreeModel)PTreeVM.SelectedItem.Parent).GetPath) + "\\" + this.product.DESCA;
                            fr = da.SaveAll();
                        }
                        else
                        {
                            fr = da.UpdateAll();
                            // The tree node is updated in place so it shows the new DESCA and
                            // MENUCODE without reloading the tree.
                            PTreeVM.SelectedItem.DESCA = product.DESCA;
                            PTreeVM.SelectedItem.MENUCODE = product.MENUCODE;
                            PTreeVM.SelectedItem.OnPropertyChanged("DESCA");
                            PTreeVM.SelectedItem.OnPropertyChanged("MENUCODE");
                        }

                        if (fr.status == "ok")
                        {
                            StaticCollection.Refresh("product");
                            MessageBox.Show("Product Successfully Saved", "Product Master", MessageBoxButton.OK, MessageBoxImage.Information);

                            if (_action == ButtonAction.New)
                            {
                                // After a new record is saved, a tree node is built from it. It is
                                // attached under the selected group, or beside the selected item
                                // under that item's parent. It is wired to the tree's handler and
                                // added to TotalNodes so that selecting it later loads it.
                                ProductTreeModel m = new ProductTreeModel()
                                {
                                    DESCA = product.DESCA,
                                    MCODE = product.MCODE,
                                    TYPE = product.TYPE,
                                    MENUCODE = product.MENUCODE
                                };
                                if (PTreeVM.SelectedItem.IsGroup)
                                {
                                    m.Parent = PTreeVM.SelectedItem;
                                    PTreeVM.SelectedItem.Children.Add(m);
                                    PTreeVM.SelectedItem.HasItems = true;
                                    PTreeVM.SelectedItem.OnPropertyChanged("Children");
                                }
                                else
                                {
                                    m.Parent = PTreeVM.SelectedItem.Parent;
                                    PTreeVM.SelectedItem.Parent.Children.Add(m);
                                    ((ProductTreeModel)PTreeVM.SelectedItem.Parent).HasItems = true;
                                    ((ProductTreeModel)PTreeVM.SelectedItem.Parent).OnPropertyChanged("Children");
                                }
                                m.PropertyChanged += PTreeVM.PItem_PropertyChanged;
                                PTreeVM.TotalNodes.Add(m);
                            }
                            ExecuteUndo(null);
                        }
                        else
                        {
                            MessageBox.Show(fr.result.ToString(), "Product Master", MessageBoxButton.OK, MessageBoxImage.Stop);
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.GetBaseException().Message, "Product Master", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Does nothing when BASEUNIT is empty, so AltUnits keeps its previous list. Otherwise the
        /// comparison ignores case. Example: Units "PCS", "Box", "kg" with BASEUNIT "pcs" gives
        /// "Box", "kg".
        /// </summary>
        private void GetAltUnits()
        {
            if (!string.IsNullOrEmpty(product?.BASEUNIT))
                AltUnits = Units?.Where(x => !x.Equals(product?.BASEUNIT, StringComparison.CurrentCultureIgnoreCase)).ToList();
        }
        #region Item Rate
        /// <summary>
        /// Runs RSP_STOCKVALUATION_FIFO through Dapper with today's date, "%" as WAREHOUSE, PID 2,
        /// the code, and the current fiscal year and division. The RATE column of the first row of
        /// the first result set becomes product.VRATE, and the second result set fills
        /// vmItemRate.ItemVRateList. Any exception is returned as an "error" response carrying the
        /// exception.
        /// </summary>
        public async Task<FunctionResponse> GetItem_VRate(string MCODE)
        {
            FunctionResponse fr = new FunctionResponse();
            try
            {
                using (SqlConnection con = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {

                    //  RSP_STOCKVALUATION_FIFO
                    var reader = await con.QueryMultipleAsync("RSP_STOCKVALUATION_FIFO", new
                    {
                        ASONDATE = DateTime.Today.Date,
                        WAREHOUSE = "%",
                        FISCALID = GlobalClass.CurFiscalYear.PhiscalID,
                        PID = 2,
                        MCODE = MCODE,
                        DIVISION = GlobalClass.DIVISION
                    }, commandType: CommandType.StoredProcedure);
                    dynamic valrate = await reader.ReadFirstOrDefaultAsync<dynamic>();
                    if (valrate != null)
                    {
                        product.VRATE = valrate.RATE;
                    }
                    vmItemRate.ItemVRateList = (await reader.ReadAsync<ItemVRate>()).ToObservableCollection();
                }
                return fr;
            }
            catch (Exception ex)
            {
                return new FunctionResponse { status = "error", Ex = ex };
            }
        }
        #endregion

        #region Calculate Groos Stock and Stock In Hand based on stock in hand ony .
        /// <summary>
        /// Set back to false by UndoMethod together with ItemStock.
        /// </summary>
        private bool _IsCheckedShowStock;
        public bool IsCheckedShowStock
        {
            get { return _IsCheckedShowStock; }
            set
            {
                _IsCheckedShowStock = value;
                OnPropertyChanged("IsCheckedShowStock");
            }
        }

        /// <summary>
        /// Puts ItemStock back to 0 when the stock checkbox is off, and leaves it alone when the
        /// box is on.
        /// </summary>
        private void OnChangeIsCheckedShowStock()
        {
            if (IsCheckedShowStock == false)
            {
                ItemStock = 0;
            }
        }

        private double _ItemStock;
        public double ItemStock
        {
            get { return _ItemStock; }
            set
            {
                _ItemStock = value;
                OnPropertyChanged("ItemStock");
            }
        }


        /// <summary>
        /// An empty code sets ItemStock to 0 straight away. Otherwise the stock for the code,
        /// fiscal year and division is read from "RMD_TRNPROD" through daTran on a pool thread, and
        /// ItemStock is assigned when the lookup completes. The catch covers only starting that
        /// task, because the lookup itself finishes after this method has returned.
        /// </summary>
        private void CalculateStock(string mCode)
        {
            string warehouse = "";
            try
            {
                if (string.IsNullOrEmpty(mCode))
                {
                    ItemStock = 0;
                    return;
                }
                // warehouse starts empty, so "%" is the value passed in every case.
                if (string.IsNullOrEmpty(warehouse))
                {
                    warehouse = "%";
                }
                Task.Run(async () =>
                {
                    var vstock = await daTran.getStockForAllWarehouse(new TrnProd() { MCODE= mCode,
                        PhiscalID = GlobalClass.CurFiscalYear.PhiscalID,
                        DIVISION = GlobalClass.DIVISION, WAREHOUSE = warehouse }, "RMD_TRNPROD");
                    ItemStock = vstock;
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Stock Check");
            }
        }
        #endregion

        /// <summary>
        /// The parameter is a markup percent as text, and text that does not parse changes nothing.
        /// The base rate is CRATE when it is positive, or PRATE_A otherwise. Example: CRATE 0,
        /// PRATE_A 200 and "15" give 200 + 30 = 230.
        /// </summary>
        private void CalculateSRate(object obj)
        {
            decimal dCalcpercent;
            if (decimal.TryParse(obj.ToString(), out dCalcpercent))
            {
                if (product.CRATE > 0)
                    product.RATE_A = product.CRATE + ((product.CRATE * dCalcpercent) / 100);
                else
                    product.RATE_A = product.PRATE_A + ((product.PRATE_A * dCalcpercent) / 100);

            }
        }

        /// <summary>
        /// The base rate here is always PRATE_A. Example: PRATE_A 80 and "25" give 80 + 20 = 100.
        /// </summary>
        private void CalculateWRate(object obj)
        {
            decimal dCalcpercent;
            if (decimal.TryParse(obj.ToString(), out dCalcpercent))
            {
                product.RATE_B = product.PRATE_A + ((product.PRATE_A * dCalcpercent) / 100);
            }
        }

        public override void EditMethod(object obj)
        {
        }
    }


}
