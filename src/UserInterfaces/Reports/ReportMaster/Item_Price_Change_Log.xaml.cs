using System.Windows;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for Item_Price_Change_Log.xaml
    /// </summary>
    public partial class Item_Price_Change_Log : Window
    {
        /// <summary>
        /// Only loads the XAML; price change data comes through bindings set elsewhere.
        /// </summary>
        public Item_Price_Change_Log()
        {
            InitializeComponent();
        }
    }
}
