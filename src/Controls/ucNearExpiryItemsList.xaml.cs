/*
 * A WPF user control that, when the dashboard setting is on, binds to a view model listing stock
 * batches close to expiry. The view model runs a stored procedure on a background task, clearing
 * the list first and holding IsLoading true until the query ends. Changing the expiry window
 * reruns the query. Each returned row works out its own days left and a highlight brush from its
 * expiry date.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucNearExpiryItemsList.xaml
    /// </summary>
    public partial class ucNearExpiryItemsList
    {
        public ucNearExpiryItemsList()
        {
            InitializeComponent();
            // Without the dashboard setting no view model is attached, so no query runs.
            if (GlobalSetting.EnableDashboard)
                DataContext = new NearExpiryItemsViewmodel();
        }
    }

    public class TNearExpiryItems
    {
        public int SNO { get; set; }
        public string MCODE { get; set; }
        public string MENUCODE { get; set; }
        public string DESCA { get; set; }
        public string BATCH { get; set; }
        public int CLOSINGSTOCK { get; set; }
        public DateTime EXPDATE { get; set; }
        public int Life
        {
            get
            {
                // TimeSpan.Days drops fractions, so an expiry three days ahead gives 3 and
                // yesterday gives -1.
                return EXPDATE.Subtract(DateTime.Today).Days;
            }
        }
        public System.Windows.Media.Brush ColorCode
        {
            get
            {
                // Expired or expiring today is red, 1 to 7 days is orange, 8 to 15 is yellow, and
                // later is black; for example, Life 10 gives yellow.
                if (this.Life <= 0) return System.Windows.Media.Brushes.Red;
                if (this.Life <= 7) return System.Windows.Media.Brushes.Orange;
                if (this.Life <= 15) return System.Windows.Media.Brushes.Yellow;

                return System.Windows.Media.Brushes.Black;
            }
        }
    }

    public class NearExpiryItemsViewmodel : BaseViewModel
    {
        public NearExpiryItemsViewmodel()
        {
            // Loads at once using the default window of 7.
            RefreshDetails(null);
        }
        public short ExpiryWithin
        {
            get { return _ExpiryWithin; }
            set
            {
                _ExpiryWithin = value;
                // Every assignment triggers a new query, even when the value is unchanged.
                OnPropertyChanged(nameof(ExpiryWithin)); RefreshDetails(null);
            }
        }
        private short _ExpiryWithin = 7;


        public IEnumerable<TNearExpiryItems> ItemsList
        {
            get { return _itemsList; }
            set { _itemsList = value; OnPropertyChanged(nameof(ItemsList)); }
        }
        IEnumerable<TNearExpiryItems> _itemsList;
        void RefreshDetails(object obj)
        {
            IsLoading = true;
            // Clearing the list first means the bound view shows nothing until the new result
            // arrives.
            ItemsList = null;
            Task.Run(async () =>
           {

                try
                {
               // Passes a fixed FromLimit of 0 and ToLimit of 100 with the current division,
               // fiscal year and window, then replaces ItemsList from the background task.
               using (var cnMain = new System.Data.SqlClient.SqlConnection(ConnectionDbInfo.ConnectionString))
               ItemsList = await cnMain.QueryAsync<TNearExpiryItems>("RSP_NearExpiryItems",
                        new { DIVISION = GlobalClass.DIVISION, PhiscalID = GlobalClass.CurFiscalYear.PhiscalID, ExpiryWithin = ExpiryWithin, FromLimit = 0, ToLimit = 100 },
                        commandType: System.Data.CommandType.StoredProcedure);
                }
                catch (Exception ex)
                {
                    // IsLoading is still reset in finally after the error is shown.
                    System.Windows.MessageBox.Show(ex.Message, GlobalClass.AppName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
                finally
                {
                    IsLoading = false;
                }
           });


        }

    }
}
