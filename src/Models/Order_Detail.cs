/*
 * Carries one order line whose FISCALID, DIVISION and ORDNO mirror the same-named properties of
 * Order_Main, plus an item code, rate, quantity, unit and remarks; each setter raises a change
 * notice under its property name.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;

namespace POS.Models
{
    public class Order_Detail : BaseModel
    {
        private string _FISCALID;

        public string FISCALID
        {
            get { return _FISCALID; }
            set { _FISCALID = value; OnPropertyChanged("FISCALID"); }
        }

        private string _DIVISION;

        public string DIVISION
        {
            get { return _DIVISION; }
            set { _DIVISION = value; OnPropertyChanged("DIVISION"); }
        }

        private string _MCODE;

        public string MCODE
        {
            get { return _MCODE; }
            set { _MCODE = value; OnPropertyChanged("MCODE");}
        }

        /// <summary>
        /// The field is _ORDERNO, but the property and its change notice are ORDNO, matching
        /// Order_Main.
        /// </summary>
        private string _ORDERNO;

        public string ORDNO
        {
            get { return _ORDERNO; }
            set { _ORDERNO = value; OnPropertyChanged("ORDNO"); }
        }

        /// <summary>
        /// RATE and QUANTITY are doubles here, whereas OrderProd uses decimal, so values such as
        /// 0.1 may not be held exactly.
        /// </summary>
        private double _RATE;

        public double RATE
        {
            get { return _RATE; }
            set { _RATE = value; OnPropertyChanged("RATE"); }
        }

        private double _QUANTITY;

        public double QUANTITY
        {
            get { return _QUANTITY; }
            set { _QUANTITY = value; OnPropertyChanged("QUANTITY"); }
        }

        private string _UNIT;

        public string UNIT
        {
            get { return _UNIT; }
            set { _UNIT = value; OnPropertyChanged("UNIT"); }
        }

        private string _REMARKS;

        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; OnPropertyChanged("REMARKS"); }
        }
    }
}
