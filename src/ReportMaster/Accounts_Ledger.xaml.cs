/*
 * Code-behind for a WPF window that loads its XAML layout and, on a text change, looks up a
 * REPORTTITLE property on whatever object is the data context.
 */
using System.Windows;
using System.Windows.Controls;
using ImsPosLibraryCore.Helper;
using Dapper;
using System.Windows.Media.Animation;
using ExtendedComboBox;

namespace POS.ReportMaster
{
    public partial class Accounts_Ledger : System.Windows.Window
    {
        public Accounts_Ledger()
        {
            InitializeComponent();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The data context is typed as object, so the title property is found by reflection;
            // GetProperty returns null when no public property of that name exists.
            var VM = this.DataContext;
            if (VM != null)
            {
                var PropTitle = VM.GetType().GetProperty("REPORTTITLE");
                if (PropTitle != null)
                {

                }
            }
        }
    }
}
