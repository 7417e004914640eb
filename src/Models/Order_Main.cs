/*
 * Holds an order header: fiscal and division identifiers, order number, dates, delivery and
 * voucher references, member number, the customer and the list of Order_Detail lines. Most
 * properties raise a change notice when set, but DELIVERYADDRESS and MOBILENO are auto-properties
 * and raise none. OrderDetail is a plain List, so adding or removing lines raises no collection
 * change; only replacing the whole list notifies.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;

namespace POS.Models
{
    public class Order_Main : BaseModel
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

        private string _ORDERNO;

        public string ORDNO
        {
            get { return _ORDERNO; }
            set { _ORDERNO = value; OnPropertyChanged("ORDNO");}
        }

        /// <summary>
        /// A DateTime value, as are ESTIMATEDDELIVERY and DELIVERYDATE, so each holds
        /// DateTime.MinValue until assigned.
        /// </summary>
        private DateTime _TRNDATE;

        public DateTime TRNDATE
        {
            get { return _TRNDATE; }
            set { _TRNDATE = value; OnPropertyChanged("TRNDATE");}
        }

        /// <summary>
        /// The time is kept as a string apart from TRNDATE, so the two can disagree; nothing here
        /// combines them.
        /// </summary>
        private string _TRNTIME;

        public string TRNTIME
        {
            get { return _TRNTIME; }
            set { _TRNTIME = value; OnPropertyChanged("TRNTIME"); }
        }

        private string _REFNO;

        public string REFNO
        {
            get { return _REFNO; }
            set { _REFNO = value; OnPropertyChanged("REFNO");}
        }

        private DateTime _ESTIMATEDDELIVERY;

        public DateTime ESTIMATEDDELIVERY
        {
            get { return _ESTIMATEDDELIVERY; }
            set { _ESTIMATEDDELIVERY = value; OnPropertyChanged("ESTIMATEDDELIVERY");}
        }

        private string _REMARKS;

        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; OnPropertyChanged("REMARKS"); }
        }

        private string _TRNUSER;

        public string TRNUSER
        {
            get { return _TRNUSER; }
            set { _TRNUSER = value; OnPropertyChanged("TRNUSER"); }
        }

        private DateTime _DELIVERYDATE;

        public DateTime DELIVERYDATE
        {
            get { return _DELIVERYDATE; }
            set { _DELIVERYDATE = value; OnPropertyChanged("DELIVERYDATE");}
        }

        private string _DELIVERYNO;

        public string DELIVERYNO
        {
            get { return _DELIVERYNO; }
            set { _DELIVERYNO = value; OnPropertyChanged("DELIVERYNO");}
        }

        private string _VOUCHERNO;

        public string VOUCHERNO
        {
            get { return _VOUCHERNO; }
            set { _VOUCHERNO = value; OnPropertyChanged("VOUCHERNO");}
        }

        /// <summary>
        /// A plain member number string; this class does not tie it to OrderCustomer or fill one
        /// from the other.
        /// </summary>
        private string _MEMBERNO;

        public string MEMBERNO
        {
            get { return _MEMBERNO; }
            set { _MEMBERNO = value; OnPropertyChanged("MEMBERNO");}
        }

        /// <summary>
        /// Replacing the customer raises a notice under OrderCustomer; changes made inside the
        /// customer object do not pass through this notice.
        /// </summary>
        private Customer _OrderCustomer;

        public Customer OrderCustomer
        {
            get { return _OrderCustomer; }
            set { _OrderCustomer = value; OnPropertyChanged("OrderCustomer"); }
        }

        /// <summary>
        /// Left null until assigned, so callers must create a list before adding Order_Detail
        /// lines.
        /// </summary>
        private List<Order_Detail> _OrderDetail;

        public List<Order_Detail> OrderDetail
        {
            get { return _OrderDetail; }
            set { _OrderDetail = value; OnPropertyChanged("OrderDetail"); }
        }
        public string DELIVERYADDRESS
        { get; set; }
        public string MOBILENO
        { get; set; }
    }
}
