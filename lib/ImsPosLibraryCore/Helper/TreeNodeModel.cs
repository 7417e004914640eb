using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>
    /// The part of a tree node that every kind of node shares: its place in the tree, its
    /// selection and expansion, and the search that marks the nodes whose name contains a text
    /// (IsMatch). A model becomes a node by naming its id, code, name and parent.
    /// </summary>
    public abstract class TreeNodeModel : BaseModel, ITreeNode
    {
        private bool _IsSelected, _IsExpanded, _IsMatch = true;
        private ITreeNode _Parent;
        private ObservableCollection<ITreeNode> _Children = new ObservableCollection<ITreeNode>();

        public abstract string NodeID { get; }
        public abstract string NodeCode { get; }
        public abstract string NodeName { get; }
        public abstract string NodeAttr1 { get; }
        public abstract string ParentID { get; }
        public abstract bool IsGroup { get; }

        public bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; OnPropertyChanged("IsSelected"); } }
        public bool IsExpanded { get { return _IsExpanded; } set { _IsExpanded = value; OnPropertyChanged("IsExpanded"); } }
        public bool IsMatch { get { return _IsMatch; } set { _IsMatch = value; OnPropertyChanged("IsMatch"); } }

        [JsonIgnore]
        public ITreeNode Parent { get { return _Parent; } set { _Parent = value; OnPropertyChanged("Parent"); } }

        [JsonIgnore]
        public ObservableCollection<ITreeNode> Children { get { return _Children; } set { _Children = value; OnPropertyChanged("Children"); } }

        /// <summary>An empty criteria matches every node; otherwise the name must contain it, in any case.</summary>
        public bool IsCriteriaMatched(string criteria)
        {
            return string.IsNullOrEmpty(criteria) || (NodeName ?? "").ToUpper().Contains(criteria.ToUpper());
        }

        /// <summary>
        /// Marks every node of this subtree; a match also marks the ancestors on the stack and,
        /// while a criteria is given, expands them.
        /// </summary>
        public void ApplyCriteria(string criteria, Stack<ITreeNode> ancestors)
        {
            IsMatch = IsCriteriaMatched(criteria);
            if (IsMatch)
            {
                foreach (ITreeNode node in ancestors)
                {
                    node.IsMatch = true;
                    node.IsExpanded = !string.IsNullOrEmpty(criteria);
                }
            }
            ancestors.Push(this);
            foreach (ITreeNode child in Children)
                child.ApplyCriteria(criteria, ancestors);
            ancestors.Pop();
        }

        /// <summary>Marks this node when it matches; otherwise searches its children.</summary>
        public void Search(string criteria)
        {
            IsMatch = IsCriteriaMatched(criteria);
            if (IsMatch)
                ExpandParent(this);
            else
                foreach (ITreeNode child in Children)
                    child.Search(criteria);
        }

        /// <summary>Marks and expands every ancestor of the node, so that it shows.</summary>
        public void ExpandParent(ITreeNode CurItem)
        {
            for (ITreeNode node = CurItem.Parent; node != null; node = node.Parent)
            {
                node.IsMatch = true;
                node.IsExpanded = true;
            }
        }
    }
}
