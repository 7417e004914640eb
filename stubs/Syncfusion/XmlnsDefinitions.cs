// Stands in for the XAML namespace mapping of Syncfusion's WPF assemblies: the XAML under src/
// names the grid and its columns through http://schemas.syncfusion.com/wpf.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Grid")]
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Tools.Controls")]
