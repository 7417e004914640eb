using ImsPosLibraryCore.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace POS.Tests
{
    /// <summary>The menu names the screens are opened under (src/Menu.json).</summary>
    public class MenuNameTests
    {
        internal static string Src(string file)
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "POS.slnx")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "src", file);
        }

        private static List<FormMenu> Menu()
        {
            return JsonConvert.DeserializeObject<List<FormMenu>>(File.ReadAllText(Src("Menu.json")));
        }

        /// <summary>
        /// An .xml item list is imported only when the screen's MenuName is the one
        /// NewImportViewModels compares before sp_ImportItemFromXml; the screen is opened under
        /// its menu entry's name.
        /// </summary>
        [Fact]
        public void ItemListImportIsOpenedUnderTheNameItsXmlImportReads()
        {
            var code = File.ReadAllText(Src("ViewModel/NewImportViewModels.cs"));
            var name = Regex.Match(code, "MenuName == \"([^\"]+)\"\\)\\s*\\{\\s*scom.CommandText = \"sp_ImportItemFromXml\"").Groups[1].Value;
            var entry = Assert.Single(Menu(), x => x.FORMPATH == "POS.UserInterfaces.ItemListImport, POS");
            Assert.Equal(name, entry.MENUNAME);
        }

        /// <summary>Rights and the screens' own checks go by MENUNAME, so one name opens one screen.</summary>
        [Fact]
        public void EveryMenuNameIsGivenOnce()
        {
            Assert.Empty(Menu().GroupBy(x => x.MENUNAME).Where(g => g.Count() > 1).Select(g => g.Key));
        }
    }
}
