using ImsPosLibraryCore.Helper;
using System;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of REQUISITION_DETAIL: an item asked for on a requisition, its approval and the
    /// vouchers (purchase order, purchase invoice, issue) that served it. Status 0 is open, 1 closed.
    /// </summary>
    public class Requisition_Detail : BaseModel
    {
        public int ReqId { get; set; }
        private int _SNo;
        public int SNo { get { return _SNo; } set { _SNo = value; OnPropertyChanged("SNo"); } }
        private string _Mcode;
        public string Mcode { get { return _Mcode; } set { _Mcode = value; OnPropertyChanged("Mcode"); } }
        private string _MenuCode;
        public string MenuCode { get { return _MenuCode; } set { _MenuCode = value; OnPropertyChanged("MenuCode"); } }
        private string _Desca;
        public string Desca { get { return _Desca; } set { _Desca = value; OnPropertyChanged("Desca"); } }
        private string _Bcode;
        public string Bcode { get { return _Bcode; } set { _Bcode = value; OnPropertyChanged("Bcode"); } }
        private string _Unit;
        public string Unit { get { return _Unit; } set { _Unit = value; OnPropertyChanged("Unit"); } }
        private decimal _Quantity;
        public decimal Quantity { get { return _Quantity; } set { _Quantity = value; OnPropertyChanged("Quantity"); } }
        public decimal ApprovedQty { get; set; }
        public string ApprovedUser { get; set; }
        /// <summary>When the line was approved; a line added on the screen is dated when it is made, so it can be stored.</summary>
        public DateTime ApprovedDate { get; set; } = DateTime.Now;
        public byte Status { get; set; }
        public string PONumber { get; set; }
        public string PINumber { get; set; }
        public string IssueNumber { get; set; }
        private Product _Item;
        /// <summary>The item the line asks for (not stored; found by Mcode).</summary>
        public Product Item { get { return _Item; } set { _Item = value; OnPropertyChanged("Item"); } }
    }
}
