/*
 * Converts a dynamic import value that is a DateTime, an OLE Automation day count or a string into
 * a DateTime, or returns DateTime.MinValue otherwise.
 */
using System;
using ImsPosLibrary.Helpers;

namespace POS.Library
{
    public partial class ucEntryPartViewModel : BaseViewModel
    {
        private DateTime GetDate(dynamic date)
        {
            if (date != null)
            {
                if (date is DateTime) { return date; }
                // OA dates count days from 30 December 1899, so 1.5 is noon on 31 December 1899.
                if (date is double) { return DateTime.FromOADate(date); }
                if (date is string) { return Convert.ToDateTime(date); }
            }
            return DateTime.MinValue;
        }
    }


}
