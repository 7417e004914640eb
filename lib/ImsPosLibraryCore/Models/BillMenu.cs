using System;
using System.Collections.Generic;
using System.IO;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// An entry of the bill screen's menu, on which users are given rights as on the screens'
    /// menu. BillMenuList is read once from BillMenu.json beside the program.
    /// </summary>
    public class BillMenu : FormMenu
    {
        public static string BillMenuFile = Path.Combine(AppContext.BaseDirectory, "BillMenu.json");

        private static List<BillMenu> _BillMenuList;
        public static List<BillMenu> BillMenuList
        {
            get
            {
                if (_BillMenuList == null)
                    _BillMenuList = ReadMenuFile<BillMenu>(BillMenuFile);
                return _BillMenuList;
            }
        }
    }
}
