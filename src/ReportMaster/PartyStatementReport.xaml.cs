/*
 * Code-behind for a WPF window that loads its XAML layout and implements ICloneable with a shallow
 * memberwise copy, whose fields still refer to the original's objects.
 */
using ExtendedComboBox;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{ 
    public partial class Party_Statement : Window, ICloneable
    {
        public Party_Statement()
        {
            InitializeComponent();
        }
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
