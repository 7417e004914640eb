/*
 * Backs a WPF window defined in XAML and adds cloning: the constructor loads the markup, and Clone
 * returns a MemberwiseClone shallow copy.
 */
using ExtendedComboBox;
using System;
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Party_Ledger.xaml
    /// </summary>
    public partial class Party_Ledger : Window, ICloneable
    {
        public Party_Ledger()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The copy is shallow, so the clone shares every referenced object, including named
        /// controls, with the original window.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

}
