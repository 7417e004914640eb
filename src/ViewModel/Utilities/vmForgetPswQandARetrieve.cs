/*
 * Loads every row of the questions table into qsns when the view model is constructed, then sets
 * the page's buttons to cancel and close. A database error is shown in a message box and qsns
 * stays unset.
 */
using ImsPosLibraryCore.Models;
using MessageBox = System.Windows.MessageBox;
using ImsPosLibrary.Helpers;
using Dapper;
using System.Collections.Generic;
using System.Linq;
using ImsPosLibraryCore.Helper;
using System;
using System.Windows;
using ImsPosLibraryCore.DataAccessLayer;
using System.Data.SqlClient;

namespace POS.ViewModel.Utilities
{
    class vmForgetPswQandARetrieve : BaseViewModel
    {
        private List<Qsn> _qsn;

        public vmForgetPswQandARetrieve()
        {
            LoadMethod();
        }

        public List<Qsn> qsns
        {
            get { return _qsn; }
            // Raising the change notification lets bound views pick up the loaded question list.
            set { _qsn = value; OnPropertyChanged("qsns"); }
        }

        public void LoadMethod()
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    var q = @"select * from questions";

                    qsns = cn.Query<Qsn>(q).ToList();

                    SetAction(ButtonAction.CancelClosePage);
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.GetBaseException().Message, "RenriLix", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
    }
}
