/*
 * Backs a selection dialog whose OK and Cancel commands both end in OnClose. OnClose raises
 * CloseEvent with "OK" or null as the chosen item, so a listener tells a confirm from a cancel by
 * that value. The generic subclass adds a bindable list and a selected entry that starts on the
 * first entry, and each of its setters raises a property change for binding.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace POS.ViewModel
{
    public class ChooseItemViewModel : BaseModel
    {
        public event EventHandler<ChooseItemEventArgs> CloseEvent;

        public RelayCommand CancelCommand { get; set; }

        public RelayCommand OkCommand { get; set; }
       
        public ChooseItemViewModel()
        {
            OkCommand = new RelayCommand(OkExecute);
            CancelCommand = new RelayCommand(CancelExecute);
        }
        private void CancelExecute(object obj)
        {
            OnClose(null);
        }

        private void OkExecute(object obj)
        {
            OnClose("OK");
        }

        /// <summary>
        /// Raises CloseEvent only when a handler is attached, passing the item in
        /// ChooseItemEventArgs.item; with no handler the call does nothing.
        /// </summary>
        public void OnClose(object item)
        {
            if (CloseEvent != null)
            {
                CloseEvent(this, new ChooseItemEventArgs() { item = item });
            }
        }
    }
    public class ChooseItemEventArgs : EventArgs
    {
        public object item { get; set; }
    }
    public class ChooseItemViewModel<T> : ChooseItemViewModel
    {
        private ObservableCollection<T> _ListItem = new ObservableCollection<T>();
        private T _SelectedItem;
        private decimal _PRATE;
        public ObservableCollection<T> ListItem
        {
            get { return _ListItem; }
            set
            {
                _ListItem = value;
                base.OnPropertyChanged("ListItem");
            }
        }

        public T SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                _SelectedItem = value;
                base.OnPropertyChanged("SelectedItem");
            }
        }
        public decimal PRATE
        {
            get { return _PRATE; }
            set
            {
                _PRATE = value;
                base.OnPropertyChanged("PRATE");
            }
        }
        public bool PRateVisible { get; set; }

        /// <summary>
        /// lst must be non-null and hold at least one entry, since First throws on an empty
        /// collection. The entries are copied into a new ObservableCollection, so later changes to
        /// lst don't reach ListItem.
        /// </summary>
        public ChooseItemViewModel(List<T> lst)
        {
            this.ListItem = new ObservableCollection<T>(lst);
            this.SelectedItem = this.ListItem.First();
        }
    

    }

}
