using System.Windows.Controls;
using POS.ViewModel;

namespace POS.UserInterfaces
{
    /// <summary>Screen for the barcode and item list XML exports (DataImportExportViewModel).</summary>
    public partial class DataImportExport : UserControl
    {
        public DataImportExport()
        {
            InitializeComponent();
            this.DataContext = new DataImportExportViewModel();
        }
    }
}
