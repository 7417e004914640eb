/*
 * Code-behind for a WPF window whose constructor only builds the XAML-defined layout, adding no
 * event handlers or other logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using ImsPosLibraryCore.Helper;
using Dapper;
using System.Windows.Media.Animation;
using ExtendedComboBox;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Analysis_By_Item_Group.xaml
    /// </summary>
    public partial class Analysis_By_Item_Group : Window
    {
        public Analysis_By_Item_Group()
        {
            InitializeComponent();
        }
    }
}
