/*
 * Shows every discount scheme in an editable list and saves their priority order. The constructor
 * starts a background load that fills LoadedSchemeList later. The save command sends that same
 * list, in its current order, to the DAL and reports the returned status.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;

namespace POS.ViewModel.Configuration
{
    public class SchemePriorityViewModel : BaseViewModelWithTree
    {
        SchemeSaveAndUpdateDAL ssu = new SchemeSaveAndUpdateDAL { ConnString = GlobalClass.TConnectionString };
        /// <summary>
        /// Each read of the property builds a new RelayCommand bound to ExecuteSavePriorityCommand.
        /// </summary>
        public RelayCommand SavePriorityCommand
        {
            get
            {
                return new RelayCommand(ExecuteSavePriorityCommand);
            }
        }
        int _SearchDisID;
        ObservableCollection<TDiscount_Rate> _LoadedSchemeList;
        public int SearchDisID
        {
            get
            {
                return _SearchDisID;
            }
            set
            {
                _SearchDisID = value;
                OnPropertyChanged("SearchDisID");
            }
        }
        public ObservableCollection<TDiscount_Rate> LoadedSchemeList
        {
            get
            {
                return _LoadedSchemeList;
            }
            set
            {
                _LoadedSchemeList = value;
                OnPropertyChanged("LoadedSchemeList");
            }
        }
        #region Constructor
        /// <summary>
        /// LoadTableList returns at its first await, so the constructor goes on before
        /// LoadedSchemeList is assigned.
        /// </summary>
        public SchemePriorityViewModel()
        {
            LoadTableList();
            if (LoadedSchemeList != null && LoadedSchemeList.Count == 0)
                MessageBox.Show("No Data found for this ScheduleID");
        }
        #endregion Constructor
        #region DataLoadingwithFilter
        /// <summary>
        /// async void: exceptions from getAllTableList are caught here and shown in a message
        /// box.
        /// </summary>
        private async void LoadTableList()
        {
            try
            {
                // The DAL query runs on a thread-pool thread, and when started from the UI thread
                // the code after the await resumes there.
                var result = await Task.Run(() => ssu.getAllTableList());
                // A null result makes the ObservableCollection constructor throw, which the
                // handler below shows.
                LoadedSchemeList = new ObservableCollection<TDiscount_Rate>(result);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// If loading failed, LoadedSchemeList is still null when it is passed to SavePriority.
        /// </summary>
        public void ExecuteSavePriorityCommand(object obj)
        {
            try
            {
                // The whole list is sent, in its current order, to the DAL. A failure message is
                // shown when the returned status is not "ok".
                SaveDataModel dm = ssu.SavePriority(LoadedSchemeList);
                if (dm.status == "ok")
                    MessageBox.Show("Saved Successfully.");
                else
                    MessageBox.Show("Saving priority failed.");
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
