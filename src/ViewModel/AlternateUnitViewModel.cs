/*
 * Edits the alternate units of one product, each with a unit name, a conversion factor and rate
 * fields. CurAltUnit backs the entry form: Add copies it into a new AlternateUnit in
 * AlternateUnits and then clears the form, and each command's Can_ check decides when the command
 * is enabled. Edit and Delete share one handler. For Edit it loads the selected row into the form,
 * records whether that unit has transactions, and removes the row so it can be added again once
 * changed. GlobalSetting.AltRateByDiscount decides which rate columns are shown and whether RATE
 * is required.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace POS.ViewModel
{
    public class AlternateUnitViewModel : BaseViewModel
    {
        private ObservableCollection<AlternateUnit> _AlternateUnits;
        private AlternateUnit _SelectedItem;
        private AlternateUnit _SelectionForDeleteItem;
        private AlternateUnit _CurAltUnit;
        private string _BASEUNIT;

        #region Properties

        public string BASEUNIT
        {
            get { return _BASEUNIT; }
            set { _BASEUNIT = value; OnPropertyChanged("BASEUNIT"); }
        }
        public AlternateUnit CurAltUnit
        {
            get { return _CurAltUnit; }
            set { _CurAltUnit = value; OnPropertyChanged("CurAltUnit"); }
        }

        public ObservableCollection<AlternateUnit> AlternateUnits
        {
            get { return _AlternateUnits; }
            set
            {
                _AlternateUnits = value;
                OnPropertyChanged("AlternateUnits");
            }
        }
        public AlternateUnit SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                _SelectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        public AlternateUnit SelectionForDeleteItem
        {
            get { return _SelectionForDeleteItem; }
            set
            {
                _SelectionForDeleteItem = value;
                OnPropertyChanged("SelectionForDeleteItem");
            }
        }

        /// <summary>
        /// OldSrateVisible and NewSrateVisible are always opposite: the first is shown when
        /// AltRateByDiscount is off, the second when it is on.
        /// </summary>
        public Visibility OldSrateVisible
        {
            get
            {
                if (!GlobalSetting.AltRateByDiscount)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }

            }
        }
        public Visibility NewSrateVisible
        {
            get
            {
                if (!GlobalSetting.AltRateByDiscount)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }

            }
        }

        public RelayCommand AddAltUnitCommand { get; set; }
        public RelayCommand DeleteAltUnitCommand { get; set; }
        public RelayCommand EditAltUnitCommand { get; set; }

        #endregion


        /// <summary>
        /// Leaves BASEUNIT null and starts with no units.
        /// </summary>
        public AlternateUnitViewModel()
        {
            CurAltUnit = new AlternateUnit();
            AlternateUnits = new ObservableCollection<AlternateUnit>();
            AddAltUnitCommand = new RelayCommand(AddAltUnit, Can_ExecuteAdd);
            // Edit also runs DeleteAltUnit; that handler tells the two commands apart by a
            // parameter of "Edit".
            EditAltUnitCommand = new RelayCommand(DeleteAltUnit, Can_EditExecute);
            DeleteAltUnitCommand = new RelayCommand(DeleteAltUnit, Can_DelExecute);
        }
        public AlternateUnitViewModel(string code, string unit)
        {
            try
            {
                BASEUNIT = unit;
                CurAltUnit = new AlternateUnit();
                AddAltUnitCommand = new RelayCommand(AddAltUnit, Can_ExecuteAdd);
                EditAltUnitCommand = new RelayCommand(DeleteAltUnit, Can_EditExecute);
                DeleteAltUnitCommand = new RelayCommand(DeleteAltUnit, Can_DelExecute);

                // AltUnitList comes from the base view model. Only entries whose MCODE equals code
                // are copied into a new collection, so removing rows here does not change
                // AltUnitList.
                AlternateUnits = new ObservableCollection<AlternateUnit>(AltUnitList.Where(x => x.MCODE == code));

            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.GetBaseException().Message, "Alternate Unit [Constructor]", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }


        /// <summary>
        /// Edit is allowed only with a row selected and while CurAltUnit compares equal to a fresh
        /// AlternateUnit, that is, while the form holds no entry that loading the row would
        /// overwrite.
        /// </summary>
        private bool Can_EditExecute(object obj)
        {
            if (SelectedItem != null && GlobalClass.CompareObject(CurAltUnit, new AlternateUnit()))
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Refuses a unit name already in the list, then requires a unit name and a positive
        /// CONFACTOR and PRATE; RATE must be positive only when AltRateByDiscount is off. Example:
        /// CONFACTOR 12, PRATE 100 and RATE 0 is refused with the setting off and accepted with it
        /// on.
        /// </summary>
        bool Can_ExecuteAdd(object obj)
        {
            if (AlternateUnits.Any(x => x.ALTUNIT == CurAltUnit.ALTUNIT))
            {
                return false;
            }
            if (CurAltUnit.CONFACTOR <= 0 || String.IsNullOrEmpty(CurAltUnit.ALTUNIT) || CurAltUnit.PRATE <= 0 || (!GlobalSetting.AltRateByDiscount && CurAltUnit.RATE <= 0))
            { return false; }
            else
                return true;
        }

        /// <summary>
        /// Copies field by field, so the list never holds the form's own instance; HasTransaction
        /// is not copied. The fresh CurAltUnit clears the form, which lets Edit become available
        /// again.
        /// </summary>
        public void AddAltUnit(Object Param)
        {
            AlternateUnits.Add(new AlternateUnit()
            {
                MCODE = CurAltUnit.MCODE,
                ALTUNIT = CurAltUnit.ALTUNIT,
                CONFACTOR = CurAltUnit.CONFACTOR,
                RATE = CurAltUnit.RATE,
                BRCODE = CurAltUnit.BRCODE,
                ISDEFAULT = CurAltUnit.ISDEFAULT,
                ISDEFAULTPRATE = CurAltUnit.ISDEFAULTPRATE,
                ISDISCONTINUE = CurAltUnit.ISDISCONTINUE,
                PRATE = CurAltUnit.PRATE,
                SRATE_DISCOUNT = CurAltUnit.SRATE_DISCOUNT,
                WSRATE_DISCOUNT = CurAltUnit.WSRATE_DISCOUNT
            });
            this.CurAltUnit = new AlternateUnit();
        }

        /// <summary>
        /// For "Edit", the selected row itself, not a copy, becomes CurAltUnit. HasTransaction is
        /// then looked up through GlobalClass.TConnectionString and announced, and the row is
        /// removed as in a delete. Any other parameter just removes the selected row.
        /// </summary>
        private void DeleteAltUnit(object obj)
        {
            if (obj.ToString() == "Edit")
            {
                _CurAltUnit = _SelectedItem;
                OnPropertyChanged("CurAltUnit");
                ProductSaveAndUpdate objData = new ProductSaveAndUpdate();
                objData.ConnString = GlobalClass.TConnectionString;
                CurAltUnit.HasTransaction = objData.AltUnitHasTransaction(CurAltUnit.MCODE, CurAltUnit.ALTUNIT);
                CurAltUnit.OnPropertyChanged("HasTransaction");
            }
            AlternateUnits.Remove(SelectedItem);
        }

        public bool Can_DelExecute(Object Par)
        {
            if (SelectedItem != null)
            { return true; }
            else
                return false;
        }

    }
}
