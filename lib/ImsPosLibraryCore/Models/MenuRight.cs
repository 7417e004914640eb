using ImsPosLibraryCore.Helper;
using Newtonsoft.Json;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A user's rights on one menu entry (MID is its MENUNAME): 1 allows, 0 denies. In the user
    /// settings the rights form a tree like the menu, each node holding its menu entry (AppMenu,
    /// and BillAppMenu for an entry of the bill screen's menu).
    /// </summary>
    public class MenuRight : TreeNodeModel
    {
        private byte _NEW, _OPEN, _EDIT, _DELETE, _PRINT, _EXPORT, _POST;

        public string MID { get; set; }
        public string UNAME { get; set; }
        public byte NEW { get { return _NEW; } set { _NEW = value; OnPropertyChanged("NEW"); } }
        public byte OPEN { get { return _OPEN; } set { _OPEN = value; OnPropertyChanged("OPEN"); } }
        public byte EDIT { get { return _EDIT; } set { _EDIT = value; OnPropertyChanged("EDIT"); } }
        public byte DELETE { get { return _DELETE; } set { _DELETE = value; OnPropertyChanged("DELETE"); } }
        public byte PRINT { get { return _PRINT; } set { _PRINT = value; OnPropertyChanged("PRINT"); } }
        public byte EXPORT { get { return _EXPORT; } set { _EXPORT = value; OnPropertyChanged("EXPORT"); } }
        public byte POST { get { return _POST; } set { _POST = value; OnPropertyChanged("POST"); } }

        [JsonIgnore]
        public FormMenu AppMenu { get; set; }

        [JsonIgnore]
        public BillMenu BillAppMenu { get; set; }

        public override string NodeID => MID;
        public override string NodeCode => MID;
        public override string NodeName => MID;

        /// <summary>The screen the entry opens (its FORMPATH).</summary>
        public override string NodeAttr1 => AppMenu?.FORMPATH;

        public override string ParentID => AppMenu?.PARENT;

        /// <summary>An entry with entries under it.</summary>
        public override bool IsGroup => Children.Count > 0;
    }
}
