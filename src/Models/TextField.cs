/*
 * Holds one text element's state: literal Content, a Field string that is cleared whenever
 * IsVariable is set false, the font family, size, style and weight, the X and Y position, Rotation
 * and a MaxLength. Each setter stores its value and then calls OnPropertyChanged from BaseModel
 * with the property's name.
 */
using ImsPosLibraryCore.Helper;
using System.Windows;

namespace POS.Models
{
    public class TextField : BaseModel
    {
        /// <summary>
        /// FontFamily, Content and Field start as empty strings. FontFamily is stored as a name
        /// rather than as a WPF FontFamily object, while FontStyle and FontWeight use the WPF
        /// structs.
        /// </summary>
        private string _FontFamily = "";
        private string _Content = "";
        private string _Field = "";
        private double _X;
        private double _Y;
        private double _Rotation;
        private double _FontSize;
        /// <summary>
        /// MaxLength is only stored; nothing in this class trims Content or checks it against this
        /// length.
        /// </summary>
        private int _MaxLength;
        private FontStyle _FontStyle;
        private FontWeight _FontWeight;
        private bool _IsVariable;
        public bool IsVariable
        {
            get { return _IsVariable; }
            set
            {
                _IsVariable = value;
                // Turning IsVariable off clears Field through its setter, so Field can go from its
                // initial empty string to null, and the Field notification is raised before the
                // IsVariable one. Setting true leaves Field as it was, so an earlier null stays
                // null.
                if (!value) Field = null;
                OnPropertyChanged("IsVariable");
            }
        }
        public string Field
        {
            get { return _Field; }
            set
            {
                _Field = value;
                OnPropertyChanged("Field");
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
        public FontWeight FontWeight
        {
            get { return _FontWeight; }
            set
            {
                _FontWeight = value;
                OnPropertyChanged("FontWeight");
            }
        }
        public FontStyle FontStyle
        {
            get { return _FontStyle; }
            set
            {
                _FontStyle = value;
                OnPropertyChanged("FontStyle");
            }
        }
        public string FontFamily
        {
            get { return _FontFamily; }
            set
            {
                _FontFamily = value;
                OnPropertyChanged("FontFamily");
            }
        }
        public int MaxLength
        {
            get { return _MaxLength; }
            set
            {
                _MaxLength = value;
                OnPropertyChanged("MaxLength");
            }
        }
        public double FontSize
        {
            get { return _FontSize; }
            set
            {
                _FontSize = value;
                OnPropertyChanged("FontSize");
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
