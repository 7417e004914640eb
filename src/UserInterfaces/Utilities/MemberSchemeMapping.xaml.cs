/*
 * Builds a MemberSchemeMappingViewModel with a null argument and passes it the markup's DataReport
 * grid as datagridData, so the view model works on that grid directly.
 */
using POS.ViewModel.Utilities;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace POS.UserInterfaces.Utilities
{
    /// <summary>
    /// Interaction logic for MemberSchemeMapping.xaml
    /// </summary>
    public partial class MemberSchemeMapping : UserControl
    {
        public MemberSchemeMapping()
        {
            InitializeComponent();
            // DataReport exists only after InitializeComponent has run, so the view model has to
            // be created after it.
            this.DataContext = new MemberSchemeMappingViewModel(null) { datagridData = DataReport };
        }
    }
}
