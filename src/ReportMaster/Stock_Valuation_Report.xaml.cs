/*
 * Report window that, on every change to the title text box, copies its text into a REPORTTITLE
 * property of the DataContext object.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Stock_Valuation_Report.xaml
    /// </summary>
    public partial class Stock_Valuation_Report : Window
    {
        public Stock_Valuation_Report()
        {
            InitializeComponent();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var viewModel = this.DataContext;
            // With no DataContext assigned yet, the edit is simply not passed on.
            if (viewModel != null)
            {
                // The property is found by name through reflection, so a DataContext type without
                // a public REPORTTITLE property is silently skipped.
                var property = viewModel.GetType().GetProperty("REPORTTITLE");
                if (property != null)
                {
                    property.SetValue(viewModel, ReportTitleTxt.Text.ToString());
                }
            }
        }
    }
}
