// Stand-in for Xceed AvalonDock's LayoutDocumentPane (Xceed.Wpf.AvalonDock.Layout): the ordered
// contents of a pane and the one in front.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// Unlike AvalonDock's pane, this one belongs to no group or root layout: it keeps only its
    /// children and the selected one, with no selected index.
    /// </summary>
    public class LayoutDocumentPane : INotifyPropertyChanged
    {
        private LayoutContent _SelectedContent;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<LayoutContent> Children { get; } = new ObservableCollection<LayoutContent>();

        public LayoutDocumentPane()
        {
            Children.CollectionChanged += Children_CollectionChanged;
        }

        public LayoutContent SelectedContent
        {
            get { return _SelectedContent; }
            set
            {
                var old = _SelectedContent;
                _SelectedContent = value;
                old?.OnPropertyChanged("IsSelected");
                value?.OnPropertyChanged("IsSelected");
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SelectedContent"));
            }
        }

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (LayoutContent content in e.OldItems)
                    content.Parent = null;
            if (e.NewItems != null)
                foreach (LayoutContent content in e.NewItems)
                    content.Parent = this;
            if (e.Action == NotifyCollectionChangedAction.Reset || (_SelectedContent != null && !Children.Contains(_SelectedContent)))
                SelectedContent = Children.Count > 0 ? Children[Children.Count - 1] : null;
        }
    }
}
