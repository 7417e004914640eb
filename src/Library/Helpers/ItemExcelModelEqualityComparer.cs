/*
 * Treats two ExcelFormatModel rows as equal when their group, category, item code and description
 * fields match, ignoring case.
 */
using POS.Models;
using System;
using System.Collections.Generic;

namespace POS.Library.Helpers
{
    public class ItemExcelModelEqualityComparer : IEqualityComparer<ExcelFormatModel>
    {
        /// <summary>
        /// A shared instance for calls that take a comparer, such as Distinct.
        /// </summary>
        public static ItemExcelModelEqualityComparer Instance = new ItemExcelModelEqualityComparer();
        public bool Equals(ExcelFormatModel x, ExcelFormatModel y)
        {
            // Each field is compared only when at least one side has a value, so two nulls skip it
            // and a value against null fails. For example, "Food" against "FOOD" passes, but
            // "Food" against null returns false.
            if(x.MainGroup != null || y.MainGroup != null)
            {
                // The static string.Equals handles a null on either side.
                if (string.Equals(x.MainGroup, y.MainGroup, StringComparison.OrdinalIgnoreCase) == false)
                    return false;
            }

            if(x.MainCategory != null || y.MainCategory != null)
            {
                if (string.Equals(x.MainCategory, y.MainCategory, StringComparison.OrdinalIgnoreCase) == false)
                    return false;
            }

            if (x.SubCategory != null || y.SubCategory != null)
            {
                if (string.Equals(x.SubCategory, y.SubCategory, StringComparison.OrdinalIgnoreCase) == false)
                    return false;
            }

            if (x.SuperCategory != null || y.SuperCategory != null)
            {
                if (string.Equals(x.SuperCategory, y.SuperCategory, StringComparison.OrdinalIgnoreCase) == false)
                    return false;
            }

            if (x.ItemCode != null || y.ItemCode != null)
            {
                if (string.Equals(x.ItemCode, y.ItemCode, StringComparison.OrdinalIgnoreCase) == false)
                    return false;
            }

            if (x.ItemDescription != null || y.ItemDescription != null)
            {
                if (string.Equals(x.ItemDescription, y.ItemDescription, StringComparison.OrdinalIgnoreCase) == false)
                    return false;
            }

            return true;
        }

        public int GetHashCode(ExcelFormatModel obj)
        {
            // Every object hashes to 0, so hashed collections put all rows in one bucket and leave
            // every decision to Equals.
            return 0;
        }
    }
}
