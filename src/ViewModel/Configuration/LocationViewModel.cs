/*
 * Shows stored locations as a tree under a synthetic "Location" root node, with up to three levels
 * (Location, Rack, Shelf), and runs add, edit and delete through the base view model's button
 * actions. Loadtree builds the tree from LocationList by matching each entry's PARENT to its
 * parent's NAME, and subscribes every node so that selecting one copies its fields into the
 * editable `location` object. NewMethod derives the new entry's parent, type and warehouse from
 * the selected node. SaveMethod and DeleteMethod call LocationDataAccess, then refresh the shared
 * location list and call ExecuteUndo, whose UndoMethod rebuilds the tree.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace POS.ViewModel.Configuration
{
    public class LocationViewModel : BaseViewModelWithTree
    {
        /// <summary>
        /// The form's working object. Selecting a node replaces it with a field-by-field copy, so
        /// edits in the form do not change the tree node until a save.
        /// </summary>
        private Location _location;

        private Boolean _NameEnabled;

        private String _SelectedWarehouse;


        /// <summary>
        /// Loadtree fills this with one synthetic root node, whose Children hold the top-level
        /// locations.
        /// </summary>
        private ObservableCollection<Location> _L;
        /// <summary>
        /// Node event handlers set this field directly, without raising a notification. It stays
        /// null until a node is selected, and NewMethod, SaveMethod and DeleteMethod all depend on
        /// it.
        /// </summary>
        private Location _SelectedLocation;

        public Location SelectedLocation
        {
            get { return _SelectedLocation; }
            set
            {
                _SelectedLocation = value; OnPropertyChanged("SelectedLocation");
            }
        }

        private ObservableCollection<Location> _Children;

        public ObservableCollection<Location> Children
        {
            get { return _Children; }
            set
            {
                _Children = value; OnPropertyChanged("Children");
            }
        }

        public ObservableCollection<Location> L
        {
            get { return _L; }
            set
            {
                _L = value; OnPropertyChanged("L");
            }
        }


        public Location location
        {
            get { return _location; }
            set { _location = value; OnPropertyChanged("location"); }
        }


        public String SelectedWarehouse
        {
            get { return _SelectedWarehouse; }
            set
            {
                _SelectedWarehouse = value; OnPropertyChanged("SelectedWarehouse");
            }
        }

        public Boolean NameEnabled
        {
            get { return _NameEnabled; }
            set { _NameEnabled = value; OnPropertyChanged("NameEnabled"); }
        }

        private Boolean _IsTreeEnabled = true;


        System.Windows.Visibility _locationVisibility;
        public System.Windows.Visibility locationVisibility
        {
            get
            {
                return _locationVisibility;
            }
            set
            {
                _locationVisibility = value; OnPropertyChanged("locationVisibility");
            }
        }




        public LocationViewModel()
        {
            location = new Location();
            locationVisibility = System.Windows.Visibility.Visible;
            AddLocationCommand = new RelayCommand(ExecuteAddLocation);
            DeleteSelectedItem = new RelayCommand(ExecuteRemoveSItem);
            EditSelectedItem = new RelayCommand(ExecuteEditSelectedItem);
            NameEnabled = true;
            Loadtree();
        }

        /// <summary>
        /// Replaces TotalNodes with new copies of every location, sorted by NAME. These copies are
        /// not the tree's node objects and are not subscribed to selection events.
        /// </summary>
        public void LoadLocationList()
        {
            TotalNodes = new ObservableCollection<ImsPosLibraryCore.Helper.ITreeNode>(LocationList.OrderBy(x => x.NAME).Select(x => new Location(x)));
        }

        public RelayCommand AddLocationCommand { get; set; }

        public RelayCommand EditSelectedItem { get; set; }

        public RelayCommand DeleteSelectedItem { get; set; }

        private void ExecuteEditSelectedItem(object obj)
        {
        }

        private void ExecuteRemoveSItem(object obj)
        {
        }

        private void ExecuteAddLocation(object obj)
        {
        }

        /// <summary>
        /// Example: entries A (PARENT "Root") and B (PARENT "A") give the tree Location &gt; A &gt;
        /// B. Every call creates new node objects, so a previously held SelectedLocation no longer
        /// refers to a node in L.
        /// </summary>
        private void Loadtree()
        {
            L = new ObservableCollection<Location>();
            Root = new Location();
            Location a = new Location() { VIRTUAL_PARENT = null, NAME = "Location" };
            a.IsExpanded = true;
            // The root is subscribed so that it can be selected. NewMethod then sees its NAME
            // "Location" and its null TYPE.
            a.PropertyChanged += Ware_Base_PropertyChanged;
            // Top-level locations are saved with PARENT "Root" (NewMethod); deeper levels below use
            // NAME as the parent key.
            LoadLocation(a, "Root");
            L.Add(a);
            StaticCollection.RefreshLocationList();
        }

        /// <summary>
        /// Depth-first recursion: each entry whose PARENT equals the given key is copied, attached,
        /// subscribed, added to TotalNodes, and then used as the parent key for its own children.
        /// If two entries share a NAME, the children under that name appear beneath both of them.
        /// </summary>
        private void LoadLocation(Location ParentLocation, String Parent)
        {
            try
            {
                foreach (Location item in (new System.Collections.Generic.List<Location>(LocationList.Where(x => x.PARENT == Parent))))
                {
                    Location temp = new Location(item);
                    ParentLocation.Children.Add(temp);
                    temp.PropertyChanged += Ware_Base_PropertyChanged;
                    TotalNodes.Add(temp);
                    LoadLocation(temp, temp.NAME);
                }

            }
            catch (Exception ex)
            {
                // An exception stops loading at this level. Nodes already attached stay in the
                // tree.
                MessageBox.Show(ex.GetBaseException().Message, "Location Setup [Load Location Tree]", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void Ware_Base_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a node that is selected becomes the selected location; a node being deselected
            // or expanded leaves it as it is.
            if ((sender as Location).IsSelected)
                _SelectedLocation = sender as Location;
            // Only IsSelected changes refresh the form. Expansion changes stop after the selection
            // update above.
            if (e.PropertyName == "IsSelected")
            {
                // This checks the remembered node, not the sender. When the event is a
                // deselection, the form is refilled only if the last selected node is still
                // selected.
                if (_SelectedLocation.IsSelected)
                {
                    _location = new Location();
                    _location.NAME = _SelectedLocation.NAME;
                    _location.ADDRESS = _SelectedLocation.ADDRESS;
                    _location.PHONE = _SelectedLocation.PHONE;
                    _location.REMARKS = _SelectedLocation.REMARKS;
                    _location.ISDEFAULT = _SelectedLocation.ISDEFAULT;
                    _location.Parent = _SelectedLocation.Parent;
                    _location.TYPE = _SelectedLocation.TYPE;
                    _location.PARENT = _SelectedLocation.PARENT;
                    _location.WAREHOUSE = _SelectedLocation.WAREHOUSE;
                    _location.DESCRIPTION = _SelectedLocation.DESCRIPTION;

                    // The backing fields were written directly, so the notifications are raised
                    // here by hand.
                    SelectedWarehouse = _SelectedLocation.WAREHOUSE;
                    OnPropertyChanged("SelectedLocation");
                    OnPropertyChanged("location");
                    OnPropertyChanged("WLocationCollection");
                    // Puts the loaded entry into view mode and rebuilds TotalNodes from the
                    // current list.
                    SetAction(ButtonAction.BeginView, null);
                    LoadLocationList();
                }
            }

        }

        /// <summary>
        /// Attached only in UndoMethod, to the fresh form object. A change to WID while viewing
        /// reverts the form.
        /// </summary>
        void location_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this._action.Mode() == ButtonAction.View && e.PropertyName == "WID")
                this.ExecuteUndo(null);
        }

        /// <summary>
        /// Maps the selected node to the child it may take: root or untyped to Location, Location
        /// to Rack, Rack to Shelf, Shelf refused. Example: selecting rack "R1" in warehouse W gives
        /// PARENT "R1", TYPE "Shelf", WAREHOUSE W.
        /// </summary>
        public override void NewMethod(object param)
        {
            location = new Location();
            NameEnabled = true;
            // The new entry goes under the node selected in the tree.
            if (this.SelectedLocation == null)
            {
                MessageBox.Show("Please select parent from the tree view item");
                ExecuteUndo(null);
                return;
            }
            this.location.PARENT = this.SelectedLocation.NAME;
            // The comparison ignores case. Any node named "location" in any casing is therefore
            // treated as the root and gets PARENT "Root".
            if (this.SelectedLocation.NAME.ToUpper() == "LOCATION")
            {
                location.PARENT = "Root";
            }
            // A node with no TYPE, such as the synthetic root, gets a top-level Location child.
            // Top-level entries have no warehouse copied.
            if (this.SelectedLocation.TYPE == null)
            {
                this.location.TYPE = "Location";
            }
            else if (this.SelectedLocation.TYPE.ToUpper() == "LOCATION")
            {
                this.location.TYPE = "Rack";
                this.location.WAREHOUSE = SelectedLocation.WAREHOUSE;
            }
            else if (this.SelectedLocation.TYPE.ToUpper() == "RACK")
            {
                this.location.TYPE = "Shelf";
                this.location.WAREHOUSE = SelectedLocation.WAREHOUSE;
            }
            else
            {
                MessageBox.Show("Sorry you cannot add location in shelf.");
                ExecuteUndo(null);
            }
        }

        /// <summary>
        /// Resets the form to an empty object, rebuilds the tree, and returns false.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            location = new Location();
            location.PropertyChanged += location_PropertyChanged;
            Loadtree();
            return false;
        }

        public override void SaveMethod(object obj)
        {


            // For a new entry the selected node is the parent. For an edit it is the node being
            // changed.
            if (this._SelectedLocation == null)
            {

                MessageBox.Show("Please select parent from the tree view item");
                return;
            }
            if (String.IsNullOrEmpty(location.NAME))
            {
                System.Windows.MessageBox.Show("Name must be given.", "Invalid Data", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Only new entries are checked for duplicates, by exact, case-sensitive NAME match
            // against the whole list. Edits skip this check.
            if (this._action.Mode() == ButtonAction.New)
                if (this.LocationList.Any(x => x.NAME == this.location.NAME))
                {

                    MessageBox.Show("Location Name already exists. Location name must be Unique.", "Location Setup", MessageBoxButton.OK, MessageBoxImage.Warning);
                   
                    return;

                }
            if (MessageBox.Show("You are about to " + (this._action.Mode() == ButtonAction.New ? "save new" : "update selected") + " Location. Do you want to proceed?",
           "Location Setup", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {

                return;
            }

            try
            {
                LocationDataAccess pda = new LocationDataAccess { ConnString = GlobalClass.TConnectionString };
                // The form object is converted to the TLocation storage type. The selected node is
                // passed alongside the request.
                var result = pda.saveLocation(new RequstData<TLocation>
                {
                    mode = (this._action.Mode() == ButtonAction.New ? "add" : "edit"),
                    requestUser = GlobalClass.CurUser.UNAME,
                    requestSession = Session.SessionId,
                    data = location.getBaseObject<TLocation>(new TLocation())
                }, this.SelectedLocation);




                // On success the shared list is refreshed and ExecuteUndo rebuilds the tree. On
                // failure the form keeps the entered data so it can be corrected.
                if (result.status == "ok")
                {

                    MessageBox.Show("Location Saved successfully.", "Location Setup [Save]", MessageBoxButton.OK, MessageBoxImage.Information);
                    StaticCollection.RefreshLocationList();
                    ExecuteUndo(null);
                }
                else
                {
                    MessageBox.Show(result.result.ToString(), "Location Setup [Save]", MessageBoxButton.OK, MessageBoxImage.Error);

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Location Setup [Save]", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// After the base edit handling, NameEnabled is switched off for the edit.
        /// </summary>
        public override void EditMethod(object obj)
        {
            base.EditMethod(obj);
            NameEnabled = false;
        }

        /// <summary>
        /// Confirmation is asked first. A null SelectedLocation then throws inside the try and is
        /// shown by the catch. Only nodes without children in the loaded tree can be deleted.
        /// </summary>
        public override void DeleteMethod(object obj)
        {
            if (MessageBox.Show("Are you sure you want to delete this Location!!", "Delete Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            try
            {
                if (this.SelectedLocation.Children.Count > 0)
                {
                    MessageBox.Show("Sorry you cannot delete this.First delete its children");
                }
                else
                {
                    LocationDataAccess pda = new LocationDataAccess { ConnString = GlobalClass.TConnectionString };
                    var result = pda.deleteLocation(this.SelectedLocation);
                    if (result.status == "ok")
                    {
                        MessageBox.Show("Location Deleted Successfully");
                        StaticCollection.RefreshLocationList();
                        ExecuteUndo(null);
                    }
                    else
                    {
                        MessageBox.Show(result.result.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
