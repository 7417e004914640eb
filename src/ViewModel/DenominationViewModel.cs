/*
 * Drives a denomination entry screen: it loads a list of Denomination items, keeps TotalSum equal
 * to the sum of their AMOUNT values, and saves the list together with the current Deno. The New,
 * Save and Undo commands set the current button mode through SetAction, and ExecuteSave chooses
 * its path from that mode. A successful save runs ExecuteUndo, which empties the list, resets the
 * total and Deno, and reloads the list from the data layer.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibraryCore.DataAccessLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Collections.ObjectModel;

namespace POS.ViewModel
{
    class DenominationViewModel : BaseViewModel, INotifyPropertyChanged
    { 
        ObservableCollection<Denomination> _DenoList;
        Denomination _Deno;
        /// <summary>
        /// Raises change notification on set so a bound total updates; it is recalculated from
        /// DenoList each time rather than kept as a running sum.
        /// </summary>
        double _TotalSum;

        public double TotalSum
        {
            get { return _TotalSum; }
            set
            {
                _TotalSum = value;
                OnPropertyChanged("TotalSum");
            }
        }

        public Denomination Deno
        {
            get { return _Deno; }
            set
            {
                _Deno = value;
                OnPropertyChanged("Deno");
            }
        }

        public ObservableCollection<Denomination> DenoList
        {
            get { return _DenoList; }
            set
            {
                _DenoList = value;
                OnPropertyChanged("DenoList");
            }
        }

        public DenominationViewModel()
        {
            Deno = new Denomination();
            NewCommand = new RelayCommand(ExecuteNew);
            SaveCommand = new RelayCommand(ExecuteSave);
            UndoCommand = new RelayCommand(ExecuteUndo);
            SetAction(ButtonAction.UNDO);
            loadDenolist();
        }

        /// <summary>
        /// Clearing before summing makes TotalSum zero until loadDenolist replaces DenoList. Deno
        /// is replaced and resubscribed because the handler is attached to each instance
        /// separately.
        /// </summary>
        void ExecuteUndo(object obj)
        {
            DenoList.Clear();
            TotalSum = DenoList.Sum(x => x.AMOUNT);
            _action = ButtonAction.UNDO;
            SetAction(_action);
            Deno = new Denomination();
            Deno.PropertyChanged += Denomination_PropertyChanged;
            loadDenolist();
        }
        /// <summary>
        /// Any AMOUNT change recomputes the whole sum; for amounts 500, 100 and 20 the total
        /// becomes 620. Other property names are ignored.
        /// </summary>
        void Denomination_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AMOUNT")
            {
                TotalSum = DenoList.Sum(x => x.AMOUNT);
            }
        }

        /// <summary>
        /// DenoList is first set to an empty collection, so if loading throws the list is empty
        /// rather than stale, and the error goes to IMSErrorHandler.
        /// </summary>
        void loadDenolist()
        {
            DenoList = new ObservableCollection<Denomination>();
            try
            {
                DenominationDataAccess obj = new DenominationDataAccess();
                List<Denomination> ItemList = obj.LoadDenominationList();
                DenoList = new ObservableCollection<Denomination>(ItemList);
                obj.DenoPropertyChangeHandler += Denomination_PropertyChanged;
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("LoadDenoList", ex.Message, ex, true));
            }
        }

        void ExecuteNew(object param)
        {
            Deno = new Denomination();
            Deno.PropertyChanged += Denomination_PropertyChanged;
            _action = ButtonAction.NEW;
            SetAction(_action);
        }
        

        /// <summary>
        /// Only New and Edit modes lead anywhere; in any other mode the command does nothing.
        /// </summary>
        void ExecuteSave(object obj)
        {
            // save the denominations
            if (_action.Mode() == ButtonAction.New)
                SaveData();
            else if (_action.Mode() == ButtonAction.Edit)
                UpdateDenomination();
        }

        private void UpdateDenomination()
        {
        }

        /// <summary>
        /// Nothing is written unless the user answers Yes. The list is passed as a new List built
        /// with ToList, and only a true result shows the confirmation and resets the screen.
        /// </summary>
        void SaveData()
        {
            // save here
            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            try
            {
                DenominationDataAccess obj = new DenominationDataAccess();
                if (obj.SaveDenomination(Deno, DenoList.ToList()))
                {
                    MessageBox.Show("Transaction Completed.", "Save Data", MessageBoxButton.OK, MessageBoxImage.Information);
                    ExecuteUndo(null);
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("SaveData", ex.Message, ex, true));
            }
        }

    }
}
