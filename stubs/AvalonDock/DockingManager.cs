// Stand-in for Xceed AvalonDock's DockingManager (Xceed.Wpf.AvalonDock), which no package registry
// here serves: it shows the contents of one LayoutDocumentPane as tabs, each with a close button.
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock
{
    /// <summary>
    /// Unlike AvalonDock, whose DockingManager is a Control that takes a LayoutRoot through its
    /// Layout property, this stub is a TabControl that takes one LayoutDocumentPane directly. It
    /// shows each of that pane's contents as a tab, with no floating, split or anchorable panes.
    /// </summary>
    [ContentProperty("DocumentPane")]
    public class DockingManager : TabControl
    {
        private LayoutDocumentPane _DocumentPane;

        public LayoutDocumentPane DocumentPane
        {
            get { return _DocumentPane; }
            set
            {
                _DocumentPane = value;
                Items.Clear();
                foreach (var content in value.Children)
                    Items.Add(CreateTab(content));
                value.Children.CollectionChanged += Children_CollectionChanged;
                value.PropertyChanged += Pane_PropertyChanged;
            }
        }

        public DockingManager()
        {
            SelectionChanged += (s, e) =>
            {
                if (e.OriginalSource == this && SelectedItem is TabItem tab && _DocumentPane != null)
                    _DocumentPane.SelectedContent = (LayoutContent)tab.Tag;
            };
        }

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
                Items.Clear();
            if (e.OldItems != null)
                foreach (LayoutContent content in e.OldItems)
                    Items.Remove(Items.Cast<TabItem>().First(x => x.Tag == content));
            if (e.NewItems != null)
                foreach (LayoutContent content in e.NewItems)
                    Items.Add(CreateTab(content));
        }

        private void Pane_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedContent")
                SelectedItem = Items.Cast<TabItem>().FirstOrDefault(x => x.Tag == _DocumentPane.SelectedContent);
        }

        private TabItem CreateTab(LayoutContent content)
        {
            var title = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            title.SetBinding(TextBlock.TextProperty, new Binding("Title") { Source = content });
            var close = new Button { Content = "×", Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(4, 0, 4, 0) };
            close.Click += (s, e) => content.Close();
            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(title);
            header.Children.Add(close);
            var tab = new TabItem { Header = header, Tag = content };
            tab.SetBinding(ContentControl.ContentProperty, new Binding("Content") { Source = content });
            return tab;
        }
    }
}
