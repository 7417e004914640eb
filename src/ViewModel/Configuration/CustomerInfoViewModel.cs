/*
 * Loads the customer profiles that have no member number into a list for a pop-up window, which is
 * passed in through the constructor. The selection command only closes that window, and the chosen
 * row stays in SelectedCustomer.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibrary.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data.SqlClient;
using Dapper;
using System.Windows.Controls;
using POS.UserInterfaces.Configuration;

namespace POS.ViewModel.Configuration
{
    public class CustomerInfoViewModel : BaseModel
    {

        private ObservableCollection<TCustomerProfile> _CustomerProfileInfo;
        public ObservableCollection<TCustomerProfile> CustomerProfileInfo
        {
            get { return _CustomerProfileInfo; }
            set
            {
                _CustomerProfileInfo = value;
                OnPropertyChanged("CustomerProfileInfo");
            }
        }


        private TCustomerProfile _SelectedCustomer;
        public TCustomerProfile SelectedCustomer
        {
            get { return _SelectedCustomer; }
            set
            {
                _SelectedCustomer = value;
                OnPropertyChanged("SelectedCustomer");
            }

        }
        /// <summary>
        /// Set true by LoadCustomerProfile and never reset in this class.
        /// </summary>
        public bool FromCustomerProfile = false;
        private POS.UserInterfaces.Configuration.CustomerInfoPopUp PopUp;


        public RelayCommand CustomerSelectedCommand { get; set; }


        public CustomerInfoViewModel(POS.UserInterfaces.Configuration.CustomerInfoPopUp popup)
        {
            PopUp = popup;
            CustomerSelectedCommand = new RelayCommand(this.ExecuteCustomerSelectedCommand);
        }

        /// <summary>
        /// Closes the pop-up without reading the command parameter.
        /// </summary>
        public void ExecuteCustomerSelectedCommand(object obj)
        {

            PopUp.Close();
        }

        public void LoadCustomerProfile()
        {
            FromCustomerProfile = true;
            // Replaces the whole collection in one step, so a single change is raised for the
            // list.
            CustomerProfileInfo = new ObservableCollection<TCustomerProfile>(this.GetCustomerWithNoMemberNo());
        }

        /// <summary>
        /// Dapper's Query opens the closed connection itself and maps each column to a
        /// TCustomerProfile property by name. The rows are copied into a list before the connection
        /// is disposed. Errors are rethrown unchanged.
        /// </summary>
        public IEnumerable<TCustomerProfile> GetCustomerWithNoMemberNo()
        {
            try
            {
                using (var connection = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    List<TCustomerProfile> resultsAsList;
                    // Only rows whose memberno is NULL are returned.
                    string query = "select * from customerprofile where memberno is null";
                    resultsAsList = connection.Query<TCustomerProfile>(query).ToList();
                    return resultsAsList;
                }
            }
            catch (Exception)
            {
                throw;
            }
        

        }
    }
    
}
