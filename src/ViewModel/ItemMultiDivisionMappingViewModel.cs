/*
 * Reuses the discount-setting tree to map products to several divisions. Typed DIVISIONS text is
 * matched against DivisionList initials into MultiDivisions, and the save rebuilds the stored text
 * from that collection. Children are always visited.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data.SqlClient;

using System.Windows;

namespace POS.ViewModel
{
    class ItemMultiDivisionMappingViewModel : DiscountSettingViewModel
    {
        object _selectedNode;
        public object selectedNode
        {
            get { return _selectedNode; }
            set
            {
                _selectedNode = value;
                OnPropertyChanged("selectedNode");
            }
        }
        /// <summary>
        /// The grid edits a row's DIVISIONS (initials separated by commas): the row takes the
        /// divisions they name, which UpdateProduct saves, and is marked changed.
        /// </summary>
        protected override void NewNode_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DIVISIONS")
            {
                Product mi = (Product)sender;
                // Parts are split on commas and trimmed, and initials with no match in
                // DivisionList are dropped. For example, "A, B, Z" keeps the divisions with
                // INITIAL A and B, in DivisionList order. A null DIVISIONS yields an empty
                // collection.
                mi.MultiDivisions = new ObservableCollection<TDivision>(DivisionList.Where(d => (mi.DIVISIONS ?? "").Split(',').Select(x => x.Trim()).Contains(d.INITIAL)));
                mi.RowChanged = 1;
            }
        }

        protected override void UpdateProduct(Product mi, SqlCommand cmdsave)
        {

            if (mi.RowChanged > 0)
            {
                cmdsave.CommandText = @"UPDATE MENUITEM SET DIVISIONS = @DIVISIONS WHERE MCODE = @MCODE OR PARENT = @MCODE OR MGROUP=@MCODE";
                // The stored value comes from MultiDivisions, not from the typed text, so unknown
                // initials and extra spaces do not reach the database. For example, A and B
                // produce "A,B," and then "A,B" after the trailing comma is removed. An empty
                // collection stores "".
                string Division = "";
                foreach (TDivision sal in mi.MultiDivisions)
                {
                    Division = Division + sal.INITIAL + ",";

                }
                if (Division != "")
                {
                    Division = Division.Remove(Division.Length - 1);
                }
                cmdsave.Parameters.AddWithValue("@DIVISIONS", Division);
                cmdsave.Parameters.AddWithValue("@MCODE", mi.MCODE);
                cmdsave.ExecuteNonQuery();
                cmdsave.Parameters.Clear();


            }
            foreach (Product subItem in mi.Children)
            {
                this.UpdateProduct(subItem, cmdsave);

            }
        }
    }
}
