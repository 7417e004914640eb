/*
 * Loads the voucher type's series, preselects the first and keeps a blank NewSeries for the add
 * form. AddSeriesCommand checks the prefix, saves the series, reloads the list and selects the
 * saved series. A successful add and CancelAddCommand both finish through EndAdding, which resets
 * NewSeries and raises CloseWindow.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace ImsPosLibrary.ViewModels
{
    /// <summary>
    /// The voucher-series picker of a voucher type: choose one of the type's series, or add a new
    /// one (its prefix and name). CloseWindow tells the view that adding has ended.
    /// </summary>
    public class VoucherSeriesViewModel : BaseViewModel
    {
        /// <summary>
        /// Kept so that reloading the list and each fresh NewSeries use the same voucher type.
        /// </summary>
        private readonly VoucherTypeEnum VoucherType;
        private ObservableCollection<VoucherSeries> _VoucherSeriesList;
        private VoucherSeries _SelectedVoucherSeries;
        private VoucherSeries _NewSeries;

        public event EventHandler CloseWindow;

        public ObservableCollection<VoucherSeries> VoucherSeriesList
        {
            get { return _VoucherSeriesList; }
            set { _VoucherSeriesList = value; OnPropertyChanged("VoucherSeriesList"); }
        }

        public VoucherSeries SelectedVoucherSeries
        {
            get { return _SelectedVoucherSeries; }
            set { _SelectedVoucherSeries = value; OnPropertyChanged("SelectedVoucherSeries"); }
        }

        /// <summary>The series being added.</summary>
        public VoucherSeries NewSeries
        {
            get { return _NewSeries; }
            set { _NewSeries = value; OnPropertyChanged("NewSeries"); }
        }

        public RelayCommand AddSeriesCommand { get; set; }
        public RelayCommand CancelAddCommand { get; set; }

        public VoucherSeriesViewModel(VoucherTypeEnum voucherType)
        {
            VoucherType = voucherType;
            VoucherSeriesList = new ReadVoucherSeries().GetSeriesList(voucherType);
            // Null when the type has no series yet.
            SelectedVoucherSeries = VoucherSeriesList.FirstOrDefault();
            NewSeries = new VoucherSeries(voucherType);
            AddSeriesCommand = new RelayCommand(ExecuteAddSeries);
            CancelAddCommand = new RelayCommand(obj => EndAdding());
        }

        /// <summary>
        /// Saves the new series, unless its prefix is empty or already a series of the type, and
        /// selects it.
        /// </summary>
        private void ExecuteAddSeries(object obj)
        {
            if (string.IsNullOrWhiteSpace(NewSeries.Prefix))
            {
                MessageBox.Show("Please enter the series prefix.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // Checked against the loaded list, ignoring case: with an existing "AB", a new "ab" is
            // refused.
            if (VoucherSeriesList.Any(x => string.Equals(x.Prefix, NewSeries.Prefix, StringComparison.OrdinalIgnoreCase)))
            {
                MessageBox.Show("The series " + NewSeries.Prefix + " already exists.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            try
            {
                new ReadVoucherSeries().AddSeries(NewSeries);
                // The list is read again after the save, so it holds the stored rows, and it is
                // reassigned through the property so the view is notified.
                VoucherSeriesList = new ReadVoucherSeries().GetSeriesList(VoucherType);
                // Matches the prefix exactly, including case. NewSeries is still the saved object
                // here because EndAdding runs only after this line.
                SelectedVoucherSeries = VoucherSeriesList.FirstOrDefault(x => x.Prefix == NewSeries.Prefix);
                // Reached only when the save succeeds. On an exception the form keeps what was
                // entered.
                EndAdding();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void EndAdding()
        {
            // Reset before CloseWindow is raised so the next add starts from a blank series.
            NewSeries = new VoucherSeries(VoucherType);
            CloseWindow?.Invoke(this, EventArgs.Empty);
        }
    }
}
