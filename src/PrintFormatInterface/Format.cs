/*
 * Model for one print format shown as a node in a tree. vname and paperwidth are settable
 * properties that raise change notifications, and the node identifiers NodeName, NodeID, NodeCode
 * and ParentID all return vname. Tree state such as Children, Parent, IsExpanded, IsSelected and
 * IsMatch is kept in private fields and raises a notification on each set. The IDataErrorInfo
 * members report no error, and IsGroup is always false because nothing assigns its field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;


namespace POS.PrintFormatInterface
{
    public class Format : BaseViewModel, ITreeNode, System.ComponentModel.IDataErrorInfo
    {

        private string _vname;
        public string vname
        {
            get { return _vname; }
            set { _vname = value; OnPropertyChanged("vname"); }
        }


        /// <summary>
        /// Holds the width as text; GetPrintformatName fills it from the paperwidth column.
        /// </summary>
        private string _paperwidth;
        public string paperwidth
        {
            get { return _paperwidth; }
            set { _paperwidth = value; OnPropertyChanged("paperwidth"); }
        }


        private ObservableCollection<ITreeNode> _Children;
        private ITreeNode _Parent;
        private bool _IsExpanded;
        private bool _IsSelected;
        private bool _IsMatch;
        private bool _IsGroup;
        private string _Path;

        // Custom properties
        [IgnoreProperty(true)]
        public bool IsGroup
        {
            get { return _IsGroup; }
        }

        [IgnoreProperty(true)]
        public bool IsExpanded
        {
            get { return _IsExpanded; }
            set
            {
                _IsExpanded = value; OnPropertyChanged("IsExpanded");
            }
        }

        [IgnoreProperty(true)]
        public bool IsSelected
        {
            get
            { return _IsSelected; }
            set
            {
                _IsSelected = value; OnPropertyChanged("IsSelected");
            }
        }

        [IgnoreProperty(true)]
        public ITreeNode Parent
        {
            get
            {
                return _Parent;
            }
            set
            {
                _Parent = value; OnPropertyChanged("Parent");
            }
        }

        /// <summary>
        /// Returns the node's own name, the same value as NodeID, rather than anything taken from
        /// Parent.
        /// </summary>
        [IgnoreProperty(true)]
        public string ParentID
        {
            get { return vname; }
        }

        [IgnoreProperty(true)]
        public ObservableCollection<ITreeNode> Children
        {
            get { return _Children; }
            set { _Children = value; OnPropertyChanged("Children"); }
        }

        [IgnoreProperty(true)]
        public string NodeName
        {
            get { return vname; }
        }

        [IgnoreProperty(true)]
        public string NodeID
        {
            get { return vname; }
        }

        [IgnoreProperty(true)]
        public string NodeCode
        {
            get { return vname; }
        }

        [IgnoreProperty(true)]
        public Boolean IsMatch
        {
            get {
                return _IsMatch;
                }
            set
            {
                _IsMatch = value; OnPropertyChanged("IsMatch");
            }
        }

        [IgnoreProperty(true)]
        public string NodeAttr1
        {
            get { return ""; }
        }

        /// <summary>
        /// Null means the object as a whole has no validation error.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// Null for every column, so bound controls never show a per-property error.
        /// </summary>
        public string this[string columnName] => null;

        #region Constructor
        /// <summary>
        /// Children starts as an empty collection, so callers can add nodes without a null check.
        /// </summary>
        public Format()
            : base()
        {

            Children = new ObservableCollection<ITreeNode>();
           }

        /// <summary>
        /// Copies only vname. paperwidth, Parent and the flags keep their defaults, and Children is
        /// a new empty collection. A null argument throws NullReferenceException.
        /// </summary>
        public Format(Format  value)
            : base()
        {
            vname = value.vname;
            Children = new ObservableCollection<ITreeNode>();
          
        }

        #endregion
        #region Methods

        public bool IsCriteriaMatched(string criteria)
        {
            return false;
        }

        public void ApplyCriteria(string criteria, Stack<ITreeNode> ancestors)
        {
        }

        public void Search(string criteria)
        {
        }

        public void ExpandParent(ITreeNode CurItem)
        {
        }

        #endregion

    }

}
