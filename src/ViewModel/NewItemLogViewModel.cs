using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;

namespace POS.ViewModel
{
    public class NewItemLogViewModel : BaseModel
    {
        DateTime _FDate;
        DateTime _TDate;
        ObservableCollection<Product> _NewItemList;

        public DateTime FDate
        {
            get
            {
                return _FDate;
            }
            set
            {
                _FDate = value;
                OnPropertyChanged("FDate");
            }
        }
        public DateTime TDate
        {
            get
            {
                return _TDate;
            }
            set
            {
                _TDate = value;
                OnPropertyChanged("TDate");
            }
        }

        public ObservableCollection<Product> NewItemList
        {
            get
            {
                return _NewItemList;
            }
            set
            {
                _NewItemList = value;
                OnPropertyChanged("NewItemList");
            }
        }
        public RelayCommand LoadData
        {
            // Each read builds a new RelayCommand that wraps LoadNewItems.
            get { return new RelayCommand(LoadNewItems); }
        }

        private void LoadNewItems(object obj)
        {
            try
            {
                // The lower bound compares the full FDate value; the upper bound takes in the whole
                // day of TDate. Join is an inner join:
                // products whose SUPCODE matches no supplier ACID are dropped, and a code matching
                // several suppliers yields one row per match. SUPCODE on the new Product holds the
                // supplier's name for display, not its code.
                NewItemList = new ObservableCollection<Product>(StaticCollection.ProductList.Where(x => x.CRDATE >= FDate && x.CRDATE < TDate.Date.AddDays(1)).Join(StaticCollection.SupplierList, MI => MI.SUPCODE, A => A.ACID, (MI, A) => new Product
                {
                    BARCODE = MI.BARCODE,
                    MENUCODE = MI.MENUCODE,
                    DESCA = MI.DESCA,
                    BASEUNIT = MI.BASEUNIT,
                    BRAND = MI.BRAND,
                    MODEL = MI.MODEL,
                    PRATE_A = MI.PRATE_A,
                    RATE_A = MI.RATE_A,
                    SUPCODE = A.ACNAME
                }));
            }
            catch (Exception ex)
            {
                // GetBaseException shows the innermost exception's message; the list keeps its
                // previous contents.
                MessageBox.Show(ex.GetBaseException().Message, "New Item Log [LoadNewItems]", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
