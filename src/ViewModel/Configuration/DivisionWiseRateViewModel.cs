/*
 * Builds a list of per-division rate changes for menu items and saves it. Choosing an item from
 * ItemsList, or finding one by barcode, runs ExecuteItemCodeDetails. That method fills
 * DivisionWiseRateObj with the item's code, name, unit and MRP, plus any rate already stored for
 * the current Division. The user enters a new rate, ExecuteAdd validates the entry and appends it
 * to DivisionWiseRateList, and EditMethod moves a grid row back into the entry object. SaveMethod
 * maps every row to a DivisionWiseRate with NewRate as Rate_A, hands the rows to
 * DivisionWiseRateDataAccess, and resets the screen on success.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Library;
using POS.Models;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using ImsPosLibrary.ViewModels;
using Syncfusion.Data.Extensions;
using System.Collections.Generic;

namespace POS.ViewModel.Configuration
{
    public class DivisionWiseRateViewModel : BaseViewModel
    {
        #region Properties     

        DivisionWiseRateDto _DivisionWiseRateObj;
        public DivisionWiseRateDto DivisionWiseRateObj
        {
            get { return _DivisionWiseRateObj; }
            set
            {
                _DivisionWiseRateObj = value;
                OnPropertyChanged(nameof(DivisionWiseRateObj));
            }
        }

        /// <summary>
        /// The grid row that EditMethod pulls back into the entry object.
        /// </summary>
        DivisionWiseRateDto _SelectedGridRow;
        public DivisionWiseRateDto SelectedGridRow
        {
            get { return _SelectedGridRow; }
            set
            {
                _SelectedGridRow = value;
                OnPropertyChanged(nameof(SelectedGridRow));
            }
        }

        ObservableCollection<DivisionWiseRateDto> _DivisionWiseRateList;
        public ObservableCollection<DivisionWiseRateDto> DivisionWiseRateList
        {
            get { return _DivisionWiseRateList; }
            set
            {
                _DivisionWiseRateList = value;
                OnPropertyChanged(nameof(DivisionWiseRateList));
            }
        }

        Product _MenuItem;
        public Product MenuItem
        {
            get { return _MenuItem; }
            set
            {
                _MenuItem = value;
                OnPropertyChanged(nameof(MenuItem));
            }
        }

        /// <summary>
        /// Rate already stored for the item and division, as returned by GetRateFromDivisionWise;
        /// null when there is none.
        /// </summary>
        DivisionWiseRate _DivisionWiseRate;
        public DivisionWiseRate DivisionWiseRate
        {
            get { return _DivisionWiseRate; }
            set
            {
                _DivisionWiseRate = value;
                OnPropertyChanged(nameof(DivisionWiseRate));
            }
        }

        decimal _NewRate;
        public decimal NewRate
        {
            get { return _NewRate; }
            set
            {
                _NewRate = value;
                OnPropertyChanged(nameof(NewRate));
            }
        }


        TDivision _Division;
        public TDivision Division
        {
            get { return _Division; }
            set
            {
                _Division = value;
                OnPropertyChanged(nameof(Division));
            }
        }

        /// <summary>
        /// ItemsList is backed by _MenuList and is loaded once, in the constructor.
        /// </summary>
        ObservableCollection<Product> _MenuList;
        public ObservableCollection<Product> ItemsList
        {
            get { return _MenuList; }
            set
            {
                _MenuList = value;
                OnPropertyChanged(nameof(ItemsList));
            }
        }

        Product _SELECTEDMENUITEM;
        public Product SELECTEDMENUITEM
        {
            get { return _SELECTEDMENUITEM; }
            set
            {
                _SELECTEDMENUITEM = value;
                OnPropertyChanged(nameof(SELECTEDMENUITEM));
                // Every assignment runs OnSelectedMenuItemChanged, including null. That method
                // skips items without a MENUCODE, so clearing the selection shows no warning.
                OnSelectedMenuItemChanged();
            }
        }

        public string _BARCODE;
        public string BARCODE
        {
            get => _BARCODE;
            set
            {
                _BARCODE = value;
                OnPropertyChanged(nameof(BARCODE));
                // GetProductFromBarcode can set BARCODE back to null. This null check stops that
                // assignment from starting another lookup.
                if (value != null)
                    GetProductFromBarcode(value);
            }
        }

        public DivisionWiseRateDataAccess DivisionWiseRateDataAccess;
        public RelayCommand ItemCodeEnterCommand { get; set; }
        public RelayCommand EditGridRowCommand { get; set; }
        #endregion

        #region Constructor
        public DivisionWiseRateViewModel()
        {
            DivisionWiseRateDataAccess = new DivisionWiseRateDataAccess();


            DivisionWiseRateList = new ObservableCollection<DivisionWiseRateDto>();
            AddCommand = new RelayCommand(ExecuteAdd);
            ItemCodeEnterCommand = new RelayCommand(ExecuteItemCodeDetails);
            EditGridRowCommand = new RelayCommand(EditMethod);

            ItemsList = DivisionWiseRateDataAccess.GetMenuItems();
        }

        #endregion

        #region Functions

        private void OnSelectedMenuItemChanged()
        {
            if (SELECTEDMENUITEM != null && !string.IsNullOrEmpty(SELECTEDMENUITEM?.MENUCODE))
                ExecuteItemCodeDetails(null);
        }
        public override void NewMethod(object obj)
        {
            // Picks the division whose INITIAL equals GlobalClass.DIVISION; First throws if
            // DivisionList has no such entry. ExecuteItemCodeDetails reads Division.INITIAL, so a
            // division must be set here or by the user before an item is chosen.
            Division = DivisionList.First(x => x.INITIAL == GlobalClass.DIVISION);
            OnPropertyChanged(nameof(Division));
        }

        private void ExecuteItemCodeDetails(object obj)
        {
            // The entry object is replaced first, so even the warning path below leaves an empty
            // entry instead of the previous item's data.
            DivisionWiseRateObj = new DivisionWiseRateDto();

            // The command path can reach this with nothing selected.
            if (string.IsNullOrEmpty(SELECTEDMENUITEM?.MENUCODE))
            {
                MessageBox.Show("Please enter Item code!", "DivisionWiseRate", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            MenuItem = new Product(SELECTEDMENUITEM.MCODE, true);

            if (MenuItem == null)
            {
                return;
            }

            DivisionWiseRate = DivisionWiseRateDataAccess.GetRateFromDivisionWise(MenuItem.MCODE, Division.INITIAL);
            if (DivisionWiseRate != null)
            {
                // When no stored rate exists, DivRate keeps its default value.
                DivisionWiseRateObj.DivRate = DivisionWiseRate.Rate_A;
            }

            DivisionWiseRateObj.Division = Division.INITIAL;
            DivisionWiseRateObj.DivisionItem = Division;
            DivisionWiseRateObj.MCode = MenuItem.MCODE;
            DivisionWiseRateObj.ItemCode = SELECTEDMENUITEM.MENUCODE;
            // Mrp is the item's own RATE_A, shown beside the division rate.
            DivisionWiseRateObj.Mrp = MenuItem.RATE_A;
            DivisionWiseRateObj.ItemName = MenuItem.DESCA;
            DivisionWiseRateObj.Unit = MenuItem.BASEUNIT;

            OnPropertyChanged(nameof(DivisionWiseRateObj));
        }

        public override async void SaveMethod(object obj)
        {
            // Each row becomes a DivisionWiseRate keyed by MCode and the row's division INITIAL,
            // with the typed NewRate saved as Rate_A. Select is lazy, so the mapping runs when
            // Save enumerates it.
            var DivisionWiseRateList_ = DivisionWiseRateList.Select(x => new DivisionWiseRate()
            {
                MCode = x.MCode,
                Division = x.DivisionItem.INITIAL,
                Rate_A = x.NewRate,
                Unit = x.Unit,
            });

            var result = await DivisionWiseRateDataAccess.Save(DivisionWiseRateList_);
            // On success the entry and grid are replaced and ExecuteUndo runs. Otherwise the
            // returned result text is shown and the rows stay for another attempt.
            if (result.status == "ok")
            {
                DivisionWiseRateObj = new DivisionWiseRateDto();
                DivisionWiseRateList = new ObservableCollection<DivisionWiseRateDto>();
                ExecuteUndo(null);
                MessageBox.Show("Rate Saved Sucessfully!", "DivisionWiseRate", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show(result.result?.ToString(), "Division Wise Rate", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        public override bool UndoMethod(object obj)
        {
            SELECTEDMENUITEM = null;
            DivisionWiseRateObj = new DivisionWiseRateDto();
            DivisionWiseRateList = new ObservableCollection<DivisionWiseRateDto>();

            // Moves focus back to the item code control for the next entry.
            FocusedElement = (short)ControlNames.ItemCode;

            return false;
        }

        private void ExecuteAdd(object obj)
        {
            if (!ValidateData()) return;
            // The entry object itself is added, not a copy, so the grid row and the entry are the
            // same instance.
            DivisionWiseRateList.Add(DivisionWiseRateObj);

            int Count = 0;
            // Serial numbers are rewritten as 1..n in list order on every add. For example, after
            // EditMethod removes row 2 of 3, the next add numbers the two remaining rows and the
            // new one 1, 2, 3.
            DivisionWiseRateList.ForEach(x => x.SNO = ++Count);
            OnPropertyChanged(nameof(DivisionWiseRateList));

            // With the entry cleared, another Add made without choosing an item fails the first
            // check in ValidateData. Setting SELECTEDMENUITEM to null does not reload any details.
            DivisionWiseRateObj = null;
            SELECTEDMENUITEM = null;
        }

        public override void EditMethod(object obj)
        {
            DivisionWiseRateObj = new DivisionWiseRateDto();
            DivisionWiseRateObj = SelectedGridRow;
            OnPropertyChanged(nameof(DivisionWiseRateObj));

            // The other rows keep their SNO until the next ExecuteAdd renumbers them.
            DivisionWiseRateList.Remove(DivisionWiseRateObj);
        }

        private bool ValidateData()
        {
            if (DivisionWiseRateObj == null)
            {
                MessageBox.Show("Please enter item code!", "DivisionWiseRate", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(DivisionWiseRateObj.Division))
            {
                MessageBox.Show("Please select Division!", "DivisionWiseRate", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            // Any rate below 1 is rejected, including 0 and fractions such as 0.5.
            if (DivisionWiseRateObj.NewRate < 1)
            {
                MessageBox.Show("Please select New rate!", "DivisionWiseRate", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(DivisionWiseRateObj.ItemCode))
            {
                MessageBox.Show("Item code is empty!", "DivisionWiseRate", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            return true;
        }

        protected override void ExecuteImport(object obj)
        {
            // Import runs only while the screen is in New mode.
            if (_action != ButtonAction.New)
            {
                MessageBox.Show("Please, Click New To Import.", "Opening Stock Entry", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            ConvertDataTableToObsCollection(CsvToDataTable.getExcelDataToDataTable());
        }

        private void ConvertDataTableToObsCollection(DataTable _dataTable)
        {
            if (_dataTable == null) return;

            DataColumnCollection dcc = _dataTable.Columns;

            // The sheet must have an ITEMCODE column or a BARCODE column. A null table returns
            // earlier, without a message.
            if (!dcc.Contains("ITEMCODE") && !dcc.Contains("BARCODE"))
            {
                MessageBox.Show("Invalid Import Format", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        public virtual void GetProductFromBarcode(string value)
        {
            var bcodebase = new BarcodePopUpBase(value);
            if (bcodebase.SelectedBcode != null)
            {
                // The item must be in ProductList, but the selection is taken from ItemsList. If
                // ItemsList lacks the item, FirstOrDefault gives null and no details load.
                if (ProductList.Any(i => i.MCODE == bcodebase.SelectedBcode.MCODE))
                {
                    SELECTEDMENUITEM = ItemsList.FirstOrDefault(x => x.MCODE == bcodebase.SelectedBcode.MCODE);
                }
                else
                {
                    MessageBox.Show("The Item with this Barcode is not in the List");
                    BARCODE = null;
                    SELECTEDMENUITEM = null;
                }
            }
            else
            {
                // When no SelectedBcode results, both the barcode and the selection are cleared.
                BARCODE = null;
                SELECTEDMENUITEM = null;
            }
        }
        #endregion
    }
}
