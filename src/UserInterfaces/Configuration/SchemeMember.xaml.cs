/*
 * Code-behind for a user control whose behaviour lives in SchemeMemberViewModel. The constructor
 * loads the markup first and then assigns a fresh view model as the data context, so every binding
 * resolves against it.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using Syncfusion.Windows.Controls.Grid;

using POS.ViewModel.Configuration;
using POS.UserInterfaces.Configuration;
using System.Data.Odbc;
using System.Windows.Threading;
namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for SchemeMember.xaml
    /// </summary>
    public partial class SchemeMember : UserControl
    {

        public SchemeMember()
        {
            InitializeComponent();
            DataContext = new SchemeMemberViewModel();
        }
    }
}
