using System.Windows;
using System.Windows.Media;

namespace ImsPosLibrary.Helpers
{
    /// <summary>Small helpers for the screens' visual trees.</summary>
    public static class CommonFunctions
    {
        /// <summary>
        /// The first element below parent in the visual tree that is a T named childName (any T
        /// when childName is empty), searched depth first; null when there is none.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : FrameworkElement
        {
            if (parent == null)
                return null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T found = child as T;
                if (found != null && (string.IsNullOrEmpty(childName) || found.Name == childName))
                    return found;
                found = FindChild<T>(child, childName);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
