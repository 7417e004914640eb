/*
 * Reuses the discount-setting tree to assign MCAT1. Editing MCAT1 marks a node changed, and on
 * save each changed node's MCAT1 is written to its own row and to rows whose PARENT or MGROUP
 * equals its MCODE. Children are visited whether or not their parent changed, so changes deep in
 * the tree are saved too.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Data.SqlClient;

using System.Windows;

namespace POS.ViewModel
{
    public class ItemCategoryMapping1ViewModel : DiscountSettingViewModel
    {
        protected override void UpdateProduct(Product mi, SqlCommand cmdsave)
        {
                        
            if (mi.RowChanged > 0)
            {
                cmdsave.CommandText = @"UPDATE MENUITEM SET MCAT1 = @MCAT1 WHERE MCODE = @MCODE OR PARENT = @MCODE OR MGROUP=@MCODE";
                cmdsave.Parameters.AddWithValue("@MCAT1", mi.MCAT1);
                cmdsave.Parameters.AddWithValue("@MCODE", mi.MCODE);
                cmdsave.ExecuteNonQuery();
                // Cleared because the command is reused for every node in the recursion.
                cmdsave.Parameters.Clear();


            }
            foreach (Product subItem in mi.Children)
            {
                this.UpdateProduct(subItem, cmdsave);
                
            }
        }
        protected override void NewNode_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MCAT1")
            {
                (sender as Product).RowChanged = 1;
                
            }
        }
    }
}
