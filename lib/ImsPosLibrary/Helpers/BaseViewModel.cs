using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ImsPosLibrary.Helpers
{
    /// <summary>
    /// The base of the screens' view models: the mode the screen is in (_action, set by SetAction,
    /// which enables the toolbar), the toolbar's commands and the methods they call, which each
    /// screen overrides, the user's rights on the screen's menu entry (MenuName), and the shared
    /// master lists.
    /// A toolbar command runs ExecuteX, which puts the screen in the mode the button stands for and
    /// then calls the screen's XMethod: New and Edit enter their mode before NewMethod/EditMethod,
    /// Undo returns to Init after UndoMethod.
    /// </summary>
    public class BaseViewModel : BaseModel
    {
        private readonly Dictionary<string, object> sharedLists = new Dictionary<string, object>();
        private string _Tmode;
        private short _FocusedElement;
        private string _MenuName;
        private bool _NewEnabled, _NewItemEnabled, _NewGroupEnabled, _EditEnabled, _SaveEnabled, _DeleteEnabled,
            _PrintEnabled, _ImportEnabled, _EntryPanelEnabled, _EditVisible, _DeleteVisible, _IsLoading;

        public BaseViewModel()
        {
            NewCommand = new RelayCommand(ExecuteNew, CanExecuteNew);
            EditCommand = new RelayCommand(ExecuteEdit, CanExecuteEdit);
            SaveCommand = new RelayCommand(ExecuteSave, CanExecuteSave);
            UndoCommand = new RelayCommand(ExecuteUndo, CanExecuteUndo);
            DeleteCommand = new RelayCommand(ExecuteDelete, CanExecuteDelete);
            PrintCommand = new RelayCommand(PrintMethod, CanExecutePrint);
            PostCommand = new RelayCommand(PostMethod, CanExecutePost);
            ImportCommand = new RelayCommand(ExecuteImport, obj => ImportEnabled);
            LoadDataCommand = new RelayCommand(ExecuteLoad);
            HoldCommand = new RelayCommand(HoldMethod, obj => EntryPanelEnabled);
            ReverseCommand = new RelayCommand(ReverseMethod, obj => _action.Mode() == ButtonAction.View && HasRight(r => r.DELETE));
            DumpToFileCommand = new RelayCommand(ExecuteDumpToFile);
            RefreshCommand = new RelayCommand(obj => RefreshRepository());
            StaticCollection.RepositoryChanged += StaticCollection_RepositoryChanged;
            SetAction(ButtonAction.Init);
        }

        #region Mode

        /// <summary>The mode the screen is in; SetAction changes it.</summary>
        public ButtonAction _action { get; protected set; }

        /// <summary>
        /// The mode as text ("NOTHING", "NEW", "EDIT" or "LOADED"), which SetAction keeps in step
        /// with _action; screens that track their own mode set it too.
        /// </summary>
        public virtual string Tmode
        {
            get { return _Tmode; }
            set { _Tmode = value; OnPropertyChanged("Tmode"); }
        }

        /// <summary>
        /// Puts the screen into the mode of the action (action.Mode(); _action keeps the name
        /// given) and enables the buttons of that mode: Init and View allow New; New and Edit
        /// open the entry panel and allow Save and Import; Edit and View, which have a record on
        /// screen, allow Edit, Delete and Print. The object names the record concerned; the mode
        /// does not depend on it.
        /// </summary>
        public virtual void SetAction(ButtonAction action, object obj = null)
        {
            _action = action;
            ButtonAction mode = action.Mode();
            bool entering = mode == ButtonAction.New || mode == ButtonAction.Edit;
            bool recordShown = mode == ButtonAction.Edit || mode == ButtonAction.View;
            Tmode = entering ? (mode == ButtonAction.New ? "NEW" : "EDIT") : (recordShown ? "LOADED" : "NOTHING");
            NewEnabled = NewItemEnabled = NewGroupEnabled = !entering;
            EditEnabled = DeleteEnabled = PrintEnabled = recordShown;
            SaveEnabled = ImportEnabled = EntryPanelEnabled = entering;
            OnPropertyChanged("_action");
        }

        #endregion

        #region Screen state

        /// <summary>The MENUNAME of the menu entry that opened the screen; the user's rights on it apply.</summary>
        public string MenuName
        {
            get { return _MenuName; }
            set { _MenuName = value; OnPropertyChanged("MenuName"); OnPropertyChanged("FormTitle"); }
        }

        /// <summary>The title of the screen's messages: its menu name, else the program's name.</summary>
        public string FormTitle
        {
            get { return string.IsNullOrEmpty(MenuName) ? GlobalClass.AppName : MenuName; }
        }

        /// <summary>The number of the field the view should focus; each screen numbers its own fields.</summary>
        public short FocusedElement
        {
            get { return _FocusedElement; }
            set { _FocusedElement = value; OnPropertyChanged("FocusedElement"); }
        }

        public bool NewEnabled { get { return _NewEnabled; } set { _NewEnabled = value; OnPropertyChanged("NewEnabled"); } }

        /// <summary>New for an item of a tree (as against a group).</summary>
        public bool NewItemEnabled { get { return _NewItemEnabled; } set { _NewItemEnabled = value; OnPropertyChanged("NewItemEnabled"); } }

        /// <summary>New for a group of a tree.</summary>
        public bool NewGroupEnabled { get { return _NewGroupEnabled; } set { _NewGroupEnabled = value; OnPropertyChanged("NewGroupEnabled"); } }

        public bool EditEnabled { get { return _EditEnabled; } set { _EditEnabled = value; OnPropertyChanged("EditEnabled"); } }
        public bool SaveEnabled { get { return _SaveEnabled; } set { _SaveEnabled = value; OnPropertyChanged("SaveEnabled"); } }
        public bool DeleteEnabled { get { return _DeleteEnabled; } set { _DeleteEnabled = value; OnPropertyChanged("DeleteEnabled"); } }
        public bool PrintEnabled { get { return _PrintEnabled; } set { _PrintEnabled = value; OnPropertyChanged("PrintEnabled"); } }
        public bool ImportEnabled { get { return _ImportEnabled; } set { _ImportEnabled = value; OnPropertyChanged("ImportEnabled"); } }

        /// <summary>Whether the fields of the record may be typed into.</summary>
        public bool EntryPanelEnabled { get { return _EntryPanelEnabled; } set { _EntryPanelEnabled = value; OnPropertyChanged("EntryPanelEnabled"); } }

        /// <summary>Whether the toolbar shows Edit; a screen that offers it sets this.</summary>
        public bool EditVisible { get { return _EditVisible; } set { _EditVisible = value; OnPropertyChanged("EditVisible"); } }

        /// <summary>Whether the toolbar shows Delete; a screen that offers it sets this.</summary>
        public bool DeleteVisible { get { return _DeleteVisible; } set { _DeleteVisible = value; OnPropertyChanged("DeleteVisible"); } }

        /// <summary>The name under which the screen keeps its parked and unfinished vouchers.</summary>
        public string TempVoucherName { get; set; }

        /// <summary>Set while the screen loads data, for the view's busy indicator.</summary>
        public bool IsLoading { get { return _IsLoading; } set { _IsLoading = value; OnPropertyChanged("IsLoading"); } }

        #endregion

        #region Commands

        public RelayCommand NewCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand UndoCommand { get; set; }
        public RelayCommand DeleteCommand { get; set; }
        public RelayCommand PrintCommand { get; set; }
        public RelayCommand PostCommand { get; set; }
        public RelayCommand ImportCommand { get; set; }

        /// <summary>Runs LoadMethod (a report's Run, a screen's Load).</summary>
        public RelayCommand LoadDataCommand { get; set; }

        /// <summary>Parks the voucher being entered (HoldMethod).</summary>
        public RelayCommand HoldCommand { get; set; }

        /// <summary>Reverses the voucher on screen (ReverseMethod).</summary>
        public RelayCommand ReverseCommand { get; set; }

        /// <summary>Writes the screen's record to a file the user picks (ExecuteDumpToFile).</summary>
        public RelayCommand DumpToFileCommand { get; set; }

        /// <summary>Reloads the shared master lists (RefreshRepository).</summary>
        public RelayCommand RefreshCommand { get; set; }

        /// <summary>The screen's own Add (a line, an entry); each screen that has one sets it.</summary>
        public RelayCommand AddCommand { get; set; }

        /// <summary>The screen's own Export; each screen that has one sets it.</summary>
        public RelayCommand ExportCommand { get; set; }

        public virtual void ExecuteNew(object obj)
        {
            SetAction(ButtonAction.New);
            NewMethod(obj);
        }

        protected virtual void ExecuteEdit(object obj)
        {
            SetAction(ButtonAction.Edit);
            EditMethod(obj);
        }

        protected virtual void ExecuteSave(object obj)
        {
            SaveMethod(obj);
        }

        /// <summary>Clears the screen (UndoMethod) and returns it to Init.</summary>
        public void ExecuteUndo(object obj)
        {
            UndoMethod(obj);
            SetAction(ButtonAction.Init);
        }

        protected virtual void ExecuteDelete(object obj)
        {
            DeleteMethod(obj);
        }

        protected virtual void ExecuteLoad(object obj)
        {
            LoadMethod(obj);
        }

        public virtual bool CanExecuteNew(object obj)
        {
            return NewEnabled && HasRight(r => r.NEW);
        }

        public virtual bool CanExecuteEdit(object obj)
        {
            return EditEnabled && HasRight(r => r.EDIT);
        }

        /// <summary>Save needs the right to create in New mode and the right to edit in Edit mode.</summary>
        public virtual bool CanExecuteSave(object obj)
        {
            return SaveEnabled && HasRight(r => _action.Mode() == ButtonAction.New ? r.NEW : r.EDIT);
        }

        /// <summary>There is something to undo once the screen has left Init.</summary>
        public virtual bool CanExecuteUndo(object obj)
        {
            return _action.Mode() != ButtonAction.Init;
        }

        public virtual bool CanExecuteDelete(object obj)
        {
            return DeleteEnabled && HasRight(r => r.DELETE);
        }

        public virtual bool CanExecutePrint(object obj)
        {
            return PrintEnabled && HasRight(r => r.PRINT);
        }

        /// <summary>A record on screen may be posted by a user with the right to post.</summary>
        public virtual bool CanExecutePost(object obj)
        {
            return _action.Mode() == ButtonAction.View && HasRight(r => r.POST);
        }

        /// <summary>
        /// Whether the user may do what the right stands for on the screen's menu entry. A screen
        /// opened without a menu entry (MenuName empty) is not limited; one whose entry the user
        /// has no rights row for is.
        /// </summary>
        protected bool HasRight(Func<MenuRight, byte> right)
        {
            if (string.IsNullOrEmpty(MenuName) || GlobalClass.CurUser == null)
                return true;
            MenuRight rights = GlobalClass.CurUser.MenuRights?.FirstOrDefault(x => x.MID == MenuName);
            return rights != null && right(rights) == 1;
        }

        #endregion

        #region Methods the screens override

        /// <summary>Starts a new record; the base enters New mode (again, after a screen's own reset).</summary>
        public virtual void NewMethod(object obj)
        {
            SetAction(ButtonAction.New);
        }

        /// <summary>Starts changing the record on screen; the base enters Edit mode.</summary>
        public virtual void EditMethod(object obj)
        {
            SetAction(ButtonAction.Edit);
        }

        /// <summary>
        /// Saves the record on screen. The base checks the user's right to save in the current
        /// mode and throws UnauthorizedAccessException without it.
        /// </summary>
        public virtual void SaveMethod(object obj)
        {
            if (!CanExecuteSave(obj))
                throw new UnauthorizedAccessException(string.Format("{0}: you may not save in this mode.", FormTitle));
        }

        /// <summary>Clears the screen; the base returns it to Init. The result tells whether it was cleared.</summary>
        public virtual bool UndoMethod(object obj)
        {
            SetAction(ButtonAction.Init);
            return true;
        }

        public virtual void DeleteMethod(object obj)
        {
            NotAvailable("Delete");
        }

        public virtual void LoadMethod(object obj)
        {
            NotAvailable("Load");
        }

        public virtual void PrintMethod(object obj)
        {
            NotAvailable("Print");
        }

        public virtual void PostMethod(object obj)
        {
            NotAvailable("Post");
        }

        public virtual void HoldMethod(object obj)
        {
            NotAvailable("Hold");
        }

        public virtual void ReverseMethod(object obj)
        {
            NotAvailable("Reverse");
        }

        protected virtual void ExecuteImport(object obj)
        {
            NotAvailable("Import");
        }

        /// <summary>Writes the object as indented JSON to a file the user picks.</summary>
        public virtual void ExecuteDumpToFile(object obj)
        {
            var dialog = new SaveFileDialog { Filter = "JSON files (*.json)|*.json", FileName = FormTitle + ".json" };
            if (dialog.ShowDialog() != true)
                return;
            File.WriteAllText(dialog.FileName, JsonConvert.SerializeObject(obj, Formatting.Indented, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }));
        }

        /// <summary>Reloads every shared master list, which tells every open screen (RepositoryChanged).</summary>
        public virtual void RefreshRepository()
        {
            StaticCollection.Refresh(null);
        }

        /// <summary>
        /// Runs when the shared lists were reloaded: the screen's copies of them are dropped and
        /// read again when next shown.
        /// </summary>
        public virtual void RepositoryChanged()
        {
            foreach (string name in sharedLists.Keys.ToList())
            {
                sharedLists.Remove(name);
                OnPropertyChanged(name);
            }
        }

        private void StaticCollection_RepositoryChanged(object sender, EventArgs e)
        {
            RepositoryChanged();
        }

        private void NotAvailable(string action)
        {
            MessageBox.Show(string.Format("{0} is not available on this screen.", action), FormTitle, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        #endregion

        #region Shared lists

        /// <summary>
        /// The screen's own copy of a shared list, made when first read, so that a screen may
        /// add to or remove from it without changing the other screens'.
        /// </summary>
        private ObservableCollection<T> Shared<T>(Func<IEnumerable<T>> source, [CallerMemberName] string name = null)
        {
            if (!sharedLists.TryGetValue(name, out object list))
                sharedLists[name] = list = new ObservableCollection<T>(source());
            return (ObservableCollection<T>)list;
        }

        /// <summary>The register of screens (FormMenu.MenuList).</summary>
        public List<FormMenu> MenuList => FormMenu.MenuList;

        /// <summary>The register of the bill screen's menu (BillMenu.BillMenuList).</summary>
        public List<BillMenu> BillMenuList => BillMenu.BillMenuList;

        public ObservableCollection<TDivision> DivisionList => Shared(() => StaticCollection.DivisionList);

        /// <summary>The warehouses of every division.</summary>
        public ObservableCollection<TWarehouse> AllWarehouseList => Shared(() => StaticCollection.WarehouseList);

        /// <summary>The warehouses of the division logged into.</summary>
        public ObservableCollection<TWarehouse> WarehouseList => Shared(() => StaticCollection.WarehouseList.Where(x => x.DIVISION == GlobalClass.DIVISION));

        public ObservableCollection<TAcList> AllAccountList => Shared(() => StaticCollection.AllAccountList);
        public ObservableCollection<TAcList> CustomerList => Shared(() => StaticCollection.CustomerList);
        public ObservableCollection<TAcList> SupplierList => Shared(() => StaticCollection.SupplierList);
        public ObservableCollection<TAcList> CashList => Shared(() => StaticCollection.CashList);
        public ObservableCollection<TAcList> BankList => Shared(() => StaticCollection.BankList);
        public ObservableCollection<TAcList> CashAndBankList => Shared(() => StaticCollection.CashList.Concat(StaticCollection.BankList));
        public ObservableCollection<TAcList> PurchaseAccountList => Shared(() => StaticCollection.PurchaseAccountList);
        public ObservableCollection<TMenuitem> ProductList => Shared(() => StaticCollection.ProductList);
        public ObservableCollection<TMenuitem> ProductGroupList => Shared(() => StaticCollection.ProductGroupList);
        public ObservableCollection<Barcode> BarcodeList => Shared(() => StaticCollection.BarcodeList);
        public ObservableCollection<AlternateUnit> AltUnitList => Shared(() => StaticCollection.AltUnitList);
        public ObservableCollection<string> Units => Shared(() => StaticCollection.Units);
        public ObservableCollection<ProductType> PTypeList => Shared(() => StaticCollection.PTypeList);
        public ObservableCollection<Location> LocationList => Shared(() => StaticCollection.LocationList);

        /// <summary>The sales terminals of every division.</summary>
        public ObservableCollection<SalesTerminal> TerminalList => Shared(() => StaticCollection.TerminalList);

        /// <summary>The foreign currencies.</summary>
        public ObservableCollection<TForex> ForexList => Shared(() => StaticCollection.ForexList);

        /// <summary>The rates of every item by rate group and unit.</summary>
        public ObservableCollection<ItemRate> IRateList => Shared(() => StaticCollection.IRateList);

        #endregion
    }
}
