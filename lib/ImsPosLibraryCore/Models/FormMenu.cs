using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// An entry of the register of screens. MENUNAME is the node id that children name as PARENT;
    /// FORMPATH names the screen's type ("Namespace.Type, POS") and REPORTNAME its report.
    /// MenuList is read once from Menu.json beside the program.
    /// </summary>
    public class FormMenu
    {
        public string MENUNAME { get; set; }
        public string PARENT { get; set; }
        public int MENUINDEX { get; set; }
        public string FORMPATH { get; set; }
        public string REPORTNAME { get; set; }

        public static string MenuFile = Path.Combine(AppContext.BaseDirectory, "Menu.json");

        private static List<FormMenu> _MenuList;
        public static List<FormMenu> MenuList
        {
            get
            {
                if (_MenuList == null)
                    _MenuList = ReadMenuFile<FormMenu>(MenuFile);
                return _MenuList;
            }
        }

        /// <summary>The entries of a menu file; none when the file is missing.</summary>
        protected static List<T> ReadMenuFile<T>(string file)
        {
            return File.Exists(file) ? JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(file)) ?? new List<T>() : new List<T>();
        }
    }
}
