/*
 * Lists the parked vouchers stored under one voucher name and lets the user pick one to resume.
 * Selecting an entry makes the view model load that parked voucher and refresh the party name
 * shown for it. The window returns true only when Ok is pressed with a voucher selected; otherwise
 * it closes with no result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using System.Windows.Controls;
using ImsPosLibraryCore.DataAccessLayer;
using POS.Library;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for wParkedVouchers.xaml
    /// </summary>
    public partial class wParkedVouchers : Window
    {
        public wParkedVouchers()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Button).Content.ToString() == "Ok")
            {
                // Assumes the DataContext is a ParkedVoucherViewModel; pressing Ok with nothing
                // selected closes the window without a result, which ShowDialog reports as false.
                if (!String.IsNullOrEmpty((this.DataContext as ParkedVoucherViewModel).SelectedVoucher))
                {
                    this.DialogResult = true;
                }
            }

            this.Close();
        }
    }

    public class ParkedVoucherViewModel : ImsPosLibrary.Helpers.BaseViewModel
    {
        private TrnMainBaseModel _TrnMainBaseModelObj;
        public TrnMainBaseModel TrnMainBaseModelObj
        {
            get { return _TrnMainBaseModelObj; }
            set
            {
                _TrnMainBaseModelObj = value;
                OnPropertyChanged("TrnMainBaseModelObj");
            }
        }

        private IEnumerable<string> _VoucherList;
        public IEnumerable<string> VoucherList
        {
            get { return _VoucherList;}
            set { 
                _VoucherList = value;
                OnPropertyChanged("VoucherList");
            }
        }

        private string _SelectedVoucher;
        public string SelectedVoucher
        {
            get { return _SelectedVoucher; }
            set 
            { 
                _SelectedVoucher = value;
                OnPropertyChanged("SelectedVoucher");
            }
        }

        /// <summary>
        /// Looks up the voucher's PARAC among suppliers first, then customers, so a match in both
        /// gives the supplier's name; no match gives an empty string.
        /// </summary>
        public string Party
        {
            get
            {
                if (StaticCollection.SupplierList.Any(x => x.ACID == TrnMainBaseModelObj.PARAC))
                {
                    return StaticCollection.SupplierList.First(x => x.ACID == TrnMainBaseModelObj.PARAC).ACNAME;
                }
                else if(StaticCollection.CustomerList.Any(x => x.ACID == TrnMainBaseModelObj.PARAC))
                {
                    return StaticCollection.CustomerList.First(x => x.ACID == TrnMainBaseModelObj.PARAC).ACNAME;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        public ParkedVoucherViewModel(string VoucherName)
        {
            TempVoucherName = VoucherName;
            VoucherList = TempVouchers.GetParkedVouchers(TempVoucherName);
            // Listening to its own change events lets a bound selection trigger the load without
            // extra code in the setter.
            this.PropertyChanged += ParkedVoucherViewModel_PropertyChanged;
        }

        private void ParkedVoucherViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedVoucher")
            {
                TrnMainBaseModelObj = TempVouchers.GetParkedVoucher(this.SelectedVoucher);
                // Party is computed and has no setter, so its change notice is raised by hand
                // after the voucher is loaded.
                OnPropertyChanged("Party");
            }
        }
    }
}
