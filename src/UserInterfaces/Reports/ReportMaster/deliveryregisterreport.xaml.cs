using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using POS.Classes;
using POS.Controls;
using POS.Core.CustomMessageBox;
using POS.Resources;
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for deliveryregisterreport.xaml
    /// </summary>
    public partial class DeliveryRegisterReport : Window
    {
        /// <summary>
        /// The class is named DeliveryRegisterReport while the file is lowercase; the markup must
        /// refer to this exact class name.
        /// </summary>
        public DeliveryRegisterReport()
        {
            InitializeComponent();
        }
    }
}
