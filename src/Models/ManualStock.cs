/*
 * Carries the fields of one manual stock entry, such as SHEETNO, MCODE, MENUCODE, QTY, WAREHOUSE,
 * BATCH and TRNDATE, as bindable properties. Each setter stores the value and then raises a change
 * notice with the property's own name, so bound views refresh. No setter checks or converts its
 * input.
 */
using ImsPosLibraryCore.Helper;
using System;

namespace POS.Models
{
    public class ManualStock : BaseModel
    {
        /// <summary>
        /// An int, so a new instance starts at 0 until assigned.
        /// </summary>
        private int _TNO;

        public int TNO
        {
            get { return _TNO; }
            set { _TNO = value; OnPropertyChanged("TNO"); }
        }
        private string _BATCH;

        public string BATCH
        {
            get { return _BATCH; }
            set { _BATCH = value; OnPropertyChanged("BATCH"); }
        }
        private int _SHEETNO;

        public int SHEETNO
        {
            get { return _SHEETNO; }
            set { _SHEETNO = value; OnPropertyChanged("SHEETNO"); }
        }
        private string _MCODE;

        public string MCODE
        {
            get { return _MCODE; }
            set { _MCODE = value; OnPropertyChanged("MCODE"); }
        }
        private string _MENUCODE;

        public string MENUCODE
        {
            get { return _MENUCODE; }
            set { _MENUCODE = value; OnPropertyChanged("MENUCODE"); }
        }
        /// <summary>
        /// A decimal, so fractional quantities such as 2.5 are kept exactly; zero or negative
        /// values are stored as given because the setter applies no range check.
        /// </summary>
        private decimal _QTY;

        public decimal QTY
        {
            get { return _QTY; }
            set { _QTY = value; OnPropertyChanged("QTY"); }
        }
        private string _WAREHOUSE;

        public string WAREHOUSE
        {
            get { return _WAREHOUSE; }
            set { _WAREHOUSE = value; OnPropertyChanged("WAREHOUSE"); }
        }
        private string _TRNUSER;

        public string TRNUSER
        {
            get { return _TRNUSER; }
            set { _TRNUSER = value; OnPropertyChanged("TRNUSER"); }
        }
        /// <summary>
        /// Held as a string apart from TRNDATE, which is a DateTime; this class does not keep the
        /// two in step.
        /// </summary>
        private string _TRNTIME;

        public string TRNTIME
        {
            get { return _TRNTIME; }
            set { _TRNTIME = value; OnPropertyChanged("TRNTIME"); }
        }
        /// <summary>
        /// A DateTime value type, so an unset entry holds DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _TRNDATE;

        public DateTime TRNDATE
        {
            get { return _TRNDATE; }
            set { _TRNDATE = value; OnPropertyChanged("TRNDATE"); }
        }
        private string _ADJREFBILLNO;

        public string ADJREFBILLNO
        {
            get { return _ADJREFBILLNO; }
            set { _ADJREFBILLNO = value; OnPropertyChanged("ADJREFBILLNO"); }
        }
        private string _BCODE;

        public string BCODE
        {
            get { return _BCODE; }
            set { _BCODE = value; OnPropertyChanged("BCODE"); }
        }
        private string _DIVISION;

        public string DIVISION
        {
            get { return _DIVISION; }
            set { _DIVISION = value; OnPropertyChanged("DIVISION"); }
        }
        /// <summary>
        /// Stored as a string, as is MRG_SHEETNO, although SHEETNO is an int.
        /// </summary>
        private string _MRG_ID;

        public string MRG_ID
        {
            get { return _MRG_ID; }
            set { _MRG_ID = value; OnPropertyChanged("MRG_ID"); }
        }
        private string _MRG_SHEETNO;

        public string MRG_SHEETNO
        {
            get { return _MRG_SHEETNO; }
            set { _MRG_SHEETNO = value; OnPropertyChanged("MRG_SHEETNO"); }
        }
        /// <summary>
        /// The change notice uses this exact spelling, PhiscalID, so bindings must use the same
        /// name.
        /// </summary>
        private string _PhiscalID;

        public string PhiscalID
        {
            get { return _PhiscalID; }
            set { _PhiscalID = value; OnPropertyChanged("PhiscalID"); }
        }
        private string _LOCATION;

        public string LOCATION
        {
            get { return _LOCATION; }
            set { _LOCATION = value; OnPropertyChanged("LOCATION"); }
        }
        private string _DESCA;

        public string DESCA
        {
            get { return _DESCA; }
            set { _DESCA = value; OnPropertyChanged("DESCA"); }
        }
        /// <summary>
        /// The only mixed-case property here; its change notice is raised as "Unit", matching the
        /// property name exactly.
        /// </summary>
        private string _Unit;

        public string Unit
        {
            get { return _Unit; }
            set { _Unit = value; OnPropertyChanged("Unit"); }
        }
    }
}
