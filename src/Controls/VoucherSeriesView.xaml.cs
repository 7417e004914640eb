/*
 * Dialog for picking a voucher series for a transaction held by an object the caller passes in,
 * which it reads and writes through reflection. The constructor takes TrnMainBaseModelObj from
 * that object, builds a VoucherSeriesViewModel from its voucher type and binds the window to it.
 * The window switches between a selection panel and an add panel, and the view model's CloseWindow
 * event brings it back to selection. On confirm the chosen series is written back to the object's
 * SelectedVoucherSeries property before the dialog closes with true.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using NLog;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibrary.ViewModels;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for VoucherSeriesView.xaml
    /// </summary>
    public partial class VoucherSeriesView : Window
    {
        /// <summary>
        /// The caller's object must expose a TrnMainBaseModelObj property holding a TTrnMain and a
        /// settable SelectedVoucherSeries property.
        /// </summary>
        private object ReceivedObj;

        private VoucherSeriesViewModel voucherSeriesViewModel;
        public VoucherSeriesView()
        {
            InitializeComponent();
        }

        public VoucherSeriesView(object data) : this()
        {
            try
            {
                ReceivedObj = data;
                Type type= ReceivedObj.GetType();
                System.Reflection.PropertyInfo [] propertyInfo= type.GetProperties();
                var dummy= propertyInfo.ToList();
                // If the property is missing or its value is not a TTrnMain, the exception goes to
                // the catch below and is reported, and no DataContext is set.
                var PropInfo=dummy.Find(x=>x.Name== "TrnMainBaseModelObj");
                TrnMainBaseModel obj = (TrnMainBaseModel)PropInfo.GetValue(ReceivedObj, null);
                voucherSeriesViewModel = new VoucherSeriesViewModel(((TTrnMain)obj).VoucherType);
                this.DataContext = voucherSeriesViewModel;
                if (voucherSeriesViewModel != null)
                {
                    voucherSeriesViewModel.CloseWindow += OnCloseWindow;
                }
            }
            catch (Exception ex)
            {
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("VoucherSerisView constructor", ex.Message, ex, true));
            }
        }


        private void OnCloseWindow(object sender, EventArgs e)
        {
            AddSeries.Visibility = Visibility.Collapsed;
            SelectSeries.Visibility = Visibility.Visible;
            this.Height = 200;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Passes the result back by reflection, so the caller can read SelectedVoucherSeries
            // once ShowDialog returns true.
            ReceivedObj.GetType().GetProperty("SelectedVoucherSeries").SetValue(ReceivedObj, voucherSeriesViewModel.SelectedVoucherSeries);
            DialogResult = true;
            this.Close();
        }

        private void CancelBUtton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
           
            AddSeries.Visibility = Visibility.Visible;
            SelectSeries.Visibility = Visibility.Collapsed;
            this.Height = 250;
        }

        private void close_program(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void minimize_program(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
           
        }

        private void maximize_program(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Maximized;
        }
    }
}
