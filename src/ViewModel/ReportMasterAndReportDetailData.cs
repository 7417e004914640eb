/*
 * Refreshes the stored report master and detail data for one report name.
 */
using System.Collections.Generic;
#region #################### Namespace List ####################
using System.Data.SqlClient;
using System.Windows;

#endregion

namespace POS.ViewModel
{
    public class ReportMasterAndReportDetailData
    {
        /// <summary>
        /// The master list is initialized first, then the master and detail tables are refreshed
        /// for ReportName, in that order.
        /// </summary>
        public static void RefreshReportMasterAnsDetailTable(string ReportName)
        {
            ReportMasters.InitializeReportMasterList();
            ReportMasters.RefreshReportMasterTable(ReportName);
            ReportDetail.RefreshReportDetailTable(ReportName);
        }
    }
}
