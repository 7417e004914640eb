// Stand-in for the ExtendedComboBox library's assembly attributes: its control's look is in Themes/Generic.xaml.
using System.Windows;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
