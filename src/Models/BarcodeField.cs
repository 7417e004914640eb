/*
 * Holds one barcode element's editable state: the Content string, its X and Y position, Height and
 * Rotation, and three ReadableBarcode settings (a byte, a size and a FontWeight). Each property
 * has a private backing field, and its setter stores the value and then calls OnPropertyChanged,
 * inherited from BaseModel, with the property's own name. The only link between properties is that
 * assigning 0 to ReadableBarcode also resets ReadableBarcodeSize.
 */
using ImsPosLibraryCore.Helper;
using System.Windows;

namespace POS.Models
{
    public class BarcodeField : BaseModel
    {
        /// <summary>
        /// Content starts as an empty string rather than null, while the double and byte fields
        /// start at 0.
        /// </summary>
        private string _Content = "";
        private double _X;
        private double _Y;
        private double _Height;
        private double _Rotation;
        private byte _ReadableBarcode;
        private double _ReadableBarcodeSize;
        private FontWeight _ReadableBarcodeWeight;
        public FontWeight ReadableBarcodeWeight
        {
            get { return _ReadableBarcodeWeight; }
            set
            {
                _ReadableBarcodeWeight = value;
                OnPropertyChanged("ReadableBarcodeWeight");
            }
        }
        public double ReadableBarcodeSize
        {
            get { return _ReadableBarcodeSize; }
            set
            {
                _ReadableBarcodeSize = value;
                OnPropertyChanged("ReadableBarcodeSize");
            }
        }
        public byte ReadableBarcode
        {
            get { return _ReadableBarcode; }
            set
            {
                _ReadableBarcode = value;
                // Zero also clears the size through its property setter. For example, assigning 0
                // while the size is 12 leaves the size at 0 and raises ReadableBarcodeSize before
                // ReadableBarcode. Any nonzero value leaves the size untouched.
                if (value == 0) ReadableBarcodeSize = 0;
                OnPropertyChanged("ReadableBarcode");
            }
        }
        public string Content
        {
            get { return _Content; }
            set
            {
                _Content = value;
                OnPropertyChanged("Content");
            }
        }
        public double Rotation
        {
            get { return _Rotation; }
            set
            {
                _Rotation = value;
                OnPropertyChanged("Rotation");
            }
        }
        public double Height
        {
            get { return _Height; }
            set
            {
                _Height = value;
                OnPropertyChanged("Height");
            }
        }
        public double Y
        {
            get { return _Y; }
            set
            {
                _Y = value;
                OnPropertyChanged("Y");
            }
        }
        public double X
        {
            get { return _X; }
            set
            {
                _X = value;
                OnPropertyChanged("X");
            }
        }
    }
}
