using System;
using System.Windows;
using System.Windows.Controls;

namespace POS.Controls
{
    public partial class ucNumPad : UserControl
    {
        NumPadViewModel _DataContext;

        NumPadViewModel DC { get { return _DataContext; } }

        /// <summary>
        /// Gets the current control input as a string
        /// </summary>
        public string InputText
        {
            get { return _DataContext.InputText; }
        }

        /// <summary>
        /// Sets the desired input type that should be returned.
        /// </summary>
        public Type ExpectedType
        {
            set { DC.ExpectedType = value; }            
        }

        public ucNumPad()
        {
            InitializeComponent();
            // The control creates its own view model. A DataContext set from outside replaces it
            // for bindings, but InputText and ExpectedType still use this instance.
            DataContext = _DataContext = new NumPadViewModel();
        }
    }
}
