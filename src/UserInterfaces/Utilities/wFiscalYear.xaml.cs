using POS.ViewModel.Utilities;
using System.Windows;

namespace POS.UserInterfaces.Utilities
{
    /// <summary>
    /// Creates the fiscal year that follows the current one, when the login finds the current
    /// one ended.
    /// </summary>
    public partial class wFiscalYear : Window
    {
        public wFiscalYear(string FYID)
        {
            InitializeComponent();
            DataContext = new FiscalYearViewModel(FYID, this);
        }
    }
}
