/*
 * Builds and runs a WPF product tree: a root node with code MI holds the product groups and, when
 * asked, the products under them, all made into ProductTreeModel nodes from the group and product
 * lists. LoadTree runs LoadGroup first, which fills the group hierarchy. Then either LoadItems
 * adds every product at once, or products wait until a group is expanded, when
 * PItem_PropertyChanged calls LoadChild. LoadChild works on the thread pool and adds children
 * through the dispatcher captured at construction, so the view model has to be created on the UI
 * thread. Context-menu commands mark one node as cut and move it under another group, open a stock
 * ledger for a node, and search by menu code or barcode.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace POS.ViewModel
{
    public class ProductTreeViewModel : BaseViewModelWithTree
    {
        /// <summary>
        /// LoadItems is passed on to LoadTree: true puts every product into the tree now, false
        /// leaves products until their group is expanded. LoadTree is not awaited, so the
        /// constructor returns at its first pending await, and TreeLoading stays true until loading
        /// ends.
        /// </summary>
        public ProductTreeViewModel(bool LoadItems = true)
        {

            storeInPreviousCommand = new RelayCommand(StoreInPrevious);
            TreeItemClick = new RelayCommand(CommandRun);
            if (PItem == null)
            {
                PItem = new ObservableCollection<ProductTreeModel>();
                LoadTree(LoadItems);
            }
            else
            {
                TreeLoading = false;
            }
        }
        public async Task LoadTree(bool loadItems = true)
        {
            try
            {
                var StartTime = DateTime.Now;
                // Null MENUCODE and PARENT become empty strings. HasItems is true when any group
                // or product names this group as PARENT: a group G1 with one product whose PARENT
                // is G1 gets HasItems true before that product is loaded.
                var nodes = await Task.Run(() => { return ProductGroupList.Select(x => new ProductTreeModel() { MCODE = x.MCODE, DESCA = x.DESCA, MENUCODE = string.IsNullOrEmpty(x.MENUCODE) ? string.Empty : x.MENUCODE, PARENT = string.IsNullOrEmpty(x.PARENT) ? string.Empty : x.PARENT, TYPE = x.TYPE, HasItems = (ProductGroupList.Any(y => y.PARENT == x.MCODE) || ProductList.Any(y => y.PARENT == x.MCODE)) }); });
                // At this point TotalNodes holds groups only, which is what LoadGroup's group-only
                // pass reads.
                TotalNodes = new ObservableCollection<ITreeNode>(nodes);
                await LoadGroup();
                // With items, LoadItems fills the tree and leaves products plus groups in
                // TreeSource. Without items, TotalNodes becomes products followed by groups, so a
                // later expansion finds products there.
                if (loadItems)
                    await LoadItems();
                else
                    TotalNodes = new ObservableCollection<ITreeNode>(ProductList.Select(x => new ProductTreeModel() { MCODE = x.MCODE, DESCA = x.DESCA, MENUCODE = string.IsNullOrEmpty(x.MENUCODE) ? string.Empty : x.MENUCODE, PARENT = string.IsNullOrEmpty(x.PARENT) ? string.Empty : x.PARENT, TYPE = x.TYPE }).Cast<ITreeNode>().Concat(TotalNodes));
                TreeLoading = false;
                // Milliseconds spent on the whole load, group pass and item pass included.
                SearchTime = (DateTime.Now.Subtract(StartTime).TotalMilliseconds);
                if (TreeSource != null)
                {
                    // From this point the lookups in LoadChild with 1 or 2 see items as well as
                    // groups. A later expansion with 0 reads TotalNodes, since TreeSource is now null.
                    TotalNodes = new ObservableCollection<ITreeNode>(TreeSource);
                    TreeSource = null;
                }
            }
            catch (Exception ex)
            {
                // Walks down to the innermost exception so the message box shows the root cause,
                // not a wrapper.
                while (ex.InnerException != null)
                    ex = ex.InnerException;
                MessageBox.Show(ex.Message, "Product Master", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        public IEnumerable<ProductTreeModel> Roots
        {
            get { return roots; }
        }
        public IEnumerable<string> PreviousCriteria
        {
            get { return previousCriteria; }
        }
        public string SelectedCriteria
        {
            get { return selectedCriteria; }
            set
            {
                // Leaves the value as it is when it is unchanged, so bindings get no redundant
                // notification.
                if (value == selectedCriteria)
                    return;

                selectedCriteria = value;
                OnPropertyChanged("SelectedCriteria");
            }
        }
        public string CurrentCriteria
        {
            get { return currentCriteria; }
            set
            {
                if (value == currentCriteria)
                    return;

                currentCriteria = value;
                OnPropertyChanged("CurrentCriteria");
                // The filter runs again after every change of the criteria text, once the change
                // has been announced.
                ApplyFilter();
            }
        }
        #region Members
        /// <summary>
        /// Dispatcher of the thread that constructs the view model. LoadChild uses it to change
        /// Children collections from the thread pool.
        /// </summary>
        readonly Dispatcher d = Dispatcher.CurrentDispatcher;
        /// <summary>
        /// Root nodes that ApplyFilter walks. They are exposed read-only through Roots.
        /// </summary>
        readonly ObservableCollection<ProductTreeModel> roots = new ObservableCollection<ProductTreeModel>();
        readonly ObservableCollection<string> previousCriteria = new ObservableCollection<string>();
        string selectedCriteria = string.Empty;
        string currentCriteria = string.Empty;

 
 

        /// <summary>
        /// Ignores empty criteria, stores each text in the history once, then selects the current
        /// text.
        /// </summary>
        private void StoreInPrevious(object dummy)
        {
            if (string.IsNullOrEmpty(CurrentCriteria))
                return;

            if (!previousCriteria.Contains(CurrentCriteria))
                previousCriteria.Add(CurrentCriteria);

            SelectedCriteria = CurrentCriteria;
        }

        /// <summary>
        /// Each root gets a new empty stack, so no path state is carried from one root's walk to
        /// the next.
        /// </summary>
        private void ApplyFilter()
        {
            foreach (var root in roots)
                root.ApplyCriteria(CurrentCriteria, new Stack<ITreeNode>());
        }
        #endregion // Members
     
        readonly RelayCommand storeInPreviousCommand;
        public RelayCommand StoreInPreviousCommand
        {
            get { return storeInPreviousCommand; }
        }
 

 
        /// <summary>
        /// Puts products ahead of the groups already in TotalNodes and publishes the list as
        /// TreeSource. LoadChild with 0 then reads both kinds from it.
        /// </summary>
        private async Task LoadItems()
        {
            try
            {
                List<ITreeNode> Tlist = new List<ITreeNode>(ProductList.Select(x => new ProductTreeModel() { MCODE = x.MCODE, DESCA = x.DESCA, MENUCODE = string.IsNullOrEmpty(x.MENUCODE) ? string.Empty : x.MENUCODE, PARENT = string.IsNullOrEmpty(x.PARENT) ? string.Empty : x.PARENT, TYPE = x.TYPE }));
                Tlist.AddRange(TotalNodes.AsEnumerable());
                TreeSource = Tlist.AsEnumerable();
                Tlist = null;
                // Only the root's direct children start a pass. Each pass recurses through its
                // group descendants with 0, adding products and any groups not yet present.
                foreach (ITreeNode item in Root.Children)
                {
                    await LoadChild(item as ProductTreeModel, 0);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Product Master [TreeLoadWoker]", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// Creates the single root node, shows it through PItem and fills its group hierarchy.
        /// LoadTree calls it while TotalNodes still holds only groups.
        /// </summary>
        public async Task LoadGroup()
        {

            // PasteItem compares a node's PARENT with the code MI to tell a node directly under
            // this root.
            Root = new ProductTreeModel()
            {

                MCODE = "MI",
                DESCA = "Products",
                MENUCODE = "",
                TYPE = "G",
                IsExpanded = true,
                IsMatch = true,
                HasItems = true
            };
            // The root is subscribed like every child, so selecting or expanding it reaches
            // PItem_PropertyChanged too.
            PItem.Add(Root as ProductTreeModel);
            (Root as ProductTreeModel).PropertyChanged += PItem_PropertyChanged;
            await LoadChild(Root as ProductTreeModel);
        }
        #region Properties
        public event PChangeEventHandler PchangeEvent;
        public delegate void PChangeEventHandler(object Sitem);
        /// <summary>
        /// Selecting a node makes it SelectedItem. Deselecting leaves SelectedItem as it is.
        /// </summary>
        public void PItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                if ((sender as ITreeNode).IsSelected)
                {
                    SelectedItem = (ProductTreeModel)sender;
                }
            }
            else if (e.PropertyName == "IsExpanded")
            {
                if ((sender as ITreeNode).IsExpanded)
                {
                    // Items load on expansion only while the node shows no item child. A group
                    // expanded with just its subgroups loaded gets its products added; once one
                    // product is present, later expansions do nothing.
                    if (!(sender as ITreeNode).Children.Any(x => !x.IsGroup))
                        LoadChild(sender as ProductTreeModel, 0);
                }
            }
        }
        /// <summary>
        /// Pulls the children of ParentNod from the node lists, adds the ones not yet present, then
        /// recurses into group children with the same GroupOnly.
        /// </summary>
        private async Task LoadChild(ProductTreeModel ParentNod, byte GroupOnly = 1)
        {
            await Task.Run(async () =>
            {
                // GroupOnly 1 takes only group children from TotalNodes, 2 takes only item
                // children from TotalNodes, and any other value (0 from expansion and LoadItems)
                // takes every child from TreeSource, or from TotalNodes when TreeSource is null.
                IEnumerable<ITreeNode> _NodeList = GroupOnly == 1 ? TotalNodes.Where(x => x.ParentID == ParentNod.MCODE && x.IsGroup).OrderBy(x => x.NodeName) : (GroupOnly == 2 ? TotalNodes.Where(x => x.ParentID == ParentNod.MCODE && !x.IsGroup).OrderBy(x => x.NodeName) : (TreeSource ?? TotalNodes).Where(x => x.ParentID == ParentNod.MCODE).OrderBy(x => x.NodeName));
                foreach (ProductTreeModel NewNode in _NodeList)
                {
                    // Matching on NodeID lets repeated expansions and the LoadItems pass run over
                    // groups already filled without doing duplicates.
                    if (!ParentNod.Children.Any(x => x.NodeID == NewNode.NodeID))
                    {

                        NewNode.IsMatch = true;
                        NewNode.Parent = ParentNod;
                        // Invoke runs the add on the dispatcher thread and blocks the worker until
                        // it is done, since a bound Children collection is changed from the thread
                        // pool here.
                        d.Invoke(new Action(() =>
                        {
                            ParentNod.Children.Add(NewNode);
                        }));
                        // Each added node is subscribed, so its own expansion later triggers
                        // LoadChild for it.
                        NewNode.PropertyChanged += PItem_PropertyChanged;
                    }
                }
                // Mode 2 takes only items and stops here. Modes 1 and 0 go down into every child
                // whose TYPE is G.
                if (GroupOnly != 2)
                {
                    foreach (ProductTreeModel item in ParentNod.Children)
                    {
                        if (item.TYPE == "G")
                            await LoadChild(item, GroupOnly);
                    }
                }
            });
        }
        #endregion Properties
        #region TreeView_ContextMenu

        public RelayCommand TreeItemClick { get; private set; }
        public void CommandRun(object v)
        {

        }
        public RelayCommand Cut
        {
            get { return new RelayCommand(CutItem); }
        }
        public RelayCommand Paste
        {
            get { return new RelayCommand(PasteItem); }
        }
        public RelayCommand LoadStockLedgerCommand
        {
            get { return new RelayCommand(LoadStockLedger); }
        }
        /// <summary>
        /// Opens the stock ledger report for the product or group the command passes, using the
        /// node's NodeID as MCODE and the current division.
        /// </summary>
        private void LoadStockLedger(object obj)
        {
            try
            {
                using (SqlConnection _db = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    // Takes the first report master row named Stock Ledger. When none exists, the
                    // program's own catalogue entry is taken, as the menu's report windows do.
                    ReportMasters _StockLedger = _db.Query<ReportMasters>("SELECT * FROM REPORTMASTER WHERE REPORTNAME = @LedgerType", new { LedgerType = "Stock Ledger" }).FirstOrDefault();
                    if (_StockLedger == null)
                    {
                        if (ReportMasters.ReportMasterDataList == null)
                            ReportMasters.InitializeReportMasterList();
                        // First throws when the catalogue has no stock ledger entry either; the
                        // catch below shows that message.
                        _StockLedger = ReportMasters.ReportMasterDataList.First(x => x.REPORTNAME == ReportMasters.StockLedger);
                    }
                    // obj has to be an ITreeNode. Anything else ends in an exception that the
                    // catch reports.
                    ReportSelectionViewModel obj2 = new ReportSelectionViewModel(_StockLedger, MainWindow.Instance.LayDocPane, null, false) { MCODE = (obj as ITreeNode).NodeID, DIVISION = GlobalClass.DIVISION };
                    // Drill is the argument passed to LoadDataCommand.
                    obj2.LoadDataCommand.Execute("Drill");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, FormTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// The menu item's ContentPresenter holds the destination node. The node marked by CutItem
        /// is moved under it once the user confirms.
        /// </summary>
        private void PasteItem(object v)
        {
            try
            {
                if (v is MenuItem)
                {
                    var c = v as MenuItem;
                    if (c.TemplatedParent is ContentPresenter)
                    {
                        var MP = c.TemplatedParent as ContentPresenter;
                        if (ItemCut != null && MP.Content is ProductTreeModel)
                        {
                            var DesPNode = MP.Content as ProductTreeModel;
                            // An item shows its menu code in brackets, as 'Tea(T01)', while a
                            // group shows only its name, followed by the destination's path.
                            if (MessageBox.Show("You are going to move " + (ItemCut.IsGroup ? "Group" : "Item") + " '" + ItemCut.NodeName + (ItemCut.IsGroup ? string.Empty : "(" + ItemCut.MENUCODE + ")") + "' to " + DesPNode.GetPath + ". Do you want to continue ?", "IMS-POS", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                            {
                                return;
                            }
                            // Only the connection string is set; the constructor's other inputs
                            // are null.
                            ProductSaveAndUpdate psu = new ProductSaveAndUpdate(null, null, null, null, null, null, null, null, null, null) { ConnString = ImsPosLibraryCore.Helper.ConnectionDbInfo.ConnectionString };
                            // A node not directly under the root is moved whole. For one whose
                            // PARENT is MI, the else branch moves only its children.
                            if (ItemCut.PARENT != "MI")
                            {
                                FunctionResponse ret = psu.ChangeProductGroup(ItemCut.NodeID, DesPNode.NodeID);
                                if (ret.status == "ok")
                                {
                                    // The tree changes only after ChangeProductGroup reports ok,
                                    // so on an error the node stays where it was and stays marked
                                    // as cut.
                                    ItemCut.Parent.Children.Remove(ItemCut);
                                    ItemCut.PARENT = DesPNode.NodeID;
                                    DesPNode.Children.Add(ItemCut);
                                    ItemCut.IsCut = false;
                                    ItemCut.Parent = DesPNode;
                                    ItemCut = null;
                                    // Reloads the shared product list after the move.
                                    ImsPosLibraryCore.Helper.StaticCollection.RefreshProductList();

                                }
                                else
                                {
                                    MessageBox.Show(ret.result.ToString(), "Paste Item", MessageBoxButton.OK, MessageBoxImage.Hand);
                                }
                            }
                            else
                            {
                                // Each child is moved with its own ChangeProductGroup call. An
                                // error is shown for that child and the loop goes on with the
                                // next.
                                foreach (var itm in ItemCut.Children)
                                {
                                    FunctionResponse ret = psu.ChangeProductGroup(itm.NodeID, DesPNode.NodeID);
                                    if (ret.status == "ok")
                                    {
                                        // Adding to DesPNode while still iterating
                                        // ItemCut.Children works only because the child is not
                                        // removed from its source here. Its Parent and PARENT are
                                        // updated to the new position.
                                        ((ProductTreeModel)itm).PARENT = DesPNode.NodeID;
                                        ((ProductTreeModel)itm).Parent = DesPNode;
                                        DesPNode.Children.Add(itm);
                                    }
                                    else
                                    {
                                        MessageBox.Show(ret.result.ToString(), "Paste Item", MessageBoxButton.OK, MessageBoxImage.Hand);
                                    }

                                }
                                // Every child is cleared from the cut node after the loop, and the
                                // cut mark is removed. The cut node itself stays where it was.
                                ItemCut.Children.Clear();
                                ItemCut.IsCut = false;
                                ItemCut = null;
                                ImsPosLibraryCore.Helper.StaticCollection.RefreshProductList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Paste Item", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// Only one node is marked as cut at a time: marking a new one unmarks the previous one
        /// first.
        /// </summary>
        public void CutItem(object v)
        {
            try
            {
                if (v is MenuItem)
                {
                    var c = v as MenuItem;
                    if (c.TemplatedParent is ContentPresenter)
                    {
                        var MP = c.TemplatedParent as ContentPresenter;
                        if (MP.Content is ProductTreeModel)
                        {
                            var CutNode = MP.Content as ProductTreeModel;
                            if (ItemCut != null)
                                ItemCut.IsCut = false;
                            CutNode.IsCut = true;
                            ItemCut = CutNode;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Cut Item", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        #endregion TreeView_ContextMenu
        #region PrivateVariable
        ProductTreeModel _SelectedItem;
        ObservableCollection<ProductTreeModel> _PItem;
        ProductTreeModel _ItemCut;
        RelayCommand _Cut;
        #endregion
        #region Properties
        public ObservableCollection<ProductTreeModel> PItem { get { return _PItem; } set { _PItem = value; OnPropertyChanged("PItem"); } }
        public ProductTreeModel SelectedItem { get { return _SelectedItem; } set { _SelectedItem = value; OnPropertyChanged("SelectedItem"); } }

        public ProductTreeModel ItemCut { get { return _ItemCut; } set { _ItemCut = value; OnPropertyChanged("ItemCut"); } }
        bool _TreeLoading = true;
        public bool TreeLoading
        {
            get { return _TreeLoading; }
            set
            {
                _TreeLoading = value;
                OnPropertyChanged("TreeLoading");
            }
        }
        /// <summary>
        /// Deselects the selected node in the tree and forgets it, doing nothing when nothing is
        /// selected.
        /// </summary>
        internal void ClearSelection()
        {
            if (SelectedItem != null)
            {
                SelectedItem.IsSelected = false;
                SelectedItem = null;
            }

        }
        #endregion
        #region Search
        bool _SearchByCode = false;
        public bool SearchByCode
        {
            get
            {
                return _SearchByCode;
            }
            set
            {
                _SearchByCode = value;
                OnPropertyChanged("SearchByCode");

            }
        }
        public RelayCommand SearchByCodeCommand { get => new RelayCommand(SearchProduct); }
        /// <summary>
        /// Finds the MCODE for the typed text, by menu code or by barcode, both compared without
        /// case under the current culture, then searches the tree from Root.
        /// </summary>
        private void SearchProduct(object obj)
        {
            try
            {
                if (SearchByCode)
                {
                    // When no menu code matches, SearchCriteria keeps the value it already held.
                    // Text abc matches a product whose MENUCODE is ABC.
                    if (ProductList.Any(x => string.Equals(x.MENUCODE, obj.ToString(), StringComparison.CurrentCultureIgnoreCase)))
                        SearchCriteria = ProductList.FirstOrDefault(x => string.Equals(x.MENUCODE, obj.ToString(), StringComparison.CurrentCultureIgnoreCase)).MCODE;
                }
                else
                {

                    // When no barcode matches, SearchCriteria becomes empty and no tree search
                    // runs. A null obj throws here and is reported by the catch.
                    SearchCriteria = BarcodeList.FirstOrDefault(y => y.BCODE.Equals(obj.ToString(), StringComparison.CurrentCultureIgnoreCase))?.MCODE ?? "";
                }

                if (!string.IsNullOrEmpty(SearchCriteria))
                {
                    SearchInTreeByMCode(Root);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "IMS-POS", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }
        #endregion Search
    }

}
