using System.Windows.Controls;
using POS.ViewModel;

namespace POS.UserInterfaces
{
    /// <summary>Screen for the XML/Excel imports of ImportViewModel.</summary>
    public partial class DataImport : UserControl
    {
        public DataImport()
        {
            InitializeComponent();
            this.DataContext = new ImportViewModel();
        }
    }
}
