/*
 * Compares each product's rate and unit cost in a transaction with the stored unit prices and,
 * when any differ, shows a Yes/No window bound to the view model that lists those items.
 * CheckPRateChange returns true only when that window is confirmed. The window maps Yes or Enter
 * to true and No or Escape to false, and detaches its handlers once it is closed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.ObjectModel;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for wPRateChangeConfirm.xaml
    /// </summary>
    public partial class wPRateChangeConfirm : Window
    {
        public wPRateChangeConfirm()
        {
            InitializeComponent();
            this.Closed += WPRateChangeConfirm_Closed;
        }

        private void WPRateChangeConfirm_Closed(object sender, System.EventArgs e)
        {
            this.btnYes.Click -= Button_Click;
            this.btnNo.Click -= Button_Click;
            this.PreviewKeyDown -= Window_PreviewKeyDown;
            this.Closed -= WPRateChangeConfirm_Closed;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window.
            this.DialogResult = (sender as Button).Name == "btnYes" ? true : false;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.DialogResult = false;
            }

            if (e.Key == Key.Return)
            {
                this.DialogResult = true;
            }
        }
    }

    public class PRateChangeConfirmViewModel : BaseModel
    {
        private ObservableCollection<TMenuitem> _ItemList;
        public ObservableCollection<TMenuitem> ItemList
        {
            get { return _ItemList; }
            set { _ItemList = value; OnPropertyChanged("ItemList"); }
        }

        public PRateChangeConfirmViewModel()
        {   
        }

        public bool CheckPRateChange(List<TrnProd> ProdList, bool IsBranchTransfer = false)
        {
            string tranMCodeList = string.Empty;
            // Builds a SQL-quoted list with a leading comma and doubles single quotes; codes A1
            // and O'K give ,'A1','O''K', and Substring(1) below strips the first comma.
            ProdList.ForEach(x => { tranMCodeList += ",'" + (x.MCODE ?? string.Empty).Replace("'", "''") + "'"; });

            // An empty ProdList leaves the string empty, so there is nothing to compare.
            if (string.IsNullOrEmpty(tranMCodeList))
                return false;
            var menuItems = new TrnmainSaveAndLoad().GetUnitPriceList(tranMCodeList.Substring(1));

            // The join keeps only products whose code and alternate unit both match a stored price
            // row. RATE_A is the transaction rate, RATE_B is the stored PRATE_A, and RATE_C is the
            // per-unit amount compared with CRATE; for example, taxable 90 plus non-taxable 10
            // over quantity 4 gives 25.
            ItemList = (from x in ProdList
                        
                          join y in menuItems
                        on new { key1 = x.MCODE, key2 = x.ALTUNIT } equals new { key1 = y.MCODE, key2 = y.ALTUNIT }
                        select new TMenuitem()
                        {
                            MCODE = x.MCODE,
                            BARCODE=x.BC,
                            DESCA=x.ITEMDESC,
                            RATE_A=x.ALTRATE,
                            RATE_B=y.PRATE_A,
                            MENUCODE=y.MENUCODE,
                            RATE_C=(x.TAXABLE+x.NONTAXABLE)/x.ALTQTY_IN,
                            CRATE=y.CRATE,

                        }
                         into result
                        where (result.RATE_A != result.RATE_B || result.RATE_C != result.CRATE)
                        select result).ToObservableCollection();

            // For branch transfers the cost columns are overwritten with the rate pair after
            // filtering, so the window shows rate values in both columns.
            if (IsBranchTransfer == true)
            {
                foreach (var item in ItemList)
                {
                    item.RATE_C = item.RATE_A;
                    item.CRATE = item.RATE_B;
                }
            }

            if (ItemList?.Count() > 0)
            {
                wPRateChangeConfirm wPRateChangeConfirm = new wPRateChangeConfirm();
                wPRateChangeConfirm.DataContext = this;
                wPRateChangeConfirm.ShowDialog();
                // GetValueOrDefault gives false if the window closed without a result.
                return wPRateChangeConfirm.DialogResult.GetValueOrDefault();
            }
            else
            {
                return false;
            }
        }
    }
}
