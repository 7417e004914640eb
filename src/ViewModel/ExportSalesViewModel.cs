/*
 * Handles saving an export sales invoice, with foreign currency enabled and VAT billing off from
 * construction. Saving is refused with a warning unless the Chalan No holds a bank deposit
 * reference. Otherwise it flags the transaction as export and in view mode, then hands over to the
 * base sales save.
 */
using System;
using System.Windows;
using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibrary;
using ImsPosLibraryCore.Helper;

namespace POS.ViewModel
{
    public class ExportSalesViewModel : SalesInvoiceViewModel
    {
        public ExportSalesViewModel(VoucherTypeEnum voucherType)
            : base(voucherType)
        {
            EnableForex = true;
            IsVatBill = false;
        }
        public override void SaveMethod(object obj)
        {
            // Blank values are rejected, and so are values ending in "-DIVISION-PhiscalID". For
            // example, with DIVISION "D1" and PhiscalID "7", "X-D1-7" is rejected but "X-D1-8"
            // passes.
            if (string.IsNullOrEmpty(((ImsPosLibraryCore.Models.TTrnMain)TrnMainBaseModelObj).CHALANNO) ||
                ((ImsPosLibraryCore.Models.TTrnMain)TrnMainBaseModelObj).CHALANNO.EndsWith("-" + ((ImsPosLibraryCore.Models.TTrnMain)TrnMainBaseModelObj).DIVISION + "-" + ((ImsPosLibraryCore.Models.TTrnMain)TrnMainBaseModelObj).PhiscalID))
            {
                MessageBox.Show("Please enter Bank Diposit Reference Number in Chalan No field", ImsPosLibraryCore.Helper.GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            ((ImsPosLibraryCore.Models.TTrnMain)TrnMainBaseModelObj).EXPORT = Convert.ToByte(1);
            ((ImsPosLibraryCore.Models.TTrnMain)TrnMainBaseModelObj).VMODE = Convert.ToByte(VoucherMode.View); ;
            // The export and view-mode flags are set first, so the base save sees them.
            base.SaveMethod(obj);
        }
    }
}
