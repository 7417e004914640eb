/*
 * Lets the user pick a branch and one of its warehouses, then apply that choice to the global
 * session. Divisions offers only the branches listed in the current user's divisions. Warehouses
 * is rebuilt from the static warehouse list on every read, filtered by the selected branch's
 * INITIAL. Setting SelectedDivision preselects a warehouse and notifies bindings of the new
 * Warehouses. SetDivisionCommand runs SetDivision, which switches the global branch and warehouse,
 * raises CloseChildWindowsHandler and closes the dialog passed as the command parameter. Instance
 * hands out one lazily created shared view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;

namespace POS.ViewModel
{
    public class DivisionSelectionViewModel : BaseViewModel
    {
        #region "Private Members"
        TDivision _SelectedDivision;
        TWarehouse _SelectedWarehouse;
        /// <summary>
        /// Backing field for Instance; once created it is reused, so its selected branch and
        /// warehouse persist between reads of Instance.
        /// </summary>
        private static DivisionSelectionViewModel _Instance;
        #endregion

        #region "Provate Event"
        /// <summary>
        /// Static, so handlers attached anywhere receive it whichever instance raises it;
        /// SetDivision raises it with a null sender once the branch and warehouse have been
        /// switched.
        /// </summary>
        public static event EventHandler CloseChildWindowsHandler;
        #endregion

        #region Properties
        public TDivision SelectedDivision
        {
            get { return _SelectedDivision; }
            set
            {
                _SelectedDivision = value;
                OnPropertyChanged("SelectedDivision");
                // Choosing a branch preselects a warehouse: its only warehouse, otherwise the
                // first flagged default. With several and no default, a previous selection from
                // another branch is cleared.
                if (Warehouses.Count == 1)
                {
                    SelectedWarehouse = Warehouses.First();
                }
                else if (Warehouses.Any(x => x.ISDEFAULT))
                {
                    SelectedWarehouse = Warehouses.First(x => x.ISDEFAULT);
                }
                else if (SelectedWarehouse != null && SelectedWarehouse.DIVISION != SelectedDivision.INITIAL)
                {
                    SelectedWarehouse = null;
                }
                // Raised after the warehouse pick because Warehouses has no backing field and
                // yields the new branch's list on its next read.
                OnPropertyChanged("Warehouses");


            }
        }

        public TWarehouse SelectedWarehouse
        {
            get { return _SelectedWarehouse; }
            set
            {
                _SelectedWarehouse = value;
                OnPropertyChanged("SelectedWarehouse");
            }
        }

        public List<TWarehouse> Warehouses
        {
            // A new list each read: only warehouses whose DIVISION equals the selected branch's
            // INITIAL, so a branch with none gives an empty list.
            get { return StaticCollection.WarehouseList.Where(x => x.DIVISION == SelectedDivision.INITIAL).ToList(); }
        }

        public List<TDivision> Divisions
        {
            get
            {
                // A branch is offered only when its INITIAL appears in the current user's
                // divisions; a user with none gets an empty list.
                return
                    StaticCollection.DivisionList.Where(
                        d => GlobalClass.CurUser.divisions.Any(y => y == d.INITIAL)).ToList();
            }
        }

        public TDivision CurrentDivision
        {
            get { return GlobalClass.CurDivision; }
        }
        #endregion
        #region "Constructors"
        public DivisionSelectionViewModel()
        {
            // Going through the setter, not the field, so the current branch's warehouse is
            // preselected when the dialog opens.
            SelectedDivision = GlobalClass.CurDivision;
            SetDivisionCommand = new RelayCommand(SetDivision);
        }
        #endregion

        #region "Instance"
        public static DivisionSelectionViewModel Instance
        {
            // Created on first access and returned unchanged afterwards.
            get { return _Instance ?? (_Instance = new DivisionSelectionViewModel()); }
        }
        #endregion

        #region"Comands"
        public RelayCommand SetDivisionCommand { get; set; }

        #endregion

        #region "Methods"
        /// <summary>
        /// Applies the choice only when the picked branch differs from the current one; otherwise
        /// it just closes the window given as the command parameter.
        /// </summary>
        private void SetDivision(object obj)
        {
            if (CurrentDivision.INITIAL != SelectedDivision.INITIAL)
            {
                // Checked before the confirmation so the user is never asked to proceed without a
                // warehouse to switch to.
                if (SelectedWarehouse == null)
                {
                    MessageBox.Show("Default Warehouse is not selected. Please select a warehouse and try again.",
                                    "Change Branch", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                if (
                    MessageBox.Show("Changing the branch will close all open documents." + Environment.NewLine +
                                    "Any unsaved changes will be lost." + Environment.NewLine +
                                    "Do you want to proceed?", "Change Branch", MessageBoxButton.YesNo,
                                    MessageBoxImage.Question) !=
                    MessageBoxResult.Yes)
                {
                    return;
                }
                // Branch first, then the warehouse name only when it differs, then open child
                // windows are told to close, as the warning above announces.
                GlobalClass.SetCurrentDivision(SelectedDivision);
                if (GlobalClass.CurWarehouse != SelectedWarehouse.NAME)
                {
                    GlobalClass.CurWarehouse = SelectedWarehouse.NAME;
                }
                if (CloseChildWindowsHandler != null) CloseChildWindowsHandler(null, new EventArgs());

                // CurrentDivision reads GlobalClass.CurDivision, so this lets bindings show the
                // newly applied branch.
                OnPropertyChanged("CurrentDivision");
            }
            (obj as Window).Close();
        }
        #endregion
    }
}
