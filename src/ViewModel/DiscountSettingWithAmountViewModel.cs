/*
 * Adapts the discount-setting product tree to discount mode, rate and amount. Edits to those three
 * properties mark a node changed, and UpdateProduct then writes them to MENUITEM through one
 * shared command. Two further recursive helpers copy tree nodes into fresh Product objects in
 * MenuList. UpdateSchemeDisocunt copies only the changed branches. UpdatSchemeMember copies every
 * node, puts DISRATE into the first scheme slot that is set, and saves each copy.
 */
using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Data.SqlClient;
using System.Windows;

using System.Collections.ObjectModel;
using ImsPosLibrary.Helpers;

namespace POS.ViewModel
{
    public class DiscountSettingWithAmountViewModel : DiscountSettingViewModel
    {
        ObservableCollection<Product> _MenuList;
        /// <summary>
        /// Children are visited only inside a changed node, so this walk stops at the first
        /// unchanged node of each branch.
        /// </summary>
        protected override void UpdateProduct(Product mi, SqlCommand cmdsave)
        {
            if (mi.RowChanged > 0)
            {
                // One statement updates the node and every row whose PARENT or MGROUP equals its
                // MCODE. For example, saving group G with DISRATE 10 writes 10 to G and to all
                // rows under it, before the recursion reaches the child nodes.
                cmdsave.CommandText = @"UPDATE MENUITEM SET DISMODE= @DISMODE,DISRATE=@DISRATE,DISAMOUNT=@DISAMOUNT WHERE MCODE = @MCODE OR PARENT = @MCODE OR MGROUP=@MCODE";
                cmdsave.Parameters.AddWithValue("@DISMODE", mi.DISMODE);
                cmdsave.Parameters.AddWithValue("@DISRATE", mi.DISRATE);
                cmdsave.Parameters.AddWithValue("@DISAMOUNT", mi.DISAMOUNT);
                cmdsave.Parameters.AddWithValue("@MCODE", mi.MCODE);
                cmdsave.ExecuteNonQuery();
                // The same command is reused for every recursive call, so its parameters are
                // cleared to prevent a duplicate @MCODE on the next execution.
                cmdsave.Parameters.Clear();

                foreach (Product subItem in mi.Children)
                {
                    this.UpdateProduct(subItem, cmdsave);
                }
            }
        }
        public ObservableCollection<Product> MenuList
        {
            get { return _MenuList; }
            set
            {
                _MenuList = value;
                OnPropertyChanged("MenuList");
            }
        }
        /// <summary>
        /// Collects copies of changed nodes (MCODE, discount fields and SCHEME_E) into MenuList
        /// without writing to the database. It recurses only into changed nodes and returns false
        /// on both paths.
        /// </summary>
        public bool UpdateSchemeDisocunt (Product mi)
        {
            // MenuList is created on first use and is never cleared here, so repeated calls append
            // to it.
            if (MenuList == null) { MenuList = new ObservableCollection<Product>(); }
            if (mi.RowChanged > 0)
            {
                Product menuItems = new Product();
                menuItems.MCODE = mi.MCODE;
                menuItems.DISMODE = mi.DISMODE;
                menuItems.DISRATE = mi.DISRATE;
                menuItems.DISAMOUNT = mi.DISAMOUNT;
                menuItems.SCHEME_E = mi.SCHEME_E;
                MenuList.Add(menuItems);
                foreach (Product subItem in mi.Children)
                {
                    this.UpdateSchemeDisocunt(subItem);
                }
                return false;
            }
            
                return false;

        }


        /// <summary>
        /// Copies the node and every child into MenuList whether edited or not, and saves each
        /// row with its own scheme slot.
        /// </summary>
        public bool UpdatSchemeMember(Product mi )
        {
            // "Scheme" remains the label when none of SCHEME_A to SCHEME_D is non-zero. In that
            // case no scheme slot receives DISRATE.
            string Missings = "Scheme";
            if (MenuList == null) { MenuList = new ObservableCollection<Product>(); }
            Product menuItems = new Product();
            menuItems.MCODE = mi.MCODE;
            menuItems.DISMODE = mi.DISMODE;
            // Slots are tested in the order A, B, C, D, and only the first non-zero one is used.
            // For example, with SCHEME_A = 0 and SCHEME_B = 5, the copy's SCHEME_B takes DISRATE
            // and the label is "Scheme_B".
            if(mi.SCHEME_A != 0)
            {
                menuItems.SCHEME_A = mi.DISRATE;
                Missings = "Scheme_A";
            }
            else if(mi.SCHEME_B != 0)
            {
                menuItems.SCHEME_B = mi.DISRATE;
                Missings = "Scheme_B";
            }
            else if (mi.SCHEME_C != 0)
            {
                menuItems.SCHEME_C = mi.DISRATE;
                Missings = "Scheme_C";
            }
            else if (mi.SCHEME_D != 0)
            {
                menuItems.SCHEME_D = mi.DISRATE;
                Missings = "Scheme_D";
            }
            menuItems.SCHEME_E = mi.SCHEME_E;
            MenuList.Add(menuItems);
            foreach (Product subItem in mi.Children)
            {
                this.UpdatSchemeMember(subItem );

            }
            // Each recursive call also reaches this save, so a parent saves after all its
            // descendants; each call saves only its own row, with its own label, while MenuList
            // keeps growing.
            ssu.SaveSchemeMember(new ObservableCollection<Product> { menuItems }, Missings  );

            return false;

        }
        protected override void NewNode_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DISMODE" || e.PropertyName == "DISRATE" || e.PropertyName == "DISAMOUNT")
            {
                (sender as Product).RowChanged = 1;
            }
        }
    }
}
