/*
 * Constructs its window from XAML only. Aliases keep MessageBox and Keys resolving to WPF types
 * rather than the imported Windows Forms types.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;
using Keys = System.Windows.Input.Key;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for wItemListing.xaml
    /// </summary>
    public partial class wItemListing : Window
    {
        public wItemListing()
        {
            InitializeComponent();
        }
    }
}
