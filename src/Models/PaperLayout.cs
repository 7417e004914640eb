/*
 * Holds a sticker printing layout: the printer name, paper width and height, top and left margins,
 * sticker width, height, gaps, corner radius and border, plus PrintSpeed, PrintDensity, Sensor and
 * Offset. Each of the fifteen properties has a private backing field, and its setter stores the
 * value and then calls OnPropertyChanged from BaseModel with the property's own name. No setter
 * touches another property, so they can be assigned in any order.
 */
using ImsPosLibraryCore.Helper;

namespace POS.Models
{
    public class PaperLayout : BaseModel
    {
        /// <summary>
        /// String fields start as null and double fields at 0 until assigned.
        /// </summary>
        private string _PrinterName;
        /// <summary>
        /// The sizes, margins and gaps are plain doubles with no unit conversion, range check or
        /// relation enforced here. Zero or negative values, and a sticker wider than the paper, are
        /// all accepted.
        /// </summary>
        private double _PaperWidth;
        private double _PaperHeight;
        private double _TopMargin;
        private double _LeftMargin;
        private double _StickerWidth;
        private double _StickerHeight;
        private double _HorizontalGap;
        private double _VerticalGap;
        private double _StickerCornerRadius;
        /// <summary>
        /// StickerBorder, PrintDensity, Sensor and Offset are kept as text, while PrintSpeed is
        /// numeric. None of them is parsed or validated in this class.
        /// </summary>
        private string _StickerBorder;
        private double _PrintSpeed;
        private string _PrintDensity;
        private string _Sensor;
        private string _Offset;
        /// <summary>
        /// Setters skip any equality test, so assigning an unchanged value still raises the
        /// notification.
        /// </summary>
        public string PrinterName
        {
            get { return _PrinterName; }
            set
            {
                _PrinterName = value;
                OnPropertyChanged("PrinterName");
            }
        }
        public double StickerCornerRadius
        {
            get { return _StickerCornerRadius; }
            set
            {
                _StickerCornerRadius = value;
                OnPropertyChanged("StickerCornerRadius");
            }
        }
        public string StickerBorder
        {
            get { return _StickerBorder; }
            set
            {
                _StickerBorder = value;
                OnPropertyChanged("StickerBorder");
            }
        }
        public double VerticalGap
        {
            get { return _VerticalGap; }
            set
            {
                _VerticalGap = value;
                OnPropertyChanged("VerticalGap");
            }
        }
        public double HorizontalGap
        {
            get { return _HorizontalGap; }
            set
            {
                _HorizontalGap = value;
                OnPropertyChanged("HorizontalGap");
            }
        }
        public double StickerHeight
        {
            get { return _StickerHeight; }
            set
            {
                _StickerHeight = value;
                OnPropertyChanged("StickerHeight");
            }
        }
        public double StickerWidth
        {
            get { return _StickerWidth; }
            set
            {
                _StickerWidth = value;
                OnPropertyChanged("StickerWidth");
            }
        }
        public double LeftMargin
        {
            get { return _LeftMargin; }
            set
            {
                _LeftMargin = value;
                OnPropertyChanged("LeftMargin");
            }
        }
        public double TopMargin
        {
            get { return _TopMargin; }
            set
            {
                _TopMargin = value;
                OnPropertyChanged("TopMargin");
            }
        }
        public double PaperHeight
        {
            get { return _PaperHeight; }
            set
            {
                _PaperHeight = value;
                OnPropertyChanged("PaperHeight");
            }
        }
        public double PaperWidth
        {
            get { return _PaperWidth; }
            set
            {
                _PaperWidth = value;
                OnPropertyChanged("PaperWidth");
            }
        }
        public double PrintSpeed
        {
            get { return _PrintSpeed; }
            set
            {
                _PrintSpeed = value;
                OnPropertyChanged("PrintSpeed");
            }
        }
        public string PrintDensity
        {
            get { return _PrintDensity; }
            set
            {
                _PrintDensity = value;
                OnPropertyChanged("PrintDensity");
            }
        }
        public string Sensor
        {
            get { return _Sensor; }
            set
            {
                _Sensor = value;
                OnPropertyChanged("Sensor");
            }
        }
        public string Offset
        {
            get { return _Offset; }
            set
            {
                _Offset = value;
                OnPropertyChanged("Offset");
            }
        }

    }
}
