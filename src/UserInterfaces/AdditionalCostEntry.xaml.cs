/*
 * User control code-behind that only builds its XAML-declared layout; no data context is set here.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for AddtionalCostEntry.xaml
    /// </summary>
    public partial class AdditionalCostEntry : UserControl
    {
        public AdditionalCostEntry()
        {
            InitializeComponent();
        }
    }
}
