using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;

namespace ImsPosLibrary.Models
{
    /// <summary>
    /// A warehouse as a node of the warehouse setup tree: a child names its parent warehouse in
    /// VIRTUAL_PARENT.
    /// </summary>
    public class Warehouse : TreeNodeModel
    {
        private string _NAME, _ADDRESS, _PHONE, _REMARKS, _DIVISION, _VIRTUAL_PARENT;
        private bool _ISDEFAULT;

        public Warehouse()
        {
        }

        /// <summary>A node for a warehouse row.</summary>
        public Warehouse(TWarehouse warehouse)
        {
            // The row's values become the node's properties, so every tree field below comes from
            // the row.
            GlobalClass.CopyPropertyValues(warehouse, this);
        }

        public string NAME { get { return _NAME; } set { _NAME = value; OnPropertyChanged("NAME"); } }
        public string ADDRESS { get { return _ADDRESS; } set { _ADDRESS = value; OnPropertyChanged("ADDRESS"); } }
        public string PHONE { get { return _PHONE; } set { _PHONE = value; OnPropertyChanged("PHONE"); } }
        public string REMARKS { get { return _REMARKS; } set { _REMARKS = value; OnPropertyChanged("REMARKS"); } }
        public string DIVISION { get { return _DIVISION; } set { _DIVISION = value; OnPropertyChanged("DIVISION"); } }
        public bool ISDEFAULT { get { return _ISDEFAULT; } set { _ISDEFAULT = value; OnPropertyChanged("ISDEFAULT"); } }
        public string VIRTUAL_PARENT { get { return _VIRTUAL_PARENT; } set { _VIRTUAL_PARENT = value; OnPropertyChanged("VIRTUAL_PARENT"); } }

        /// <summary>Copies the warehouse's values onto target and returns it.</summary>
        public TWarehouse getBaseObject(TWarehouse target)
        {
            return GlobalClass.CopyPropertyValues(this, target);
        }

        /// <summary>
        /// NAME serves as the id, code and name, so the tree keys warehouses by name and a child's
        /// VIRTUAL_PARENT must hold its parent's NAME.
        /// </summary>
        public override string NodeID => NAME;
        public override string NodeCode => NAME;
        public override string NodeName => NAME;
        public override string NodeAttr1 => DIVISION;
        public override string ParentID => VIRTUAL_PARENT;
        /// <summary>
        /// A warehouse counts as a group only while it has children, so a leaf becomes a group once
        /// a child is added under it.
        /// </summary>
        public override bool IsGroup => Children.Count > 0;
    }
}
