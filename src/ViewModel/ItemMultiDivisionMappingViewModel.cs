using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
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
        /// No NewNode_PropertyChanged override here, so RowChanged is set by the base class
        /// behaviour.
        /// </summary>
        protected override void UpdateProduct(Product mi, SqlCommand cmdsave)
        {

            if (mi.RowChanged > 0)
            {
                cmdsave.CommandText = @"UPDATE MENUITEM SET DIVISIONS = @DIVISIONS WHERE MCODE = @MCODE OR PARENT = @MCODE OR MGROUP=@MCODE";
                // Builds a comma-separated list of division initials, for example A, B, C giving
                // "A,B,C".
                string Division = "";
                foreach (TDivision sal in mi.MultiDivisions)
                {
                    Division = Division + sal.INITIAL + ",";

                }
                // Drops the trailing comma; with no divisions an empty string is stored, clearing
                // the assignment.
                if (Division != "")
                {
                    Division = Division.Remove(Division.Length - 1);
                }
                cmdsave.Parameters.AddWithValue("@DIVISIONS", Division);
                cmdsave.Parameters.AddWithValue("@MCODE", mi.MCODE);
                cmdsave.ExecuteNonQuery();
                cmdsave.Parameters.Clear();


            }
            // Children are visited even when the parent was not edited.
            foreach (Product subItem in mi.Children)
            {
                this.UpdateProduct(subItem, cmdsave);

            }
        }
    }
}
