using ImsPosLibraryCore.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ImsPosLibrary.Helpers
{
    /// <summary>
    /// The base of the screens that show a tree (accounts, products, users, warehouses, ...): the
    /// rows the tree is built from (TreeSource), its root, every node placed in it (TotalNodes,
    /// which the search box lists), and finding a node and showing it selected.
    /// </summary>
    public class BaseViewModelWithTree : BaseViewModel
    {
        private ITreeNode _Root;
        private IEnumerable<ITreeNode> _TreeSource;
        private string _SearchCriteria;
        private double _SearchTime;

        /// <summary>Every node placed in the tree; the screens add to it as they build the tree.</summary>
        protected ObservableCollection<ITreeNode> _TotalNodes = new ObservableCollection<ITreeNode>();

        public ObservableCollection<ITreeNode> TotalNodes
        {
            get { return _TotalNodes; }
            set { _TotalNodes = value; OnPropertyChanged("TotalNodes"); }
        }

        public ITreeNode Root
        {
            get { return _Root; }
            set { _Root = value; OnPropertyChanged("Root"); }
        }

        /// <summary>The rows the tree is built from; each names its parent in ParentID.</summary>
        public IEnumerable<ITreeNode> TreeSource
        {
            get { return _TreeSource; }
            set { _TreeSource = value; OnPropertyChanged("TreeSource"); }
        }

        /// <summary>The text (or the node id, for SearchInTreeByMCode) that the search looks for.</summary>
        public string SearchCriteria
        {
            get { return _SearchCriteria; }
            set { _SearchCriteria = value; OnPropertyChanged("SearchCriteria"); }
        }

        /// <summary>How long the last search or load took, in milliseconds.</summary>
        public double SearchTime
        {
            get { return _SearchTime; }
            set { _SearchTime = value; OnPropertyChanged("SearchTime"); }
        }

        /// <summary>
        /// Finds, under node, the first node whose NodeCode, NodeName or (for any other SearchBy)
        /// NodeAttr1 equals SearchCriteria, in any case, and shows it selected. Returns whether one
        /// was found.
        /// </summary>
        public bool SearchInTree(ITreeNode node, string SearchBy = "NodeName")
        {
            Func<ITreeNode, string> key = SearchBy == "NodeCode" ? (Func<ITreeNode, string>)(x => x.NodeCode)
                : SearchBy == "NodeName" ? (Func<ITreeNode, string>)(x => x.NodeName) : (x => x.NodeAttr1);
            return Reveal(FindNode(node, x => string.Equals(key(x), SearchCriteria, StringComparison.CurrentCultureIgnoreCase)));
        }

        /// <summary>Finds, under node, the node whose id (the product's MCODE) is SearchCriteria and shows it selected.</summary>
        public bool SearchInTreeByMCode(ITreeNode node)
        {
            return Reveal(GetNode(node, SearchCriteria));
        }

        /// <summary>The node with that id among node's descendants, or null.</summary>
        public ITreeNode GetNode(ITreeNode node, string NodeID)
        {
            return node?.Children.Select(x => FindNode(x, n => n.NodeID == NodeID)).FirstOrDefault(x => x != null);
        }

        /// <summary>Takes the node with the item's id out of the tree, at any depth. Returns whether it was there.</summary>
        public bool RemoveItemFromTree(ObservableCollection<ITreeNode> nodes, ITreeNode item)
        {
            ITreeNode found = nodes.FirstOrDefault(x => x.NodeID == item.NodeID);
            if (found != null)
                return nodes.Remove(found);
            return nodes.Any(x => RemoveItemFromTree(x.Children, item));
        }

        private static ITreeNode FindNode(ITreeNode node, Func<ITreeNode, bool> match)
        {
            if (node == null || match(node))
                return node;
            return node.Children.Select(x => FindNode(x, match)).FirstOrDefault(x => x != null);
        }

        private static bool Reveal(ITreeNode node)
        {
            if (node == null)
                return false;
            for (ITreeNode parent = node.Parent; parent != null; parent = parent.Parent)
                parent.IsExpanded = true;
            node.IsSelected = true;
            return true;
        }
    }
}
