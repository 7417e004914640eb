/*
 * Keeps the rate rows for one product and shows only those matching the current rate type and
 * unit, while preserving edits to the hidden rows. The MCODE setter copies the product's rows from
 * the base rate list into _RGList. A change to Unit or RateTypeName rebuilds ItemRateList from
 * that list. Row additions, removals and RATEID edits are mirrored back into _RGList through the
 * collection and item handlers.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace POS.ViewModel
{
   public class ItemRateViewModel:BaseViewModel
    {
       private ObservableCollection<ItemRate> _ItemRateList;

        public ObservableCollection<ItemRate> ItemRateList
        {
            get { return _ItemRateList; }
            set { _ItemRateList = value; OnPropertyChanged("ItemRateList"); }
        }

       private ObservableCollection<ItemVRate> _ItemVRateList;

        public ObservableCollection<ItemVRate> ItemVRateList
        {
            get { return _ItemVRateList; }
            set { _ItemVRateList = value; OnPropertyChanged("ItemVRateList"); }
        }
        private string _RateTypeName;

        public string RateTypeName
        {
            get { return _RateTypeName; }
            set { _RateTypeName = value; OnPropertyChanged("RateTypeName"); }
        }
        private string _Unit;

        public string Unit
        {
            get { return _Unit; }
            set { _Unit = value; OnPropertyChanged("Unit"); }
        }

        /// <summary>
        /// Used by the filter and stamped onto new rows, but only Unit and RateTypeName trigger a
        /// rebuild, so assign RateType before RateTypeName.
        /// </summary>
        internal string  RateType;
        public string MCODE
        {
            set
            {
                // Replaces _RGList but does not refresh ItemRateList, so set MCODE before Unit or
                // RateTypeName.
                _RGList= base.IRateList.Where(x => x.MCODE == value).ToList();
            }
        }

        /// <summary>
        /// Holds every rate row of the product across all rate types and units; ItemRateList is
        /// only the filtered view of it.
        /// </summary>
        internal List<ItemRate> _RGList = new List<ItemRate>();
       
       

      public ItemRateViewModel()
        {
           PropertyChanged +=new System.ComponentModel.PropertyChangedEventHandler(ItemRateViewModel_PropertyChanged);
            ClearCommand = new RelayCommand(ExecuteClear);
            BackCommand = new RelayCommand(ExecuteBack);    
       }

        private void ExecuteBack(object obj)
        {
            visibility = Visibility.Collapsed;
        }

        private void ExecuteClear(object obj)
        {

            // Removes the visible rows from the full list and from ItemRateList.
            foreach (var ir in ItemRateList)
            {
                // Clear raises a Reset event with no OldItems, so the collection handler removes
                // nothing. Without this loop the cleared rows would remain in _RGList and reappear
                // on the next rebuild.
                _RGList.Remove(_RGList.FirstOrDefault(x => x.RATEID == ir.RATEID && x.UNIT == ir.UNIT));
            }
            ItemRateList.Clear();
        }


        void ItemRateList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (ItemRate old in e.OldItems)
                {
                    _RGList.Remove(old);
                }
            }
            if (e.NewItems != null)
            {
                // Only the first new item is handled, which covers a grid adding one row at a
                // time.
                if (e.NewItems.Count > 0)
                {
                    ItemRate ir = e.NewItems[0] as ItemRate;
                    ir.PropertyChanged += NewItem_PropertyChanged;
                    ir.RATETYPE = RateType;
                    ir.UNIT = Unit;
                    // The new row is already in the collection, so Max never runs on an empty
                    // list. With existing SNOs 1 and 2, the new row gets 3.
                    ir.SNO = (ItemRateList.Max(x => x.SNO)).ToInteger()+1;
                    _RGList.Add(ir);
                }
            }
        }

        private void NewItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ItemRate ir = sender as ItemRate;
            if (e.PropertyName == "RATEID")
            {
                if (ir.RATEID > 0 && ItemRateList.Any(x => x.RATEID == ir.RATEID && x.SNO != ir.SNO))
                {
                    MessageBox.Show("Rate Group already exist.", "Item Rate", MessageBoxButton.OK, MessageBoxImage.Warning);
                    // If ItemRate raises PropertyChanged for this reset, this handler re-enters
                    // and takes the else branch. Setting ExistsInCollection afterwards keeps it
                    // true.
                    ir.RATEID = 0;
                    ir.ExistsInCollection = true;
                }
                else
                {
                    ir.ExistsInCollection = false;
                }
            }
           
           


        }

        private Visibility _visibility = Visibility.Collapsed;

        public Visibility visibility
        {
            get { return _visibility; }
            set { _visibility = value; OnPropertyChanged("visibility"); }
        }
        private void ItemRateViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Unit" || e.PropertyName == "RateTypeName")
            {
                ItemRateList = new ObservableCollection<ItemRate>(_RGList.Where(x => x.RATETYPE == RateType && x.UNIT == Unit));
                foreach (var existing in ItemRateList)
                {
                    // Removing before adding keeps a row from being subscribed twice when it
                    // reappears across rebuilds.
                    existing.PropertyChanged -= NewItem_PropertyChanged;
                    existing.PropertyChanged += NewItem_PropertyChanged;
                }
                ItemRateList.CollectionChanged += ItemRateList_CollectionChanged;
            }
        }
       
        public RelayCommand ClearCommand { get; set; }
        public RelayCommand BackCommand { get; set; }

      
    }
}
