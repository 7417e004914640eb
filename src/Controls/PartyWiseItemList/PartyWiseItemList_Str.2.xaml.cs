/*
 * Code-behind for a dialog window. One button closes it. The other asks the
 * PartyWiseItemListViewModel data context to validate its list, and sets DialogResult to true only
 * when that check passes; any exception's innermost message is shown instead.
 */
using System;
using System.Data.SqlClient;
using System.Windows;
using POS;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Models;
using System.Data.Odbc;
using System.Windows.Controls;
using Dapper;
using POS.Controls.PartyWiseItemList;

namespace POS.Controls.PartyWiseItemList
{
    /// <summary>
    /// Interaction logic for PartyWiseItemList_Str.xaml
    /// </summary>
    public partial class PartyWiseItemList_Str : Window
    {
        public PartyWiseItemList_Str()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                // If DataContext is not that view model, the cast gives null and the call throws,
                // which ends in the message box.
                if ((this.DataContext as PartyWiseItemListViewModel).ValidList())
                {
                    this.DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message);
            }

        }
    }
}
