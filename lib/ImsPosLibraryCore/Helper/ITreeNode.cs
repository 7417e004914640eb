using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>
    /// A node of the trees the screens show (accounts, products, users' menu rights, ...): its id,
    /// code and name, its place in the tree, its selection and expansion, and the filter that
    /// marks the nodes matching a search text (IsMatch).
    /// </summary>
    public interface ITreeNode
    {
        string NodeID { get; }
        string NodeCode { get; }
        string NodeName { get; }
        string NodeAttr1 { get; }
        string ParentID { get; }
        bool IsGroup { get; }
        bool IsSelected { get; set; }
        bool IsExpanded { get; set; }
        bool IsMatch { get; set; }
        ITreeNode Parent { get; set; }
        ObservableCollection<ITreeNode> Children { get; set; }

        bool IsCriteriaMatched(string criteria);

        /// <summary>Marks this subtree against the criteria; a match marks its ancestors too.</summary>
        void ApplyCriteria(string criteria, Stack<ITreeNode> ancestors);

        /// <summary>Marks the nodes matching the criteria and expands their parents.</summary>
        void Search(string criteria);

        void ExpandParent(ITreeNode CurItem);
    }
}
