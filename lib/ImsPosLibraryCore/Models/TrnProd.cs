using System;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// The voucher line the screens edit: the RMD_TRNPROD row with the product, batch, vehicle and
    /// unit it was entered with, and the figures the pick lists show beside it.
    /// </summary>
    public class TrnProd : TTrnProd
    {
        private string _COLOR;
        public string COLOR { get { return _COLOR; } set { _COLOR = value; OnPropertyChanged("COLOR"); } }
        private string _SIZE;
        public string SIZE { get { return _SIZE; } set { _SIZE = value; OnPropertyChanged("SIZE"); } }
        private string _MasterMCode;
        public string MasterMCode { get { return _MasterMCode; } set { _MasterMCode = value; OnPropertyChanged("MasterMCode"); } }
        private string _Mcat;
        public string Mcat { get { return _Mcat; } set { _Mcat = value; OnPropertyChanged("Mcat"); } }
        private string _MGROUP;
        public string MGROUP { get { return _MGROUP; } set { _MGROUP = value; OnPropertyChanged("MGROUP"); } }
        private string _PARENT;
        public string PARENT { get { return _PARENT; } set { _PARENT = value; OnPropertyChanged("PARENT"); } }
        private string _Supplier;
        public string Supplier { get { return _Supplier; } set { _Supplier = value; OnPropertyChanged("Supplier"); } }
        private decimal _QUANTITY2;
        public decimal QUANTITY2 { get { return _QUANTITY2; } set { _QUANTITY2 = value; OnPropertyChanged("QUANTITY2"); } }
        private decimal _DiscountByAmt;
        public decimal DiscountByAmt { get { return _DiscountByAmt; } set { _DiscountByAmt = value; OnPropertyChanged("DiscountByAmt"); } }
        private decimal _DiscountByPercent;
        public decimal DiscountByPercent { get { return _DiscountByPercent; } set { _DiscountByPercent = value; OnPropertyChanged("DiscountByPercent"); } }
        private decimal _STOCK;
        public decimal STOCK { get { return _STOCK; } set { _STOCK = value; OnPropertyChanged("STOCK"); } }
        private decimal _RequisitionQuantity;
        public decimal RequisitionQuantity { get { return _RequisitionQuantity; } set { _RequisitionQuantity = value; OnPropertyChanged("RequisitionQuantity"); } }
        private decimal _QuantityDifference;
        public decimal QuantityDifference { get { return _QuantityDifference; } set { _QuantityDifference = value; OnPropertyChanged("QuantityDifference"); } }
        private DateTime _TDate;
        public DateTime TDate { get { return _TDate; } set { _TDate = value; OnPropertyChanged("TDate"); } }
        private bool _RowChecked;
        public bool RowChecked { get { return _RowChecked; } set { _RowChecked = value; OnPropertyChanged("RowChecked"); } }
        private Product _Product;
        public Product Product { get { return _Product; } set { _Product = value; OnPropertyChanged("Product"); } }
        private TBatch _BatchDetails;
        public TBatch BatchDetails { get { return _BatchDetails; } set { _BatchDetails = value; OnPropertyChanged("BatchDetails"); } }
        private Vehicle _VehicleDetails;
        public Vehicle VehicleDetails { get { return _VehicleDetails; } set { _VehicleDetails = value; OnPropertyChanged("VehicleDetails"); } }
        private UnitAndQty _unitQty;
        public UnitAndQty unitQty { get { return _unitQty; } set { _unitQty = value; OnPropertyChanged("unitQty"); } }
        private int _Ptype;
        public int Ptype { get { return _Ptype; } set { _Ptype = value; OnPropertyChanged("Ptype"); } }

        /// <summary>A copy of the line; it shares the product, batch and vehicle of the line.</summary>
        public object Clone()
        {
            return (TrnProd)MemberwiseClone();
        }

        /// <summary>
        /// Turns a line entered as coming in outward, as a purchase return's save does: the incoming
        /// quantities become outgoing ones. A line already outward (saved before) stays as it is.
        /// </summary>
        public void TurnOutward()
        {
            if (RealQty != 0) return;
            (RealQty, REALQTY_IN) = (REALQTY_IN, RealQty);
            (AltQty, ALTQTY_IN) = (ALTQTY_IN, AltQty);
        }
    }
}
