/*
 * Adapts a division record to the ITreeNode shape so it can sit in a tree: it takes its label and
 * identifiers from the inherited NAME and INITIAL members and keeps its own expansion, selection,
 * parent and child state. Every division reports itself as a group. The constructor creates
 * Children empty, so callers can add nodes at once. Changes to expansion, selection and parent
 * raise change notices for bound views.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace POS.Models
{
    class Division : TDivision, ITreeNode
    {
        private Division _parent;

        private ObservableCollection<Division> _treeNode;

        /// <summary>
        /// A Division-typed collection kept apart from Children; setting it raises a change notice,
        /// and the two collections are not linked by this class.
        /// </summary>
        public ObservableCollection<Division> TreeNode
        {
            get { return _treeNode; }
            set { _treeNode = value; OnPropertyChanged("TreeNode"); }
        }

        public Division()
        {
            // Created here so Children is not null on a new node; its setter raises no change
            // notice, so replacing the collection is not announced to bindings.
            Children = new ObservableCollection<ITreeNode>();
        }

        #region ITreeNode Members

        /// <summary>
        /// Fixed at true, so each division is treated as a group node whether or not it has
        /// children.
        /// </summary>
        public bool IsGroup
        {
            get { return true; }
        }

        private bool _IsExpanded;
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
        private bool _IsSelected;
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

        /// <summary>
        /// Typed as ITreeNode, so a division can sit under any tree node, not only another
        /// division.
        /// </summary>
        private ITreeNode _Parent;

        public ITreeNode Parent
        {
            get { return _Parent; }
            set { _Parent = value; OnPropertyChanged("Parent"); }
        }

        private ObservableCollection<ITreeNode> _Children;

        public ObservableCollection<ITreeNode> Children
        {
            get { return _Children; }
            set { _Children = value; }
        }

        public string NodeName
        {
            get { return base.NAME; }
        }

        /// <summary>
        /// NodeID and NodeCode both return INITIAL, so for a division the two are always equal.
        /// </summary>
        public string NodeID
        {
            get { return base.INITIAL; }
        }
        public string NodeCode
        {
            get { return base.INITIAL; }
        }
        /// <summary>
        /// Always the empty string; a division supplies no extra attribute.
        /// </summary>
        public string NodeAttr1
        {
            get { return ""; }
        }

        public bool IsMatch
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool IsCriteriaMatched(string criteria)
        {
            throw new NotImplementedException();
        }
        public void ApplyCriteria(string criteria, Stack<ITreeNode> ancestors)
        {
            throw new NotImplementedException();
        }
        public void Search(string criteria)
        {
            throw new NotImplementedException();
        }
        public void ExpandParent(ITreeNode CurItem)
        {
            throw new NotImplementedException();
        }
        public string ParentID
        {
            get { throw new NotImplementedException(); }
        }
        #endregion
    }

   
}
