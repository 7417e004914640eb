/*
 * Edits the yield sub-items of a product, starting from a single "Default" row at yield 100. The
 * yield property is an entry buffer bound to the form. AddSubItem validates it, appends a copy to
 * SubItemList and resets it. RemoveSubItem moves a row back into the buffer for re-editing.
 * LoadYieldInfo replaces the whole list with the rows stored for a product code.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace POS.ViewModel
{
    public class YieldLossViewModel : BaseViewModel
    {
        #region "Variable"
        private YieldDetail _yield;
        private ObservableCollection<YieldDetail> _SubItemList;
        private YieldDetail _SelectedSubItem;
        /// <summary>
        /// Holds the rows last loaded from the store; the grid works on SubItemList, which starts
        /// as a copy of it.
        /// </summary>
        private List<YieldDetail> _yieldList;
        #endregion

        #region "Property"
        public YieldDetail yield
        {
            get { return _yield; }
            set
            {
                _yield = value;
                OnPropertyChanged("yield");
            }
        }

        public RelayCommand AddSubItemCommand
        {
            get
            {
                return new RelayCommand(AddSubItem);
            }
        }

        public ObservableCollection<YieldDetail> SubItemList
        {
            get
            {
                return _SubItemList;
            }
            set
            {
                _SubItemList = value;
                OnPropertyChanged("SubItemList");
            }
        }

        public YieldDetail SelectedSubItem
        {
            get
            {
                return _SelectedSubItem;
            }
            set
            {
                _SelectedSubItem = value;
                OnPropertyChanged("SelectedSubItem");
            }
        }

        public RelayCommand RemoveSubItemCommand
        {
            get
            {
                return new RelayCommand(RemoveSubItem);
            }
        }

        #endregion

        #region "Constructor"
        public YieldLossViewModel()
        {
            yield = new YieldDetail();
            SubItemList = new ObservableCollection<YieldDetail>();

            // The seeded Default row is what AddSubItem and RemoveSubItem guard against re-adding
            // or removing.
            SubItemList.Add(new YieldDetail()
            {
                SubItem = "Default",
                Yield = 100
            });
            _yieldList = new List<YieldDetail>();
        }
        #endregion

        #region "Functions"
        private void AddSubItem(object obj)
        {
            // Checks run in order: name missing, then a yield of zero or below, then the reserved
            // name.
            if (string.IsNullOrEmpty(yield.SubItem))
            {
                MessageBox.Show("Please enter Sub Item.", "Yield Loss Detail", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else if (!string.IsNullOrEmpty(yield.SubItem) && yield.Yield <= 0)
            {
                MessageBox.Show("Value of Yield must not be less than zero.", "Yield Loss Detail", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else if (yield.SubItem.Equals("Default", StringComparison.CurrentCultureIgnoreCase))
            {
                MessageBox.Show("Sub Item with Default Yield already exists.", "Yield Loss Detail", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // A new object is added rather than the buffer, so replacing the buffer below leaves
            // the added row intact.
            SubItemList.Add(new YieldDetail
            {
                SubItem = yield.SubItem,
                Yield = yield.Yield
            });
            yield = new YieldDetail();
        }
        /// <summary>
        /// Being async void, the caller cannot await it, so every failure is caught here and shown
        /// in a message box.
        /// </summary>
        public async void LoadYieldInfo(string MCODE)
        {
            try
            {
                var result = await new ProductSaveAndUpdate { ConnString = GlobalClass.TConnectionString }.GetProductYieldByMCode(MCODE);
                // On a non-ok status, result carries a message rather than rows, and its text is
                // shown.
                if (result.status == "ok")
                {
                    // If result is not a YieldDetail sequence, the as cast yields null and the
                    // List constructor throws, which the catch below reports.
                    _yieldList = new List<YieldDetail>(result.result as IEnumerable<YieldDetail>);
                    // The loaded rows replace the seeded Default row entirely.
                    SubItemList = new ObservableCollection<YieldDetail>(_yieldList);
                }
                else
                {
                    MessageBox.Show(result.result.ToString(), "Product Master", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Product Master", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void RemoveSubItem(object obj)
        {
            // The parameter is the row to remove; it shadows the property, hence this.yield below.
            var yield = obj as YieldDetail;
            // The Default row cannot be removed; any other row overwrites whatever was in the
            // entry form, so it can be edited and added again.
            if (!yield.SubItem.Equals("Default", StringComparison.CurrentCultureIgnoreCase))
            {
                this.yield.SubItem = yield.SubItem;
                this.yield.Yield = yield.Yield;
                SubItemList.Remove(yield);
            }
        }
        #endregion
    }

}
