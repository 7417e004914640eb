/*
 * Window code-behind whose constructor only builds the XAML-declared layout; data context and
 * behaviour are not assigned anywhere in this code.
 */
using ImsPosLibrary;
using POS.Controls;
using POS.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for ucStockAnalysisMajorGroupWise.xaml
    /// </summary>
    public partial class ucStockAnalysisMajorGroupWise : Window
    {
        public ucStockAnalysisMajorGroupWise()
        {
            InitializeComponent();

        }
    }
}
