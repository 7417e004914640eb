/*
 * Holds a year and a month as bindable properties, each setter raising a change notification under
 * its own name; the empty constructor leaves both at zero.
 */
using System.Windows;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Dapper;

namespace POS.ViewModel.Configuration
{
    internal class vmSalesTarget : BaseViewModel
    {
        private int _Year;

        public int Year
        {
            get { return _Year; }
            set { _Year = value; OnPropertyChanged("Year"); }
        }


        private int _Month;

        public int Month
        {
            get { return _Month; }
            set { _Month = value; OnPropertyChanged("Month"); }
        }

        public vmSalesTarget()
        {
        }
    }
}
