/*
 * Keeps a draft retail price, a list of accepted rate and expiry pairs, and a selected entry for a
 * product screen. AddMRPrice checks the draft, copies it into the list and resets it.
 * RemoveMRPrice moves a list entry back into the draft for editing. LoadMultipleRetailPriceDetails
 * replaces the whole list with rows fetched for a product code. Every setter raises a change
 * notification so bound controls refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using ImsPosLibrary.Helpers;
using System.Windows;
using ImsPosLibraryCore.Models;
using ImsPosLibraryCore.DataAccessLayer;
using static ImsPosLibraryCore.Helper.Extensions;
using static ImsPosLibraryCore.Helper.GlobalClass;

namespace POS.ViewModel
{
    public class vmMultipleRetailPrice: BaseViewModel
    {
        #region Private Member

        MultipleRetailPrice _MRPrice;
        ObservableCollection<MultipleRetailPrice> _MRPriceList;
        MultipleRetailPrice _SelectedMRPrice;
        #endregion

        #region Public Properties
        public MultipleRetailPrice MRPrice
        {
            get { return _MRPrice; }
            set
            {
                _MRPrice = value;
                OnPropertyChanged("MRPrice");
            }
        }

        public ObservableCollection<MultipleRetailPrice> MRPriceList
        {
            get { return _MRPriceList; }
            set
            {
                _MRPriceList = value;
                OnPropertyChanged("MRPriceList");
            }
        }

        public MultipleRetailPrice SelectedMRPrice
        {
            get { return _SelectedMRPrice; }
            set
            {
                _SelectedMRPrice = value;
                OnPropertyChanged("SelectedMRPrice");
            }
        }

        #region AddMRPriceCommand
        public RelayCommand AddMRPriceCommand
        {
            // A new RelayCommand is built each time this property is read.
            get { return new RelayCommand(AddMRPrice); }
        }

        #endregion

        #region RemoveMRPriceCommand
        public RelayCommand RemoveMRPriceCommand
        {
            get { return new RelayCommand(RemoveMRPrice); }
        }

        #endregion
        #endregion

        #region Constructor
        public vmMultipleRetailPrice() {
            MRPrice = new MultipleRetailPrice();
            MRPriceList = new ObservableCollection<MultipleRetailPrice>();
        }
        #endregion

        #region ICommand Methods

        private void AddMRPrice(object obj)
        {
            // A rate of zero is rejected as well as negative rates. The draft is left unchanged so
            // the user can correct it.
            if (MRPrice.RATE <= 0)
            {
                MessageBox.Show("Value of Rate must not be less than zero.", "Multiple Retail Price", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // The expiry must be strictly after today, so a date equal to today is rejected.
            if (MRPrice.EXPDATE <= DateTime.Today)
            {
                MessageBox.Show("Expiry Date cannot be less than or today's date", "Multiple Retail Price", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Only RATE and EXPDATE are copied into a new object. The list entry therefore stays
            // independent of the draft that is replaced next.
            MRPriceList.Add(new MultipleRetailPrice() {
                RATE = MRPrice.RATE,
                EXPDATE = MRPrice.EXPDATE
            });
            // Assigning a fresh draft clears the bound input fields through the change
            // notification.
            MRPrice = new MultipleRetailPrice();
        }

        private void RemoveMRPrice(object obj)
        {
            try
            {
                // Null or non-MultipleRetailPrice parameters are ignored silently.
                if (obj == null || (!(obj is MultipleRetailPrice))) return;

                // The entry is cloned before removal so the draft does not share the removed
                // instance. For example, removing a row with rate 120 puts 120 back into the
                // inputs.
                MRPrice = (obj as MultipleRetailPrice).CloneJson();
                MRPriceList.Remove(obj as MultipleRetailPrice);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Product Master", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Because this is async void, callers cannot await it, and failures are shown here instead
        /// of being thrown. The list is replaced rather than merged, so unsaved entries are
        /// discarded.
        /// </summary>
        public async void LoadMultipleRetailPriceDetails(string MCODE)
        {
            try
            {
                ProductSaveAndUpdate proSaveDal = new ProductSaveAndUpdate
                {
                    ConnString = ImsPosLibraryCore.Helper.ConnectionDbInfo.ConnectionString
                };
                var resultRetailPrice = await proSaveDal.getMultipleRetailPriceByMCode(MCODE);
                // Assigning a new collection raises MRPriceList so bindings switch to it.
                MRPriceList = resultRetailPrice.ToObservableCollection<MultipleRetailPrice>();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Product Master", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion
    }
}
