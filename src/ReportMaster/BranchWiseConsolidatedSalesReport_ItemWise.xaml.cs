/*
 * Code-behind for a WPF window that, whenever a radio button is checked, rewrites the report title
 * held by its data context according to whether the ItemWise option is selected.
 */
using Dapper;
using ImsPosLibraryCore.Helper;
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    public partial class BranchWiseConsolidatedSalesReport_ItemWise : Window
    {
        public BranchWiseConsolidatedSalesReport_ItemWise()
        {
            InitializeComponent();   
        }
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            var VM = this.DataContext;
            if (VM != null)
            {
                // Reflection lets this handler work with any data context exposing a public
                // REPORTTITLE string property; if there is no context or no such property, nothing
                // changes.
                var PropTitle = VM.GetType().GetProperty("REPORTTITLE");
                if (PropTitle != null)
                {
                    // IsChecked is a nullable bool, so both false and an indeterminate null state
                    // fall through to the group-base title.
                    if (ItemWise.IsChecked == true)
                    {
                        PropTitle.SetValue(VM, "Branch Wise Consolidated Sales Report - Item Base Format");
                    }
                    else
                    {
                        PropTitle.SetValue(VM, "Branch Wise Consolidated Sales Report - Group Base Report");
                    }
                }
            }
        }
    }
}
