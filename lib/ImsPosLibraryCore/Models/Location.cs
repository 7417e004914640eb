using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of LOCATION as a node of the storage tree: a Location of a warehouse holds Racks, a
    /// Rack holds Shelves. A node's PARENT names its parent's NAME ("Root" under the top).
    /// </summary>
    public class Location : TreeNodeModel
    {
        private string _NAME, _ADDRESS, _PHONE, _REMARKS, _TYPE, _PARENT, _WAREHOUSE, _DESCRIPTION, _VIRTUAL_PARENT;
        private bool _ISDEFAULT;

        public Location()
        {
        }

        /// <summary>A copy of another location's values (not of its place in the tree).</summary>
        public Location(Location source)
        {
            GlobalClass.CopyPropertyValues(source.getBaseObject(new TLocation()), this);
        }

        public string NAME { get { return _NAME; } set { _NAME = value; OnPropertyChanged("NAME"); } }
        public string ADDRESS { get { return _ADDRESS; } set { _ADDRESS = value; OnPropertyChanged("ADDRESS"); } }
        public string PHONE { get { return _PHONE; } set { _PHONE = value; OnPropertyChanged("PHONE"); } }
        public string REMARKS { get { return _REMARKS; } set { _REMARKS = value; OnPropertyChanged("REMARKS"); } }
        public bool ISDEFAULT { get { return _ISDEFAULT; } set { _ISDEFAULT = value; OnPropertyChanged("ISDEFAULT"); } }
        public string TYPE { get { return _TYPE; } set { _TYPE = value; OnPropertyChanged("TYPE"); } }
        public string PARENT { get { return _PARENT; } set { _PARENT = value; OnPropertyChanged("PARENT"); } }
        public string WAREHOUSE { get { return _WAREHOUSE; } set { _WAREHOUSE = value; OnPropertyChanged("WAREHOUSE"); } }
        public string DESCRIPTION { get { return _DESCRIPTION; } set { _DESCRIPTION = value; OnPropertyChanged("DESCRIPTION"); } }
        public string VIRTUAL_PARENT { get { return _VIRTUAL_PARENT; } set { _VIRTUAL_PARENT = value; OnPropertyChanged("VIRTUAL_PARENT"); } }

        public override string NodeID => NAME;
        public override string NodeCode => NAME;
        public override string NodeName => NAME;
        public override string NodeAttr1 => TYPE;
        public override string ParentID => PARENT;
        public override bool IsGroup => TYPE != "Shelf";

        /// <summary>Copies the location's values onto target and returns it.</summary>
        public T getBaseObject<T>(T target)
        {
            return GlobalClass.CopyPropertyValues(this, target);
        }
    }
}
