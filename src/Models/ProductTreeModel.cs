/*
 * Wraps a product item as a node in a bindable tree, with parent and child links, display fields
 * and UI flags for expansion, selection, cut and match state; each flag raises PropertyChanged
 * when set. Two search passes walk the Children collections recursively. ApplyCriteria visits
 * every node and uses a stack of ancestors to mark and expand the chain above each match. Search
 * stops descending at the first match on a branch and climbs through Parent links with
 * ExpandParent. Path text is built upward from Parent, so Parent must be set for GetPath to
 * include ancestors.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
namespace POS.Models
{
    public class ProductTreeModel : Item, ITreeNode, INotifyPropertyChanged
    {
        private bool _IsMatch;
        private ObservableCollection<ITreeNode> _Children;
        private ITreeNode _IParent = null;
        private bool _IsSelected = false;
        private bool _IsExpanded = false;
        private string _TYPE;
        private string _PARENT;
        private bool _HasItems;
        private bool _IsCut = false; 
        /// <summary>
        /// Checks for a Product parent first and uses its stored PATH, otherwise recurses up
        /// through ProductTreeModel parents; any other parent, or none, yields DESCA alone. For
        /// example, "Tea" under "Drinks", whose parent is a Product with PATH "Root", gives
        /// "Root\Drinks\Tea".
        /// </summary>
        public string GetPath
        {
            get
            {
                if (Parent != null && Parent is Product)
                {
                    return (Parent as Product).PATH + "\\" + this.DESCA;
                }
                if (Parent != null && Parent is ProductTreeModel )
                {
                    return (Parent as ProductTreeModel).GetPath+ "\\" + this.DESCA;
                }
                return this.DESCA;
            }
        }


        public bool HasItems
        {
            get { return _HasItems; }
            set { _HasItems = value; OnPropertyChanged("HasItems"); }
        }


        public string TYPE
        {
            get { return _TYPE; }
            set { _TYPE = value;OnPropertyChanged("TYPE"); }
        }
        public string PARENT
        {
            get { return _PARENT; }
            set { _PARENT = value; OnPropertyChanged("PARENT"); }
        }

        /// <summary>
        /// The comparison is case-sensitive: only a TYPE of exactly "G" counts as a group.
        /// </summary>
        public bool IsGroup { get { return this.TYPE == "G"; }}
        public bool IsExpanded
        {
            get
            {
                return _IsExpanded;
            }
            set
            {
                _IsExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }



        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
        public ITreeNode Parent
        {
            get
            {
                return _IParent;
            }
            set
            {
                _IParent = value;
                OnPropertyChanged("Parent");
            }
        }

        /// <summary>
        /// Returns the stored PARENT code, which is set separately from the Parent object reference
        /// and is not kept in step with it.
        /// </summary>
        public string ParentID
        {
            get
            {
                return this.PARENT;
            }
        }

        /// <summary>
        /// The getter replaces a null collection with an empty one, so readers never get null even
        /// after the setter is given null.
        /// </summary>
        public ObservableCollection<ITreeNode> Children
        {
            get
            {
                if (_Children == null)
                {
                    _Children = new ObservableCollection<ITreeNode>();
                }
                return _Children;
            }
            set
            {
                _Children = value;
                OnPropertyChanged("Children");
            }
        }

        public string NodeName
        {
            get
            {
                return this.DESCA;
            }
        }

        public string NodeID
        {
            get
            {
                return this.MCODE;
            }
        }

        public string NodeCode
        {
            get
            {
                return this.MENUCODE;
            }
        }
        [IgnoreProperty(true)]
        public string NodeAttr1
        {
            get
            {
                return "";
            }
        }

        public bool IsMatch
        {
            get
            {
                return _IsMatch;
            }
            set
            {
                _IsMatch = value;
                OnPropertyChanged("IsMatch");
            }
        }

        public ProductTreeModel()
        {
            Children = new ObservableCollection<ITreeNode>();
        }

        /// <summary>
        /// Matches on a case-insensitive substring of DESCA; a null or empty criteria matches every
        /// node.
        /// </summary>
        public bool IsCriteriaMatched(string criteria)
        {

            return string.IsNullOrEmpty(criteria) || this.DESCA.ToUpper().Contains(criteria.ToUpper());
        }

        /// <summary>
        /// The caller's stack must hold this node's ancestors. Pushing before recursing and popping
        /// afterwards keeps it balanced, so siblings see the same chain. A match sets IsMatch on
        /// every stacked ancestor and expands them only when criteria is non-empty, so an empty
        /// criteria marks all nodes and collapses them. A node that does not match is cleared, but
        /// its children are still searched.
        /// </summary>
        public void ApplyCriteria(string criteria, Stack<ITreeNode> ancestors)
        {

            if (IsCriteriaMatched(criteria))
            {

                IsMatch = true;
                foreach (ITreeNode node in ancestors)
                {
                    node.IsMatch = true;
                    node.IsExpanded = !string.IsNullOrEmpty(criteria);
                }

            }
            else
            {
                IsMatch = false;

            }

            ancestors.Push(this);

            foreach (var child in this.Children)
            {
                child.ApplyCriteria(criteria, ancestors);
            }

            ancestors.Pop();
        }

        /// <summary>
        /// Unlike ApplyCriteria, this does not visit the children of a matching node, so their
        /// IsMatch keeps whatever value it had before.
        /// </summary>
        public void Search(string criteria)
        {
            if (IsCriteriaMatched(criteria))
            {
                IsMatch = true;
                ExpandParent(this);
            }
            else
            {
                IsMatch = false;

                foreach (ITreeNode CurItem in this.Children)
                {
                    CurItem.Search(criteria);
                }
            }
        }

        /// <summary>
        /// Marks and expands each ancestor of the node it is given, up to the root.
        /// </summary>
        public void ExpandParent(ITreeNode CurItem)
        {
            if (CurItem.Parent != null)
            {
                if (CurItem.Parent.IsMatch == false)
                {
                    CurItem.Parent.IsMatch = true;
                }

                if (CurItem.Parent.IsExpanded == false)
                {
                    CurItem.Parent.IsExpanded = true;

                }
                ExpandParent(CurItem.Parent);
            }

        }

        /// <summary>
        /// Hides an inherited member of the same name; OnPropertyChanged raises only this event.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        public bool IsCut
        {
            get
            {
                return _IsCut;
            }
            set
            {
                _IsCut = value;
                OnPropertyChanged("IsCut");
            }
        }
        /// <summary>
        /// Does nothing when no handler is attached, as happens in the constructor when Children is
        /// first assigned.
        /// </summary>
        public void OnPropertyChanged(string propname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propname));
            }
        }

    }
}
