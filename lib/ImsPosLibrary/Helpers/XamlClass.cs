using System.Windows;
using System.Windows.Markup;

namespace ImsPosLibrary.Helpers
{
    /// <summary>Builds screens from markup kept as text (e.g. a report's XAML in REPORTMASTER).</summary>
    public static class XamlClass
    {
        /// <summary>
        /// Parses the markup into its root element; the root must be a T (markup with an x:Class
        /// cannot be loaded this way).
        /// </summary>
        public static T GetFrameworkElement<T>(string xaml) where T : FrameworkElement
        {
            return (T)XamlReader.Parse(xaml);
        }
    }
}
