/*
 * Backs a scheme-discount editing screen: it loads categories, schedules, divisions and menu items
 * through a SchemeSaveAndUpdateDAL and turns the user's choices into one saved discount scheme. A
 * scheme is either group based ("mgroup" or "parent"), built from SelectedByMGroupList, or item
 * based ("item"), where the rows come from the nested ItemDiscount view model. Choosing a row in
 * the table raises SelectedTableItem, and that reloads the form through
 * LoadScDiscountDataFromTable. NewMethod or EditMethod sets MODE, which SaveScheme reads to decide
 * whether to take a fresh scheme id or keep the loaded one. The field discounttype picks the save
 * branch; its "notmgroup" value is rejected.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Syncfusion.Windows.Tools.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
namespace POS.ViewModel.Configuration
{
    class SchemeDiscountViewModel : SchemeViewModel
    {
        /// <summary>
        /// Data access object used for every load and save here; the constructor creates it with
        /// the global connection string.
        /// </summary>
        private SchemeSaveAndUpdateDAL ssu;
        private ObservableCollection<dynamic> _CategoryList;
        /// <summary>
        /// Category entries are dynamic; the code reads only their code member, and the first
        /// entry's code is the default selection.
        /// </summary>
        public ObservableCollection<dynamic> CategoryList
        {
            get
            {
                return _CategoryList;
            }
            set
            {
                _CategoryList = value; OnPropertyChanged("CategoryList");
            }
        }

        #region SaleDiscountProperties
       
       
        private ObservableCollection<TDivision> _DivisionList;
        /// <summary>
        /// Filled lazily on first read with a copy of the shared static division list, so edits to
        /// this collection do not touch the static one.
        /// </summary>
        public ObservableCollection<TDivision> DivisionList
        {
            get
            {
                if (_DivisionList == null)
                {
                    _DivisionList = new ObservableCollection<TDivision>(StaticCollection.DivisionList);
                }

                return _DivisionList;
            }
            set { _DivisionList = value; OnPropertyChanged("DivisionList"); }
        }
        private ObservableCollection<TDivision> _SelectedDivisionList;
        public ObservableCollection<TDivision> SelectedDivisionList
        {
            get { return _SelectedDivisionList; }
            set
            { _SelectedDivisionList = value; OnPropertyChanged("SelectedDivisionList"); }
        }
        private ObservableCollection<TMenuitem> _MenuItemList;
        public ObservableCollection<TMenuitem> MenuItemList
        {
            get
            {
                return _MenuItemList;
            }
            set
            {
                _MenuItemList = value; OnPropertyChanged("MenuItemList");
            }
        }
        public ObservableCollection<Product> _omenuitemlist;
        public ObservableCollection<Product> oMenuitemlist
        {
            get
            {
                return _omenuitemlist;
            }
            set
            {
                _omenuitemlist = value; OnPropertyChanged("oMenuitemlist");
            }
        }
        #endregion
        private string _Discount_Name;
        /// <summary>
        /// Setting the name also pushes it into ItemDiscount through DiscountName, so both view
        /// models keep the same scheme name.
        /// </summary>
        public string Discount_Name
        {
            get
            {
                return _Discount_Name;
            }

            set
            {
                _Discount_Name = value; OnPropertyChanged("Discount_Name");
                DiscountName();
            }
        }
        private string _MODE;
        /// <summary>
        /// Holds "NEW" or "EDIT"; SaveScheme leaves the scheme id and schedule id at 0 for any
        /// other value.
        /// </summary>
        public string MODE
        {
            get
            {
                return _MODE;
            }
            set
            {
                _MODE = value; OnPropertyChanged("MODE");
            }
        }
        /// <summary>
        /// Order matters here: the DAL must exist before the lists are loaded, and CategoryList[0]
        /// throws if the category query returns no rows.
        /// </summary>
        public SchemeDiscountViewModel()
        {

            ssu = new SchemeSaveAndUpdateDAL
            {
               
                ConnString =GlobalClass.TConnectionString
            };
            ItemDiscount = new DiscountSettingWithAmountViewModel();

            CategoryList = ssu.GetCategroyList();
            SelectedSchemeDiscountCategory = CategoryList[0].code;
            Discount_Rate = new TDiscount_Rate();


            var list = ssu.getAllScheduleList();
            // A null schedule result becomes an empty collection, so later FirstOrDefault lookups
            // on ScheduleList still work.
            if (list != null)
            {
                ScheduleList = new ObservableCollection<Schedule>(list);
            }
            else
            {
                ScheduleList = new ObservableCollection<Schedule>();
            }


            ComboBoxAdv cc = new ComboBoxAdv();

            MenuItemList = new ObservableCollection<TMenuitem>();
            MenuItemList = new ObservableCollection<TMenuitem>(ssu.getAllMenuList());
            // The handler is attached last, so property changes made while the constructor runs do
            // not trigger a table reload.
            this.PropertyChanged += SchemeDiscountViewModel_PropertyChanged;

        }
        /// <summary>
        /// Reacts only to a non-null SelectedTableItem, so clearing the selection does not reload
        /// or reset the form.
        /// </summary>
        void SchemeDiscountViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedTableItem" && SelectedTableItem != null)
            {
                LoadScDiscountDataFromTable(SelectedTableItem);
            }
        }

        /// <summary>
        /// Always returns null; it does nothing while the discount type is "notmgroup", and loads
        /// the tree for any value other than "item".
        /// </summary>
        public string LoadSchemeDiscount(string value)
        {
            if (discounttype == "notmgroup") { return null; }
            if (value != "item")
            {

               
                LoadTree(value);
              
            }
            return null;
        }
        public string DiscountName()
        {
            ItemDiscount.Discount_Name(Discount_Name);
            return null;
        }
        /// <summary>
        /// The form is reset and the action set before the row is applied, so leftover values from
        /// an earlier scheme are not mixed into the loaded one. Any exception is shown in a message
        /// box and the load stops where it failed.
        /// </summary>
        private void LoadScDiscountDataFromTable(TDiscount_Rate value)
        {

            try
            {
                ExecuteUndo(null);
                SetAction(ButtonAction.Delete);
                Discount_Rate = value;
                // A division is selected when its INITIAL equals an entry of the comma-joined
                // DIVISIONS text. A null DIVISIONS is treated as empty, so nothing is selected.
                SelectedDivisionList = new ObservableCollection<TDivision>(StaticCollection.DivisionList.Where(i => (value.DIVISIONS ?? "").Split(',').Contains(i.INITIAL)));

               
                // ScheduleID is compared as text, so the schedule must match its string form
                // exactly; no match leaves SelectedDiscount null, and saving then asks for a
                // schedule.
                SelectedDiscount = ScheduleList.FirstOrDefault(x => x.ScheduleId == value.ScheduleID.ToString());

                var p = ssu.getScheme_MgroupParent(value.DisID);
                SelectedSchemeDiscountCategory = ssu.getSelectedCategroy(value.DisID);
                // The category is set before this check, so a scheme with no group parent still
                // shows its category but loads no items.
                if (p == null)
                {
                    return;
                }
                else if (value.DiscountType == "mgroup" || value.DiscountType == "parent")
                {
                    MenuItemList = new ObservableCollection<TMenuitem>(ssu.getAllMenuList());

                    // Only menu rows of type "G" tied to this scheme id become selected group
                    // entries; discounttype is set inside the loop, so it stays unchanged when no
                    // row matches.
                    foreach (var item2 in MenuItemList.Where(x => x.SCHEME_E == value.DisID && x.TYPE == "G"))
                    {

                        Product i = new Product();
                        i.MCODE = item2.MCODE;
                        i.DiscountNodeRATE = item2.DISRATE;
                        i.DiscountNodeAMOUNT = item2.DISAMOUNT;
                        VATFOR_DISCOUNT = 0;
                        i.DESCA = item2.DESCA;
                        discounttype = value.DiscountType;
                        SelectedByMGroupList.Add(i);
                    }

                    // Marks the icon on each tree node whose NodeID matches a loaded group entry,
                    // so the tree shows what the scheme already covers.
                    foreach (ITreeNode it in AddTreeList)
                    {
                        foreach (var item in SelectedByMGroupList.Where(x => x.NodeID == it.NodeID))
                        {

                            (it as Product).SelectedIcon = true;
                        }
                    }
                }
                else
                {

                    // Item schemes restore the saved menu group and run the item search only when
                    // that group still exists in MGroupList.
                    ItemDiscount.SelectedMGroup = ItemDiscount.MGroupList.FirstOrDefault(x => x.MCODE == value.DiscountItem_Mgroup);
                    if(ItemDiscount.SelectedMGroup != null)
                    { ItemDiscount.ExecuteSearch(null); }
                    discounttype = "item";



                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        public override void EditMethod(object obj)
        {
            DataGridEnabled = false;
            MODE = "EDIT";
        }

        #region SaveMethod



        /// <summary>
        /// Wraps SaveScheme so that any error escaping it shows a message with a "SaveMethod - "
        /// prefix.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            try
            {
                SaveScheme();
            }
            catch (Exception ss)
            {
                MessageBox.Show("SaveMethod - " + ss.Message);
            }
        }

        /// <summary>
        /// Returns false on every path, success included, so callers cannot use the result to tell
        /// a save from a failure.
        /// </summary>
        internal bool SaveScheme()
        {

            try
            {


                // A null name stops the save, but an empty string passes this check.
                if (Discount_Rate.SchemeName == null)
                {

                    MessageBox.Show("Please give name first");
                    return false;
                }
                if (SelectedDiscount == null)
                {
                    MessageBox.Show("Please select the schedule");
                    return false;
                }

               
                int DISID = 0;
                int DISIDNEW = 0;
                int ScheduleID = 0;
                // NEW asks the DAL for a new scheme id; EDIT reuses the id of the loaded row.
                if (MODE == "NEW")
                {

                    DISID = ssu.getSchemeId();
                    ScheduleID = Convert.ToInt32(SelectedDiscount.ScheduleId);
                }
                else if (MODE == "EDIT")
                {
                    ScheduleID = Convert.ToInt32(SelectedDiscount.ScheduleId);
                    DISID = Discount_Rate.DisID;
                }
               
                TDiscount_Rate Scheme_Dicount_Rate = new TDiscount_Rate();
                TDiscount_Rate Discount_Rate_ = new TDiscount_Rate();

                ObservableCollection<TMenuitem> Item_rate_Tables = new ObservableCollection<TMenuitem>();
                TMenuitem IRT = new TMenuitem();
                bool isFromMgroup = false;
                bool isMgroup = true;
                string DIVISIONCODES = "";
                // Joins division initials with commas and removes the trailing comma; for example,
                // divisions "A" and "B" give "A,B," and then "A,B". No selected divisions gives an
                // empty string.
                foreach (var g in SelectedDivisionList)
                {
                    DIVISIONCODES += g.INITIAL + ",";
                }
                DIVISIONCODES = DIVISIONCODES.Length > 0 ? DIVISIONCODES.Remove(DIVISIONCODES.Length - 1) : "";

                // The group branch saves one header row plus one menu row per selected group
                // entry, each stamped with the scheme id and the selected category.
                if (discounttype == "mgroup" || discounttype == "parent")
                {
                    Scheme_Dicount_Rate = new TDiscount_Rate
                    {
                        DisID = DISID,
                        SchemeName = Discount_Rate.SchemeName,                
                        ScheduleID = ScheduleID,        
                        isIndividual = 1,
                        DIVISIONS = DIVISIONCODES,
                        VAT = VATFOR_DISCOUNT,
                        DiscountType = discounttype,
                      
                        Mgroup = SelectedSchemeDiscountCategory,
                        SchemeType="SchemeDiscount"
                    };

                    foreach (var item in SelectedByMGroupList)
                    {
                        var item2 = new TMenuitem();
                        item2.MCODE = item.MCODE;
                        item2.DISRATE = item.DiscountNodeRATE;
                        item2.MCAT = SelectedSchemeDiscountCategory;
                        // A zero amount leaves DISAMOUNT unset; when the VAT flag is 1, a nonzero
                        // amount is divided by one plus GlobalSetting.VATRate before it is stored.
                        if (item.DiscountNodeAMOUNT != 0)
                        {
                            if (VATFOR_DISCOUNT == 1)
                            {
                                item2.DISAMOUNT = item.DiscountNodeAMOUNT / (1 + Convert.ToDecimal(GlobalSetting.VATRate));
                            }
                            else
                            {
                                item2.DISAMOUNT = item.DiscountNodeAMOUNT;
                            }
                        }
                        item2.SCHEME_E = DISID;
                        Item_rate_Tables.Add(item2);

                        if (ssu.getChildLst(item.MCODE).ToList() != null)
                        {

                            isMgroup = true;

                        }
                        else
                        { isMgroup = false; }
                        // After the loop, isFromMgroup is true only when at least one group entry
                        // was selected.
                        isFromMgroup = true;
                    }

                }
                else if (discounttype == "item")
                {


                    // MenuList is emptied first, so the count check below sees only what
                    // UpdateSchemeDisocunt adds during this save, one call for each row with
                    // RowChanged set to 1.
                    ItemDiscount.MenuList = new ObservableCollection<Product>();
                    foreach (var v in ItemDiscount.oMenuitemlist.Where(x => x.RowChanged == 1))
                    {
                       v.SCHEME_E = DISID;
                        ItemDiscount.UpdateSchemeDisocunt(v);
                    }


                    var ssu1 = ItemDiscount.ssu;
                   
                    if (ssu1 == null)
                    {
                        throw new Exception("ssu Save Class is not initialized");
                    }
                    if (ItemDiscount.MenuList.Count == 0)
                    {

                        throw new Exception("There is no item/itemlist changed to save");

                    }

                   
                    // The item settings are saved through ItemDiscount's own DAL before the scheme
                    // header is written, so a failure in the header save happens after these rows
                    // are already stored.
                    ssu1.SaveDiscountSetting(ItemDiscount.MenuList);


                    Scheme_Dicount_Rate = new TDiscount_Rate
                    {
                        DisID = DISID,
                        SchemeName = Discount_Rate.SchemeName,                        
                        ScheduleID = ScheduleID,                      
                        isIndividual = 1,                        
                        VAT = VATFOR_DISCOUNT,
                        DIVISIONS = DIVISIONCODES,
                        DiscountType = "item",                       
                        SchemeType = "SchemeDiscount",                       
                        Mgroup = SelectedSchemeDiscountCategory,
                        DiscountItem_Mgroup = ItemDiscount.SelectedMGroup.MCODE
                    };

                    isFromMgroup = false;
                    isMgroup = false;
                    // Item schemes pass no menu rows and send the scheme id in DISIDNEW instead.
                    Item_rate_Tables = null;
                    DISIDNEW = DISID;
                }
                else
                {
                    MessageBox.Show("Cannot find Discount-Type.");
                    return false;
                }
                // The category is set on the DAL just before the scheme save that follows.
                ssu.SetCategory(SelectedSchemeDiscountCategory);

                var result = ssu.SaveDiscountScheme(Scheme_Dicount_Rate, Item_rate_Tables, isFromMgroup, DISIDNEW, isMgroup, MODE);
                if (result.status == "ok")
                {
                    MessageBox.Show("Sale Discount Saved Sucessfully.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Information);


                    // After a successful save, UndoMethod clears the form and reloads the scheme
                    // table.
                    UndoMethod(null);
                    return false;
                }
                else
                {
                    MessageBox.Show(result.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

            }
            catch (Exception ss)
            {
                MessageBox.Show(ss.Message);
                return false;
            }

        }


        #endregion

        public string GetSelectedMCat()
        {
            return SelectedSchemeDiscountCategory;
        }

        /// <summary>
        /// Resets the form for a new scheme with the first category selected. DataGridEnabled ends
        /// up false, and discounttype is "notmgroup", so saving fails with "Cannot find
        /// Discount-Type" until a group or item type is chosen.
        /// </summary>
        public override void NewMethod(object obj)
        {

            SelectedSchemeDiscountCategory = CategoryList[0].code;

            CategoryFromDiscountSetting = CategoryList[0].code;
            Discount_Rate = new TDiscount_Rate();
            SelectedByMGroupList = new ObservableCollection<Product>();
            SelectedDivisionList = new ObservableCollection<TDivision>();

       
            discounttype = "notmgroup";
            DataGridEnabled = true;
            VATFOR_DISCOUNT = 0;
            DataGridEnabled = false;
            MODE = "NEW";

            TotalItem = 0;
            TotalAmt = 0;
        }

        /// <summary>
        /// Clears the selections and tree, and reloads categories and the scheme table from the
        /// DAL; a null table result leaves an empty table. MODE is not reset here.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            SelectedDiscount = null;
            CategoryList = ssu.GetCategroyList();
            Discount_Rate = new TDiscount_Rate();
            SelectedByMGroupList = new ObservableCollection<Product>();
            SelectedDivisionList = new ObservableCollection<TDivision>();
            AddTreeList = new ObservableCollection<ITreeNode>();

            TableList = new ObservableCollection<TDiscount_Rate>();
            var val = ssu.getAllDiscountSchemeTable();
            if (val != null)
            {
                TableList = new ObservableCollection<TDiscount_Rate>(val);
            }
           
          
            discounttype = "notmgroup";
            DataGridEnabled = true;
            VATFOR_DISCOUNT = 0;
            return false;
        }
        /// <summary>
        /// Schemes are never deleted from this screen; the user only sees a message that they
        /// expire.
        /// </summary>
        public override void DeleteMethod(object obj)
        {
            MessageBox.Show("Sorry you cannot delete discount. It only gets expired");
        }
    }
}
