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

        public bool IsCriteriaMatched(string criteria)
        {
            return TreeSearch.IsCriteriaMatched(this, criteria);
        }

        public void ApplyCriteria(string criteria, Stack<ITreeNode> ancestors)
        {
            TreeSearch.ApplyCriteria(this, Children, criteria, ancestors);
        }

        public void Search(string criteria)
        {
            TreeSearch.Search(this, Children, criteria);
        }

        public void ExpandParent(ITreeNode CurItem)
        {
            TreeSearch.ExpandParent(CurItem);
        }
    }

    /// <summary>The search of the trees, shared by every kind of node.</summary>
    internal static class TreeSearch
    {
        /// <summary>An empty criteria matches every node; otherwise the name must contain it, in any case.</summary>
        internal static bool IsCriteriaMatched(ITreeNode node, string criteria)
        {
            return string.IsNullOrEmpty(criteria) || (node.NodeName ?? "").ToUpper().Contains(criteria.ToUpper());
        }

        /// <summary>
        /// Marks every node of the subtree; a match also marks the ancestors on the stack and,
        /// while a criteria is given, expands them.
        /// </summary>
        internal static void ApplyCriteria(ITreeNode node, IEnumerable<ITreeNode> children, string criteria, Stack<ITreeNode> ancestors)
        {
            node.IsMatch = node.IsCriteriaMatched(criteria);
            if (node.IsMatch)
            {
                foreach (ITreeNode ancestor in ancestors)
                {
                    ancestor.IsMatch = true;
                    ancestor.IsExpanded = !string.IsNullOrEmpty(criteria);
                }
            }
            ancestors.Push(node);
            foreach (ITreeNode child in children)
                child.ApplyCriteria(criteria, ancestors);
            ancestors.Pop();
        }

        /// <summary>Marks the node when it matches and shows it; otherwise searches its children.</summary>
        internal static void Search(ITreeNode node, IEnumerable<ITreeNode> children, string criteria)
        {
            node.IsMatch = node.IsCriteriaMatched(criteria);
            if (node.IsMatch)
                ExpandParent(node);
            else
                foreach (ITreeNode child in children)
                    child.Search(criteria);
        }

        /// <summary>Marks and expands every ancestor of the node, so that it shows.</summary>
        internal static void ExpandParent(ITreeNode item)
        {
            for (ITreeNode node = item.Parent; node != null; node = node.Parent)
            {
                node.IsMatch = true;
                node.IsExpanded = true;
            }
        }
    }
}
