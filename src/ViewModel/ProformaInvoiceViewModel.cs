/*
 * Specializes the sales invoice view model for proforma invoices: construction and undo both give
 * the transaction header the proforma voucher type.
 */
using System.Windows;
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using NLog;
using POS.Controls.PartyWiseItemList;

namespace POS.ViewModel
{
    public class ProformaInvoiceViewModel : SalesInvoiceViewModel
    {
         
        public ProformaInvoiceViewModel(ImsPosLibraryCore.Helper.VoucherTypeEnum voucherType)
            : base(voucherType)
        {
            TempVoucherName = "ProformaInvoice";
            JournalType = voucherType;
             TrnMainBaseModelObj.VoucherType = VoucherTypeEnum.ProformaInvoice;
        }

        public override bool UndoMethod(object obj)
        {
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.ProformaInvoice, "");
            // A fresh header has no subscription, so without this its property changes would not
            // reach this view model.
            TrnMainBaseModelObj.PropertyChanged += TrnMainBaseModelObj_PropertyChanged;
            nullvalueForUndo();
            return false;

        }
    }
}
