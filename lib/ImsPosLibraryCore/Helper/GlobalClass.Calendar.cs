using System;
using System.Collections.Generic;
using System.Linq;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>The months of the Bikram Sambat year, numbered 1 (Baisakh) to 12 (Chaitra).</summary>
    public enum NepaliMonth { Baisakh = 1, Jestha, Asar, Shrawan, Bhadra, Asoj, Kartik, Mangsir, Poush, Magh, Falgun, Chaitra }

    /// <summary>The months of the AD year, numbered 1 (January) to 12 (December).</summary>
    public enum EnglishMonth { January = 1, February, March, April, May, June, July, August, September, October, November, December }

    public static partial class GlobalClass
    {
        /// <summary>The BS calendar; Calendar[adDate] is the BS date as dd/MM/yyyy.</summary>
        public static BsCalendar Calendar { get; } = new BsCalendar();

        /// <summary>The BS date of an AD date as dd/MM/yyyy; throws outside the calendar's years.</summary>
        public static string GetBSDate(DateTime adDate)
        {
            return Calendar[adDate];
        }

        /// <summary>
        /// The AD date of a BS date written dd/MM/yyyy (or yyyy/MM/dd; "-" and "." also separate);
        /// null for text that is not a date of the calendar.
        /// </summary>
        public static DateTime? GetAdDate(string bsDate)
        {
            var parts = (bsDate ?? "").Split(new[] { '/', '-', '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 3 || !parts.All(p => int.TryParse(p.Trim(), out _)))
                return null;
            var n = parts.Select(p => int.Parse(p.Trim())).ToArray();
            bool yearFirst = parts[0].Trim().Length == 4;
            try
            {
                return Calendar.ToAd(yearFirst ? n[0] : n[2], n[1], yearFirst ? n[2] : n[0]);
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }
        }

        /// <summary>The last day (number of days) of a BS month.</summary>
        public static int GetNepaliDate(int year, int month)
        {
            return Calendar.DaysInMonth(year, month);
        }

        public static IEnumerable<NepaliMonth> GetNepaliMonthList()
        {
            return Enum.GetValues(typeof(NepaliMonth)).Cast<NepaliMonth>();
        }

        public static IEnumerable<EnglishMonth> GetMonthList()
        {
            return Enum.GetValues(typeof(EnglishMonth)).Cast<EnglishMonth>();
        }
    }
}
