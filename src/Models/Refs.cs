/*
 * Plain data holder for a referenced voucher: its number, challan number, dates, total amount,
 * billing party and address, source and destination division names, time, account, VAT number and
 * remarks. Each property reads and writes its own backing field with no validation and no change
 * notification. Bound views therefore do not refresh when a value changes after binding. Nothing
 * here ties the fields to one another, so callers must fill related values consistently
 * themselves.
 */
using System;
namespace POS.Models
{
    public class Refs
    {
        int _SNO;
        string _VCHRNO;
        string _CHALANNO;
        /// <summary>
        /// If TRNDATE is never assigned it stays at DateTime.MinValue, while the unassigned string
        /// fields stay null.
        /// </summary>
        DateTime _TRNDATE ;
        string _BSDATE;
        decimal _TOTAMNT;
        string _BILLTO;
        string _BILLTOADD;
        string _NAME;
        string _FROMDIVNAME;
        string _TODIVISIONNAME;
        string _TRNTIME;
        string _PARAC;
        string _VATNO;
        string _Remarks;

        public int SNO
        {
            get { return _SNO; }
            set { _SNO = value; }
        }

        public string VCHRNO
        {
            get { return _VCHRNO; }
            set { _VCHRNO = value; }
        }

        public string CHALANNO
        {
            get { return _CHALANNO; }
            set { _CHALANNO = value; }
        }

        public DateTime TRNDATE
        {
            get { return _TRNDATE; }
            set { _TRNDATE = value; }
        }

        /// <summary>
        /// BSDATE and TRNTIME are free text stored apart from TRNDATE; nothing here derives one
        /// from the other or checks that they agree.
        /// </summary>
        public string BSDATE
        {
            get { return _BSDATE; }
            set { _BSDATE = value; }
        }

        public decimal TOTAMNT
        {
            get { return _TOTAMNT; }
            set { _TOTAMNT = value; }
        }

        public string BILLTO
        {
            get { return _BILLTO; }
            set { _BILLTO = value; }
        }

        public string BILLTOADD
        {
            get { return _BILLTOADD; }
            set { _BILLTOADD = value; }
        }

        public string NAME
        {
            get { return _NAME; }
            set { _NAME = value; }
        }


        public string FROMDIVNAME
        {
            get { return _FROMDIVNAME; }
            set { _FROMDIVNAME = value; }
        }


        public string TODIVISIONNAME
        {
            get { return _TODIVISIONNAME; }
            set { _TODIVISIONNAME = value; }
        }



        public string TRNTIME
        {
            get { return _TRNTIME; }
            set { _TRNTIME = value; }
        }



        public string PARAC
        {
            get { return _PARAC; }
            set { _PARAC = value; }
        }

        public string VATNO
        {
            get { return _VATNO; }
            set { _VATNO = value; }
        }
        public string Remarks
        {
            get { return _Remarks; }
            set { _Remarks = value; }
        }

    }

}
