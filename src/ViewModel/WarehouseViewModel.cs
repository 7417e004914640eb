/*
 * Runs a warehouse setup screen. It builds a tree of warehouses from AllWarehouseList under one
 * root node and keeps a separate editable copy of the selected node in `warehouse`. It saves or
 * deletes that copy through WarehouseDataAccess. Selecting a node raises that node's
 * PropertyChanged, which goes to Ware_Base_PropertyChanged; that handler fills the copy and
 * switches to View mode. After a successful save or delete, the code refreshes the shared
 * "Warehouse" collection and calls ExecuteUndo, which resets the form object and rebuilds the
 * whole tree.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibrary.Models;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace POS.ViewModel
{
    /// <summary>
    /// Presents warehouses both as a tree (WM) and as a flat sorted list (TotalNodes), with one
    /// form object for new or edited data.
    /// </summary>
    class WarehouseViewModel : BaseViewModelWithTree
    {
        /// <summary>
        /// Form object bound to the editor. After a selection it is a fresh Warehouse with copied
        /// fields, not the tree node, so typing in the form does not change the tree.
        /// </summary>
        private Warehouse _warehouse;
        /// <summary>
        /// Holds only the root node, so the tree view has a single top-level item.
        /// </summary>
        private ObservableCollection<Warehouse> _WM;
        private Warehouse _SelectedWarehouse;
        private ObservableCollection<Warehouse> _Children;
        public Warehouse SelectedWarehouse
        {
            get
            {
                return _SelectedWarehouse;
            }
            set
            {
                _SelectedWarehouse = value;
                OnPropertyChanged("SelectedWarehouse");
            }
        }
        public ObservableCollection<Warehouse> Children
        {
            get
            {
                return _Children;
            }
            set
            {
                _Children = value;
                OnPropertyChanged("Children");
            }
        }
        public ObservableCollection<Warehouse> WM
        {
            get { return _WM; }
            set
            {
                _WM = value;
                OnPropertyChanged("WM");
            }
        }
        public Warehouse warehouse
        {
            get
            {
                return _warehouse;
            }
            set
            {
                _warehouse = value;
                OnPropertyChanged("warehouse");
            }
        }
        private Visibility _WarehouselocationVisibility;
        public Visibility WarehouselocationVisibility
        {
            get { return _WarehouselocationVisibility; }
            set
            {
                _WarehouselocationVisibility = value;
                OnPropertyChanged("WarehouselocationVisibility");
            }
        }
        public RelayCommand AddLocationCommand { get; set; }
        public RelayCommand EditSelectedItem { get; set; }
        public RelayCommand DeleteSelectedItem { get; set; }
        bool _IsTreeEnabled = true;

        public WarehouseViewModel()
        {
          
            // The form object is created before the handler is attached. Loadtree runs last, once
            // the commands exist.
            warehouse = new Warehouse();
            WarehouselocationVisibility = Visibility.Visible;
            warehouse.PropertyChanged += warehouse_PropertyChanged;
            AddLocationCommand = new RelayCommand(ExecuteAddLocation);
            DeleteSelectedItem = new RelayCommand(ExecuteRemoveSItem);
            EditSelectedItem = new RelayCommand(ExecuteEditSelectedItem);
            Loadtree();
         
        }
     
        public void LoadWarehouseList()
        {

            // Wraps each listed warehouse in a new Warehouse ordered by NAME, giving a flat list
            // separate from the tree nodes.
            TotalNodes = new ObservableCollection<ITreeNode>(AllWarehouseList.OrderBy(x => x.NAME).Select(x => new Warehouse(x)));
        }



        private void ExecuteEditSelectedItem(object obj)
        {
        }

        private void ExecuteRemoveSItem(object obj)
        {
        }

        private void ExecuteAddLocation(object obj)
        {
        }
        private void Loadtree()
        {

            // A new collection each time, so a rebuild discards the previous nodes together with
            // their handlers and any selection state.
            WM = new ObservableCollection<Warehouse>();
            ///  Add Root node ///
            
            Root = new Warehouse() { VIRTUAL_PARENT = null, NAME = "Warehouse" };
            Root.IsExpanded = true;
            // Passing an empty string makes the top-level warehouses the ones whose VIRTUAL_PARENT
            // is "". For example, A with "" and B with "A" load as Root > A > B.
            LoadWarehouse(Root as Warehouse, string.Empty);
            WM.Add(Root as Warehouse); 
        }
        private void LoadWarehouse(Warehouse ParentWare, string Parent)
        {
            try
            {
                // Children are linked by name: a warehouse hangs under the node whose NAME equals
                // its VIRTUAL_PARENT. The tree is filled depth-first through recursion.
                foreach (var c in AllWarehouseList.Where(x => x.VIRTUAL_PARENT == Parent))
                {
                    Warehouse te = new Warehouse(c);
                    te.Parent = ParentWare;
                    // The child's own subtree is filled before its handler is attached and before
                    // it is added to its parent.
                    LoadWarehouse(te, te.NAME);
                    te.PropertyChanged += Ware_Base_PropertyChanged;
                    ParentWare.Children.Add(te);
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.GetBaseException().Message, "Warehouse Setup [Load Warehouse Tree]", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
        private void Ware_Base_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Assigned to the field, not the property, and only for a node that is selected, so a
            // node being deselected or expanded leaves it as it is.
            if ((sender as Warehouse).IsSelected)
                _SelectedWarehouse = sender as Warehouse;
            // Reacts only to a change of IsSelected while the node is still selected, so
            // deselection does not reset the form.
            if (e.PropertyName == "IsSelected" && SelectedWarehouse.IsSelected)
            {
                // The copy is built through the field and then announced by hand. It therefore has
                // no warehouse_PropertyChanged handler attached.
                _warehouse = new Warehouse();
                _warehouse.NAME = _SelectedWarehouse.NAME;
                _warehouse.ADDRESS = _SelectedWarehouse.ADDRESS;
                _warehouse.PHONE = _SelectedWarehouse.PHONE;
                _warehouse.REMARKS = _SelectedWarehouse.REMARKS;
                _warehouse.ISDEFAULT = _SelectedWarehouse.ISDEFAULT;
                _warehouse.Parent = _SelectedWarehouse.Parent;
                _warehouse.VIRTUAL_PARENT = _SelectedWarehouse.VIRTUAL_PARENT;
                _warehouse.DIVISION = _SelectedWarehouse.DIVISION;
                OnPropertyChanged("SelectedWarehouse");
                OnPropertyChanged("warehouse");
                OnPropertyChanged("WLocationCollection");
                // After a selection the form is in View mode, not Edit mode.
                SetAction(ButtonAction.View);
                LoadLocationList();
            }
        }

        private void LoadLocationList()
        {

        }

        private void warehouse_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // In Edit mode, a change to WID discards the edit and reloads through ExecuteUndo.
            if (_action.Mode() == ButtonAction.Edit && e.PropertyName == "WID")
            {
                ExecuteUndo(null);
            }
        }
        public override void NewMethod(object param)
        {
            // A new warehouse is a top-level one (VIRTUAL_PARENT "", as the tree reads them) of
            // the division logged into.
            warehouse = new Warehouse() { DIVISION = GlobalClass.DIVISION, VIRTUAL_PARENT = string.Empty };
        }
        public override bool UndoMethod(object obj)
        {
            // The handler is attached again because the form object is replaced. The tree rebuild
            // that follows clears the selection.
            warehouse = new Warehouse();
            warehouse.PropertyChanged += warehouse_PropertyChanged;
            Loadtree();
        
            return false;
        }
        public override void SaveMethod(object obj)
        {
            // Only null or "" is rejected; a name made only of spaces passes this check.
            if (string.IsNullOrEmpty(warehouse.NAME))
            {
                MessageBox.Show("Name must be given.", "Invalid Data", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // The duplicate-name check stops the save. In edit mode the warehouse's own name
            // is not counted as a duplicate.
            if (AllWarehouseList.Any(x => x.NAME == warehouse.NAME && (_action == ButtonAction.New || x.NAME != _SelectedWarehouse.NAME)))
            {
                MessageBox.Show("Warehouse Name already exists. Warehouse name must be Unique.", "Warehouse Setup", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // The wording and the later request mode both come from _action. Any answer other than
            // Yes cancels with nothing sent.
            if (MessageBox.Show("You are about to " + (_action == ButtonAction.New ? "save new" : "update selected") + " Warehouse. Do you want to proceed?", "Warehouse Setup", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            try
            {
                var dataAccess = new WarehouseDataAccess();
                dataAccess.ConnString = GlobalClass.TConnectionString;
                // The request carries mode "add" or "edit", the current user name and the session
                // id. The form object is converted into a TWarehouse through getBaseObject.
                var resp = dataAccess.saveWarehouse(new RequstData<TWarehouse>() { mode = (_action == ButtonAction.New ? "add" : "edit"), requestUser = GlobalClass.CurUser.UNAME, requestSession = Session.SessionId, data = warehouse.getBaseObject(new TWarehouse()) });
                // Only the status "ok" counts as success. Any other status shows resp.result as
                // the error.
                if (resp.status == "ok")
                {
                    // The refresh runs before ExecuteUndo, which then resets the form and rebuilds
                    // the tree.
                    StaticCollection.Refresh("Warehouse");
                    MessageBox.Show("Warehouse Saved successfully.", "Warehouse Setup [Save]", MessageBoxButton.OK, MessageBoxImage.Information);
                    ExecuteUndo(null);
                 
                }
                else
                    MessageBox.Show(resp.result.ToString(), "Warehouse Setup [Save]", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                // On an exception the form keeps the entered values, so the save can be tried
                // again.
                MessageBox.Show(ex.GetBaseException().Message, "Warehouse Setup [Save]", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public override void DeleteMethod(object obj)
        {
            // The confirmation comes first. The child check only runs after the user answers Yes.
            if (MessageBox.Show("Are you sure you want to delete this Warehouse!!", "Delete Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            // The warehouse shown is deleted; only one no other warehouse hangs from.
            if (AllWarehouseList.Any(x => x.VIRTUAL_PARENT == warehouse.NAME))
            {
                MessageBox.Show("Sorry you cannot delete this. First delete its children.", "Warehouse Setup", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The delete request identifies the warehouse only by its NAME.
            var resp = new WarehouseDataAccess() { ConnString = GlobalClass.TConnectionString }.deleteWarehouse(warehouse.NAME);
            if (resp.status == "ok")
            {
                // On success the same refresh-then-undo order as in save resets the screen.
                StaticCollection.Refresh("Warehouse");
                MessageBox.Show("Warehouse Deleted Successfully.", "Warehouse Setup", MessageBoxButton.OK, MessageBoxImage.Information);
                ExecuteUndo(null);
            }
            else
                MessageBox.Show(resp.result.ToString(), "Warehouse Setup [Delete]", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
