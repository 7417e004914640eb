/*
 * Builds fixed-width plain-text layouts, 100 columns wide, for account vouchers and purchase
 * bills. Each public Print method reloads the voucher through TrnmainSaveAndLoad. It then joins
 * into a local string a centred header, the number and date lines, party or account lines, one
 * table from a mainTableData helper, the amount in words and a footer. The table helpers also set
 * the shared static total that amtInWord then receives, so the table must be built first. The
 * account cache, _tmObj and total are static and shared by every call.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Dapper;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
namespace POS.Library
{
    public static class BillPrintFormat
    {
        private static string str;
        /// <summary>
        /// Sum from the last table built. It is assigned only when that table's list has rows, so
        /// an empty list leaves the figure from the previous voucher in place.
        /// </summary>
        private static decimal total=0;
        /// <summary>
        /// Every layout is measured against this width. The helper arithmetic assumes 100: BillNo
        /// reserves 15 + 17 columns, and Footer1 splits the width into five 20-column blocks.
        /// </summary>
        private static int billWidth = 100;
        /// <summary>
        /// Holds the voucher being formatted; every Print method replaces it at the start.
        /// </summary>
        private static TrnMainBaseModel _tmObj;
        public static ObservableCollection<TAcList> _acList =new ObservableCollection<TAcList>();
        /// <summary>
        /// Runs once, on first use of the class, so the cache holds RMD_ACLIST as it was at that
        /// moment. A query failure surfaces as a TypeInitializationException.
        /// </summary>
        static BillPrintFormat()
        {
            _acList = GetAcList();
        }
        /// <summary>
        /// Reads every account row, ordered by name, through Dapper. The connection is disposed
        /// when the using block exits.
        /// </summary>
        private static ObservableCollection<TAcList> GetAcList()
        {
            using(SqlConnection cn=new SqlConnection(GlobalClass.DataConnectionString))
            {
                cn.Open();
                var acList = cn.Query<TAcList>("select * from RMD_ACLIST order by acname").AsList();
                return new ObservableCollection<TAcList>(acList);
            }
        }

        /// <summary>
        /// Reloads the voucher from RMD_TRNMAIN, RMD_TRNPROD and RMD_TRNTRAN, based on the passed
        /// model. When the load returns null, nothing is built.
        /// </summary>
        public static void PrintDebitOrCreditNoteAccountBase(TrnMainBaseModel TMBMObj)
        {
            _tmObj = new TrnMainBaseModel();
            TrnMainBaseModel TBmodel = new TrnmainSaveAndLoad(TMBMObj).LoadVoucher("", "", "", "RMD_TRNMAIN", "RMD_TRNPROD", "RMD_TRNTRAN");
            if (TBmodel != null)
            {
                _tmObj = TBmodel;
                string builder = string.Empty;
                builder += Header(GlobalClass.company.NAME, GlobalClass.company.ADDRESS, _tmObj.VoucherName);
                builder += BillNo("Voucher No.", _tmObj.VCHRNO.ToString(), " ", " ", _tmObj.TRNDATE, _tmObj.BSDATE.ToString());
                // Finds the party name in the cached accounts by TRNAC. With no match the name is
                // null, and labelValue prints nothing after the colon.
                TAcList TAC = _acList.FirstOrDefault(x => x.ACID == _tmObj.TRNAC);
                builder += labelValue("Party", TAC?.ACNAME);
                // NC lists debit amounts and C lists credit amounts. Any other type adds no table
                // and leaves total at its earlier value.
                if(_tmObj.VoucherType==VoucherTypeEnum.NC)
                {
                    builder += mainTableDataForPaymentVoucher(_tmObj.TrntranList);
                }
                else if(_tmObj.VoucherType==VoucherTypeEnum.C)
                {
                    builder += mainTableDataForReceiptVoucher(_tmObj.TrntranList);
                }
                builder += amtInWord(total);
                builder += fullLine();
                builder += Environment.NewLine;
                builder += Environment.NewLine;
                builder += Footer1();
            }
        }
        /// <summary>
        /// Follows the same flow as the note layout, but adds cash/bank, cheque and payee or payer
        /// lines before the table.
        /// </summary>
        public static void PrintPaymentOrReceiptVoucher(TrnMainBaseModel TMBMObj)
        {
            _tmObj = new TrnMainBaseModel();
            TrnMainBaseModel TBmodel = new TrnmainSaveAndLoad(TMBMObj).LoadVoucher("", "", "", "RMD_TRNMAIN", "RMD_TRNPROD", "RMD_TRNTRAN");
            if (TBmodel != null)
            {
                _tmObj = TBmodel;
                string builder = string.Empty;
                builder += Header(GlobalClass.company.NAME, GlobalClass.company.ADDRESS, _tmObj.VoucherName);
                builder += BillNo("Voucher No.", _tmObj.VCHRNO.ToString(), " ", " ", _tmObj.TRNDATE, _tmObj.BSDATE.ToString());
                TAcList TAC = _acList.FirstOrDefault(x => x.ACID == _tmObj.TRNAC);
                builder += labelValue("Cash/Bank", TAC?.ACNAME);
                builder += labelValue("Cheque No", _tmObj.CHEQUENO);
                // P uses the debit side of each transaction row and R the credit side.
                if (_tmObj.VoucherType == VoucherTypeEnum.P)
                {
                    builder += labelValue("Pay To", _tmObj.BILLTO);
                    builder += mainTableDataForPaymentVoucher(_tmObj.TrntranList);
                }
                else if (_tmObj.VoucherType == VoucherTypeEnum.R)
                {
                    builder += labelValue("Receive From", _tmObj.BILLTO);
                    builder += mainTableDataForReceiptVoucher(_tmObj.TrntranList);
                }
                builder += amtInWord(total);
                builder += fullLine();
                builder += Environment.NewLine;
                builder += Environment.NewLine;
                builder += Footer1();
            }
        }
        /// <summary>
        /// Shows both debit and credit columns. The amount in words uses the debit total, and the
        /// narration sits between two rules.
        /// </summary>
        public static void PrintJournalVoucher(TrnMainBaseModel TMBMObj)
        {
            _tmObj = new TrnMainBaseModel();
            TrnMainBaseModel TBmodel = new TrnmainSaveAndLoad(TMBMObj).LoadVoucher("", "", "", "RMD_TRNMAIN", "RMD_TRNPROD", "RMD_TRNTRAN");
            if (TBmodel != null)
            {
                _tmObj = TBmodel;
                string builder = string.Empty;
                builder += Header(GlobalClass.company.NAME, GlobalClass.company.ADDRESS, _tmObj.VoucherName);
                builder += BillNo("Voucher No.", _tmObj.VCHRNO.ToString(), " ", " ", _tmObj.TRNDATE, _tmObj.BSDATE.ToString());
                builder += mainTableDataForJournal(_tmObj.TrntranList);
                builder += amtInWord(total);
                builder += fullLine();
                builder += narration(_tmObj.REMARKS);
                builder += fullLine();
                builder += Environment.NewLine;
                builder += Environment.NewLine;
                builder += Footer1();
            }
        }
        /// <summary>
        /// Fills the second number line with the chalan number and ends with Footer2 instead of the
        /// signature blocks.
        /// </summary>
        public static void PrintPurchaseOrPurchaseReturn(TrnMainBaseModel TMBMObj)
        {
            _tmObj = new TrnMainBaseModel();
            TrnMainBaseModel TBmodel = new TrnmainSaveAndLoad(TMBMObj).LoadVoucher("", "", "", "RMD_TRNMAIN", "RMD_TRNPROD", "RMD_TRNTRAN");
            if (TBmodel != null)
            {
                _tmObj = TBmodel;
                string builder = string.Empty;
                builder += Header(GlobalClass.company.NAME, GlobalClass.company.ADDRESS, _tmObj.VoucherName);
                builder += BillNo("Bill No.",_tmObj.VCHRNO.ToString(),"Chalan No. ",_tmObj.CHALANNO,_tmObj.TRNDATE,_tmObj.BSDATE.ToString());
                builder += labelValue("Party", _acList.FirstOrDefault(x => x.ACID == _tmObj.TRNAC)?.ACNAME);
                // PI amounts are REALQTY_IN × PRATE; PR amounts are RealQty × PRATE.
                if(_tmObj.VoucherType == VoucherTypeEnum.PI)
                {
                    builder += mainTableDataForPurchaseInvoice(_tmObj.ProdList);
                }
                else if(_tmObj.VoucherType == VoucherTypeEnum.PR)
                {
                    builder += mainTableDataForPurchaseReturn(_tmObj.ProdList);
                }
                builder += amtInWord(total);
                builder += fullLine();
                builder += narration(_tmObj.REMARKS);
                builder += fullLine();
                builder += Environment.NewLine;
                builder += Environment.NewLine;
                builder += Footer2(_tmObj.TRNUSER,"jdoe");
            }
        }

        #region helper
        /// <summary>
        /// Centres each line by left-padding it to (billWidth − length)/2 + length. For example, a
        /// 20-character name pads to 60, giving 40 leading spaces. A value wider than billWidth
        /// comes back unpadded, and a null argument throws.
        /// </summary>
        public static string Header(string companyName, string companyAddress, string voucherName)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"{companyName.PadLeft((billWidth - companyName.Length) / 2 + companyName.Length, ' ')}");
            sb.AppendLine($"{companyAddress.PadLeft((billWidth - companyAddress.Length) / 2 + companyAddress.Length, ' ')}");
            sb.AppendLine($"{voucherName.PadLeft((billWidth - voucherName.Length) / 2 + voucherName.Length, ' ')}");
            return sb.ToString();
        }
        /// <summary>
        /// Lays out five 20-column blocks: dashes, blank, dashes, blank, dashes. The caption row
        /// indents each caption by billWidth/40 = 2 spaces and pads it to 18, so each caption sits
        /// under its dash block.
        /// </summary>
        public static string Footer1()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"{"-".PadRight(billWidth / 5, '-')}{" ".PadRight(billWidth / 5, ' ')}{"-".PadRight(billWidth / 5, '-')}{" ".PadRight(billWidth / 5, ' ')}{"-".PadRight(billWidth / 5, '-')}");
            sb.AppendLine($"{" ".PadRight(billWidth / 40, ' ')}{"(Prepared By)".PadRight((billWidth / 5) - (billWidth / 40), ' ')}{" ".PadRight(billWidth / 5, ' ')}{" ".PadRight(billWidth / 40, ' ')}{"(Approved By)".PadRight((billWidth / 5) - (billWidth / 40), ' ')}{" ".PadRight(billWidth / 5, ' ')}{" ".PadRight(billWidth / 40, ' ')}{"(Receive By)"}");
            return sb.ToString();
        }
        /// <summary>
        /// Appends the current local time in 12-hour form with an AM/PM designator, without a date.
        /// </summary>
        public static string Footer2(string trnUser,string printBy)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"{"Trn. User : "}{trnUser}");
            sb.AppendLine($"{"Print By  : "}{printBy}{" ".PadRight(2,' ')}{"("}{DateTime.Now.ToString("hh:mm:ss tt")}{")"}");
            return sb.ToString();
        }
        public static string fullLine()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"{"-".PadRight(billWidth, '-')}");
            return sb.ToString();
        }
        /// <summary>
        /// Puts the text from LocalSettings.GetAmountInWord between "Rs." and "Only" on one line.
        /// </summary>
        public static string amtInWord(decimal totalAmt)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"{"In Words : Rs."}{LocalSettings.GetAmountInWord(totalAmt)}{" Only"}");
            return sb.ToString();
        }
        public static string narration(string narration)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"{"Narration : "}{narration}");
            return sb.ToString();
        }
        /// <summary>
        /// Each line fills 100 columns: label padded to 13 plus ": " takes 15, and "Date : " plus a
        /// 10-character MM/dd/yyyy takes 17. For example, billNo "125" gets 100 − 15 − 17 − 3 = 65
        /// spaces. billNo and chalanNo must be non-null, and a value over 68 characters makes the
        /// pad width negative, so PadRight throws.
        /// </summary>
        public static string BillNo(string billLabelName,string billNo, string chalanLabelName, string chalanNo, DateTime date,string miti)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"{billLabelName.PadRight(13, ' ')}{": "}{billNo}{" ".PadRight(billWidth - 15 - 17 - billNo.Length, ' ')}{"Date : "}{date.ToString("MM/dd/yyyy")}");
            sb.AppendLine($"{chalanLabelName.PadRight(13, ' ')}{": "}{chalanNo}{" ".PadRight(billWidth - 15 - 17 - chalanNo.Length, ' ')}{"Miti : "}{miti}");
            return sb.ToString();
        }
        /// <summary>
        /// Starts values at column 15 to line up with BillNo. A null value prints as empty, while a
        /// null label throws.
        /// </summary>
        public static string labelValue(string label, string value)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"{label.PadRight(13, ' ')}{": "}{value}");
            return sb.ToString();
        }

        /// <summary>
        /// Columns are 4 serial + 81 account + 15 amount = 100. Rows and total both read CRAMNT, so
        /// credits of 500.00 and 250.50 print a total of 750.50.
        /// </summary>
        public static string mainTableDataForReceiptVoucher(ObservableCollection<TrnTran> oc)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"{"-".PadRight(billWidth,'-')}");
            sb.AppendLine($"{"Sn".PadRight(4,' ')}{"Particulars".PadRight(billWidth-19,' ')}{"Amount".PadLeft(15,' ')}");
            sb.AppendLine($"{"-".PadRight(billWidth, '-')}");
            int i = 0;
            foreach(TrnTran tt in oc)
            {
                // Attaches the cached account whose ACID equals A_ACID to the row, or null when
                // none matches, before ACNAME is printed.
                tt.AccountItem = _acList.Where(x => x.ACID == tt.A_ACID).FirstOrDefault();
                sb.AppendLine($"{(++i).ToString().PadRight(4,' ')}{tt.ACNAME.PadRight(billWidth-19,' ')}{tt.CRAMNT.ToString("#0.00").PadLeft(15,' ')}");
            }

            // On an empty list this is skipped, and total keeps its earlier value.
            if (oc.Count>0)
            {
                total = oc.Sum(t => t.CRAMNT);
            }
            sb.AppendLine($"{" ".PadRight(billWidth, ' ')}");
            // 32 dashes are right-aligned so they rule off only the total label and amount area.
            sb.AppendLine($"{"-".PadRight(32,'-').PadLeft(billWidth, ' ')}");
            // The label is right-aligned to column 85, so the 15-wide amount ends at column 100
            // under the Amount heading.
            sb.AppendLine($"{"Total Amount : ".PadLeft(billWidth-15,' ')}{total.ToString("#0.00").PadLeft(15,' ')}");
            sb.AppendLine($"{"-".PadRight(billWidth, '-')}");
            return sb.ToString();
        }

        /// <summary>
        /// Same layout as the receipt table, but rows and total read DRAMNT.
        /// </summary>
        public static string mainTableDataForPaymentVoucher(ObservableCollection<TrnTran> oc)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"{"-".PadRight(billWidth,'-')}");
            sb.AppendLine($"{"Sn".PadRight(4,' ')}{"Particulars".PadRight(billWidth-19,' ')}{"Amount".PadLeft(15,' ')}");
            sb.AppendLine($"{"-".PadRight(billWidth, '-')}");
            int i = 0;
            foreach(TrnTran tt in oc)
            {
                tt.AccountItem = _acList.Where(x => x.ACID == tt.A_ACID).FirstOrDefault();
                sb.AppendLine($"{(++i).ToString().PadRight(4,' ')}{tt.ACNAME.PadRight(billWidth-19,' ')}{tt.DRAMNT.ToString("#0.00").PadLeft(15,' ')}");
            }

            if (oc.Count > 0)
            {
                total = oc.Sum(t => t.DRAMNT);
            }
            sb.AppendLine($"{" ".PadRight(billWidth, ' ')}");
            sb.AppendLine($"{"-".PadRight(32,'-').PadLeft(billWidth, ' ')}");
            sb.AppendLine($"{"Total Amount : ".PadLeft(billWidth-15,' ')}{total.ToString("#0.00").PadLeft(15,' ')}");
            sb.AppendLine($"{"-".PadRight(billWidth, '-')}");
            return sb.ToString();
        }

        /// <summary>
        /// Columns are 4 + 47 + 8 + 6 + 10 + 10 + 15 = 100. The quantity prints without decimals
        /// while the amount uses the exact product, so 3 × 12.50 prints 37.50.
        /// </summary>
        public static string mainTableDataForPurchaseInvoice(ObservableCollection<TrnProd> oc)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"{"-".PadRight(billWidth,'-')}");
            sb.AppendLine($"{"Sn".PadRight(4,' ')}{"Particulars".PadRight(billWidth-53,' ')}{"Pcode".PadLeft(8,' ')}{"Qty".PadLeft(6,' ')}{"S-Rate".PadLeft(10,' ')}{"P-Rate".PadLeft(10,' ')}{"Amount".PadLeft(15,' ')}");
            sb.AppendLine($"{"-".PadRight(billWidth, '-')}");
            int i = 0;
            foreach(TrnProd tp in oc)
            {
                // DESCRIPTION and MENUCODE must be non-null. Longer values are not cut, so they
                // push later columns to the right.
                sb.AppendLine($"{(++i).ToString().PadRight(4,' ')}{tp.DESCRIPTION.PadRight(billWidth-53,' ')}{tp.MENUCODE.PadLeft(8,' ')}{tp.REALQTY_IN.ToString("#0").PadLeft(6,' ')}{tp.SPRICE.ToString("#0.00").PadLeft(10,' ')}{tp.PRATE.ToString("#0.00").PadLeft(10,' ')}{(tp.REALQTY_IN*tp.PRATE).ToString("#0.00").PadLeft(15,' ')}");
            }
            if (oc.Count > 0)
            {
                total = oc.Sum(p => p.REALQTY_IN * p.PRATE);
            }
            sb.AppendLine($"{" ".PadRight(billWidth, ' ')}");
            sb.AppendLine($"{"-".PadRight(32,'-').PadLeft(billWidth, ' ')}");
            sb.AppendLine($"{"Net Amount : ".PadLeft(billWidth - 15, ' ')}{total.ToString("#0.00").PadLeft(15, ' ')}");
            sb.AppendLine($"{"-".PadRight(billWidth, '-')}");
            return sb.ToString();
        }

        /// <summary>
        /// Reads RealQty and ALTUNIT. The row columns are 4 + 37 + 6 + 8 + 10 + 15 = 80 wide.
        /// </summary>
        public static string mainTableDataForPurchaseReturn(ObservableCollection<TrnProd> oc)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"{"-".PadRight(billWidth,'-')}");
            sb.AppendLine($"{"Sn".PadRight(4,' ')}{"Particulars".PadRight(billWidth-63,' ')}{"Qty".PadLeft(6,' ')}{"Unit".PadLeft(8,' ')}{"Rate".PadLeft(10,' ')}{"Amount".PadLeft(15,' ')}");
            sb.AppendLine($"{"-".PadRight(billWidth, '-')}");

            int i = 0;
            foreach(TrnProd tp in oc)
            {
                sb.AppendLine($"{(++i).ToString().PadRight(4,' ')}{tp.DESCRIPTION.PadRight(billWidth-63,' ')}{tp.RealQty.ToString("#0").PadLeft(6,' ')}{tp.ALTUNIT.PadLeft(8,' ')}{tp.PRATE.ToString("#0.00").PadLeft(10,' ')}{(tp.RealQty*tp.PRATE).ToString("#0.00").PadLeft(15,' ')}");
            }
            if (oc.Count > 0)
            {
                total = oc.Sum(p => p.RealQty * p.PRATE);
            }
            sb.AppendLine($"{" ".PadRight(billWidth, ' ')}");
            sb.AppendLine($"{"-".PadRight(32, '-').PadLeft(billWidth, ' ')}");
            sb.AppendLine($"{"Net Amount : ".PadLeft(billWidth - 15, ' ')}{total.ToString("#0.00").PadLeft(15, ' ')}");
            sb.AppendLine($"{"-".PadRight(billWidth, '-')}");
            return sb.ToString();
        }
        /// <summary>
        /// Columns are 4 + 66 + 15 + 15 = 100. Debits and credits are summed separately and both
        /// print. Only the debit sum becomes the shared total, so debits and credits of 1000.00
        /// each give 1000.00 in words.
        /// </summary>
        public static string mainTableDataForJournal(ObservableCollection<TrnTran> oc)
        {
            decimal totalDr=0;
            decimal totalCr = 0;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"{"-".PadRight(billWidth, '-')}");
            sb.AppendLine($"{"Sn".PadRight(4, ' ')}{"Particulars".PadRight(billWidth-34, ' ')}{"Debit".PadLeft(15,' ')}{"Credit".PadLeft(15,' ')}");
            sb.AppendLine($"{"-".PadRight(billWidth, '-')}");

            int i = 0;
            foreach(TrnTran tt in oc)
            {
                sb.AppendLine($"{(++i).ToString().PadRight(4,' ')}{tt.ACNAME.PadRight(billWidth-34,' ')}{tt.DRAMNT.ToString("#0.00").PadLeft(15,' ')}{tt.CRAMNT.ToString("#0.00").PadLeft(15,' ')}");
            }
            if (oc.Count > 0)
            {
                totalDr = oc.Sum(t => t.DRAMNT);
                totalCr = oc.Sum(t => t.CRAMNT);
                total = totalDr;
            }
            sb.AppendLine($"{" ".PadRight(billWidth, ' ')}");
            // 41 dashes are right-aligned to span the end of the "Total : " label, which is padded
            // to column 70, and both 15-wide totals.
            sb.AppendLine($"{"-".PadRight(41, '-').PadLeft(billWidth, ' ')}");
            sb.AppendLine($"{"Total : ".PadLeft(billWidth-30,' ')}{totalDr.ToString("#0.00").PadLeft(15,' ')}{totalCr.ToString("#0.00").PadLeft(15,' ')}");
            sb.AppendLine($"{"-".PadRight(billWidth, '-')}");
            return sb.ToString();
        }
        #endregion
    }
}
