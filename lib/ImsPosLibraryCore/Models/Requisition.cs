/*
 * Holds a requisition header for a screen and its lines in one object. The dates, warehouses and
 * divisions raise change notifications so bound fields update.
 */
using ImsPosLibraryCore.Helper;
using System;
using System.Collections.ObjectModel;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of REQUISITION: a request from one warehouse and division (From) for stock from
    /// another (To), with its lines in Requisition_Details.
    /// </summary>
    public class Requisition : BaseModel
    {
        /// <summary>
        /// The key the detail lines carry in their own ReqId.
        /// </summary>
        private int _ReqId;
        public int ReqId { get { return _ReqId; } set { _ReqId = value; OnPropertyChanged("ReqId"); } }
        private DateTime _TDate;
        public DateTime TDate { get { return _TDate; } set { _TDate = value; OnPropertyChanged("TDate"); } }
        private DateTime _Exp_DeliveryDate;
        public DateTime Exp_DeliveryDate { get { return _Exp_DeliveryDate; } set { _Exp_DeliveryDate = value; OnPropertyChanged("Exp_DeliveryDate"); } }
        private string _FromDivision;
        public string FromDivision { get { return _FromDivision; } set { _FromDivision = value; OnPropertyChanged("FromDivision"); } }
        private string _FromWarehouse;
        public string FromWarehouse { get { return _FromWarehouse; } set { _FromWarehouse = value; OnPropertyChanged("FromWarehouse"); } }
        private string _ToDivision;
        public string ToDivision { get { return _ToDivision; } set { _ToDivision = value; OnPropertyChanged("ToDivision"); } }
        private string _ToWarehouse;
        public string ToWarehouse { get { return _ToWarehouse; } set { _ToWarehouse = value; OnPropertyChanged("ToWarehouse"); } }
        /// <summary>
        /// Plain properties with no change notification, so a screen is not told when they change.
        /// </summary>
        public string TUser { get; set; }
        public string TRNTIME { get; set; }
        /// <summary>
        /// Starts null, not empty; a caller must assign a collection before adding lines.
        /// </summary>
        private ObservableCollection<Requisition_Detail> _Requisition_Details;
        public ObservableCollection<Requisition_Detail> Requisition_Details { get { return _Requisition_Details; } set { _Requisition_Details = value; OnPropertyChanged("Requisition_Details"); } }
    }
}
