/*
 * Holds one vehicle's identifying details as properties for binding. Each setter stores its value
 * and then raises a change notice under the property's own name, so a bound view updates field by
 * field.
 */
using ImsPosLibraryCore.Helper;

namespace ImsPosLibraryCore.Models
{
    /// <summary>A vehicle sold or bought as a line, a row of BARCODE_DETAIL: its barcode, registration, chassis and engine numbers.</summary>
    public class Vehicle : BaseModel
    {
        /// <summary>
        /// No setter here checks its value: an empty or null barcode or item code is stored and
        /// notified like any other.
        /// </summary>
        private string _Barcode;
        public string Barcode { get { return _Barcode; } set { _Barcode = value; OnPropertyChanged("Barcode"); } }
        private string _MCODE;
        public string MCODE { get { return _MCODE; } set { _MCODE = value; OnPropertyChanged("MCODE"); } }
        private string _RegistrationNumber;
        public string RegistrationNumber { get { return _RegistrationNumber; } set { _RegistrationNumber = value; OnPropertyChanged("RegistrationNumber"); } }
        private string _ChasisNumber;
        public string ChasisNumber { get { return _ChasisNumber; } set { _ChasisNumber = value; OnPropertyChanged("ChasisNumber"); } }
        private string _EngineNumber;
        public string EngineNumber { get { return _EngineNumber; } set { _EngineNumber = value; OnPropertyChanged("EngineNumber"); } }
        private string _Color;
        public string Color { get { return _Color; } set { _Color = value; OnPropertyChanged("Color"); } }
        private string _Model;
        public string Model { get { return _Model; } set { _Model = value; OnPropertyChanged("Model"); } }
        private string _Remarks;
        public string Remarks { get { return _Remarks; } set { _Remarks = value; OnPropertyChanged("Remarks"); } }
        private string _DELIVERY_VOUCHER;
        public string DELIVERY_VOUCHER { get { return _DELIVERY_VOUCHER; } set { _DELIVERY_VOUCHER = value; OnPropertyChanged("DELIVERY_VOUCHER"); } }
        /// <summary>
        /// Like the other setters, this one raises its notice on every assignment, even when the
        /// value does not change.
        /// </summary>
        private bool _isSelected;
        public bool isSelected { get { return _isSelected; } set { _isSelected = value; OnPropertyChanged("isSelected"); } }
    }
}
