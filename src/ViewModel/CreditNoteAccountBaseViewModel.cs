/*
 * Credit note entry that keeps the debit note behaviour but resets to a CreditNote model with an
 * empty prefix. It recomputes gross, taxable, VAT and net amounts from the grid rows whenever a
 * debit or credit amount changes. Its VAT base is the debit total less the flat discount and any
 * non-taxable part.
 */
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace POS.ViewModel
{
    public class CreditNoteAccountBaseViewModel : DebitNoteAccountBaseViewModel
    {
        public CreditNoteAccountBaseViewModel(VoucherTypeEnum vouchertype)
            : base(vouchertype)
        {
        }
        /// <summary>
        /// Starts a blank credit note that keeps the selected division, then clears the remaining
        /// view fields; it returns false.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.CreditNote, "", null);
            if (selectedDivision != null)
            {
                TrnMainBaseModelObj.DIVISION = selectedDivision.INITIAL;
            }
            forUndo();
            UndoForRemaining();
            return false;
        }


        /// <summary>
        /// Example: debits of 500, no discount and nothing non-taxable give taxable 500; at a
        /// VATRate of 0.13 VAT is 65 and net is 565.
        /// </summary>
        protected override void SelectedRow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //grid sum of total amount
            if (e.PropertyName == "DRAMNT" || e.PropertyName == "CRAMNT")
            {

                Totals[0].TotalCr = TrntranList.Sum(x => x.CRAMNT);
                Totals[0].TotalDr = TrntranList.Sum(x => x.DRAMNT);
                amountDifference = Math.Abs(Totals[0].TotalCr - Totals[0].TotalDr);
                totalQuantity = TrntranList.Count();
                grossAmount = TrntranList.Sum(x => x.DRAMNT);
                taxableAmount = nonTaxableAmount == 0 ? grossAmount - FlatDiscountValue : grossAmount - FlatDiscountValue - nonTaxableAmount;
                vatAmount = (taxableAmount) * GlobalSetting.VATRate;
                netAmount = taxableAmount + nonTaxableAmount + vatAmount;

                if (e.PropertyName == "DRAMNT")
                    totalAmount = TrntranList.Sum(x => x.DRAMNT);
                else if (e.PropertyName == "CRAMNT")
                {
                    totalAmount = TrntranList.Sum(x => x.CRAMNT);

                }
            }
        }
    }
}
