using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ImsPosLibrary.Helpers
{
    /// <summary>Checks of a voucher's lines that need the user's word before a save.</summary>
    public static class ImsPosModelValidation
    {
        /// <summary>
        /// Lines whose rate is below their cost rate (CRATE above 0) are listed and the user asked
        /// whether to save anyway; a yes is kept in the activity log under the screen and the voucher's
        /// guid. True when no line is below cost or the user goes ahead.
        /// </summary>
        public static bool ValidateSRateAgainstCRate(List<TrnProd> prodList, string formTitle, string guid)
        {
            var belowCost = prodList.Where(p => p.CRATE > 0 && p.RATE < p.CRATE).ToList();
            if (belowCost.Count == 0)
                return true;
            string items = string.Join("\n", belowCost.Select(p => p.ITEMDESC + ": rate " + p.RATE.ToString("#0.00") + ", cost " + p.CRATE.ToString("#0.00")));
            if (MessageBox.Show("These items are priced below cost:\n" + items + "\n\nSave anyway?", formTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                return false;
            ActivityLog.SetUserActivityLog(GlobalClass.CurUser.UNAME, GlobalClass.DataConnectionString, Session.SessionId, formTitle, "SALES BELOW COST", items, guid);
            return true;
        }
    }
}
