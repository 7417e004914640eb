/*
 * Holds voucher header values (DIVISION, VCHRNO, PhiscalID, VNumber, PARTY, TRANAC, warehouses,
 * COSTCENTER, REMARKS). It also exposes TakenBy, a read-only value pulled from REMARKS when that
 * text is a JSON object. Each setter stores its backing field and calls OnPropertyChanged with its
 * own name. The REMARKS setter also notifies TakenBy, because TakenBy is derived from it.
 */
using ImsPosLibraryCore.Helper;
using Newtonsoft.Json.Linq;
using System;

namespace POS.Models
{
    public class ForVoucharNumber : BaseModel
    {
        private string _DIVISION;
        private string _VCHRNO;
        private string _PhiscalID;
        private int _VNumber;
        private string _PARTY;
        private string _TRANAC;
        private string _WarehouseFrom;
        private string _WarehouseTo;
        private string _COSTCENTER;
        private string _REMARKS;
        /// <summary>
        /// This is the cache for TakenBy: it holds the last successfully parsed value and is
        /// changed only by the TakenBy getter.
        /// </summary>
        private string _TakenBy;

        public string DIVISION
        {
            get
            {
                return _DIVISION;
            }
            set
            {
                _DIVISION = value;
                OnPropertyChanged("DIVISION");
            }
        }
        public string VCHRNO
        {
            get
            {
                return _VCHRNO;
            }
            set
            {
                _VCHRNO = value;
                OnPropertyChanged("VCHRNO");
            }
        }
        public string PhiscalID
        {
            get
            {
                return _PhiscalID;
            }
            set
            {
                _PhiscalID = value;
                OnPropertyChanged("PhiscalID");
            }
        }
        public int VNumber
        {
            get
            {
                return _VNumber;
            }
            set
            {
                _VNumber = value;
                OnPropertyChanged("VNumber");
            }
        }
        public string PARTY
        {
            get
            {
                return _PARTY;
            }
            set
            {
                _PARTY = value;
                OnPropertyChanged("PARTY");
            }
        }
        public string TRANAC
        {
            get
            {
                return _TRANAC;
            }
            set
            {
                _TRANAC = value;
                OnPropertyChanged("TRANAC");
            }
        }
        public string WarehouseFrom
        {
            get
            {
                return _WarehouseFrom;
            }
            set
            {
                _WarehouseFrom = value;
                OnPropertyChanged("WarehouseFrom");
            }
        }
        public string WarehouseTo
        {
            get
            {
                return _WarehouseTo;
            }
            set
            {
                _WarehouseTo = value;
                OnPropertyChanged("WarehouseTo");
            }
        }
        public string COSTCENTER
        {
            get
            {
                return _COSTCENTER;
            }
            set
            {
                _COSTCENTER = value;
                OnPropertyChanged("COSTCENTER");
            }
        }
        public string REMARKS
        {
            get
            {
                return _REMARKS;
            }
            set
            {
                _REMARKS = value;
                OnPropertyChanged("REMARKS");
                // TakenBy has no setter of its own, so this call is its only change notification;
                // without it, anything listening for TakenBy would not learn that REMARKS changed.
                OnPropertyChanged("TakenBy");
            }
        }

        public string TakenBy
        {
            get
            {
                // The getter parses on every read. For example, REMARKS {"TakenBy":"Desk"} returns
                // "Desk", and if the key is absent the dynamic lookup yields null. If REMARKS is
                // null or empty, or if parsing or conversion throws (on plain text or a JSON
                // array, say), the exception is swallowed and the previous cached value is
                // returned. So clearing REMARKS does not clear TakenBy.
                if (!string.IsNullOrEmpty(_REMARKS))
                {
                    try
                    {
                        dynamic jsonData = JObject.Parse(_REMARKS);
                        _TakenBy = jsonData.TakenBy;
                    }
                    catch (Exception) { }
                }
                return _TakenBy;
            }
        }
    }
}
