/*
 * Window whose constructor only loads its XAML and sets no DataContext, leaving binding sources to
 * be assigned afterwards.
 */
using System.Windows;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for Stock_Position_Batch_Detail.xaml
    /// </summary>
    public partial class Stock_Position_Batch_Detail : Window
    {
        public Stock_Position_Batch_Detail()
        {
            InitializeComponent();
        }
    }
}
