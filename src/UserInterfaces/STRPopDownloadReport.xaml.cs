using System.Windows.Controls;
using POS.Controls;

namespace POS.UserInterfaces
{
    /// <summary>Today's sales lines by party and brand (vmSTRPopDownloadReport).</summary>
    public partial class STRPopDownloadReport : UserControl
    {
        public STRPopDownloadReport()
        {
            InitializeComponent();
            this.DataContext = new vmSTRPopDownloadReport();
        }
    }
}
