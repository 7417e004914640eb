// Stand-in for Xceed AvalonDock's layout model (Xceed.Wpf.AvalonDock.Layout), which no package
// registry here serves: a document or anchorable is a titled piece of content in a pane.
using System.ComponentModel;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public class LayoutContent : INotifyPropertyChanged
    {
        private string _Title;
        private object _Content;
        private bool _IsActive;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The pane that holds this content, set when it is added to one.</summary>
        public LayoutDocumentPane Parent { get; internal set; }

        public string Title
        {
            get { return _Title; }
            set { _Title = value; OnPropertyChanged("Title"); }
        }

        public object Content
        {
            get { return _Content; }
            set { _Content = value; OnPropertyChanged("Content"); }
        }

        /// <summary>Setting it brings the content to the front of its pane.</summary>
        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                _IsActive = value;
                if (value && Parent != null)
                    Parent.SelectedContent = this;
                OnPropertyChanged("IsActive");
            }
        }

        public bool IsSelected
        {
            get { return Parent != null && Parent.SelectedContent == this; }
        }

        /// <summary>Takes the content out of its pane.</summary>
        public void Close()
        {
            Parent?.Children.Remove(this);
        }

        internal void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class LayoutDocument : LayoutContent
    {
    }

    public class LayoutAnchorable : LayoutContent
    {
    }
}
