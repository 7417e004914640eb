using System.Collections.Generic;
using System.Linq;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of the USERPROFILES table, with the divisions the user may log into (userDivision holds
    /// their initials, separated by commas), the company and the user's menu rights.
    /// </summary>
    public class UserProfiles
    {
        public string UNAME { get; set; }
        public string PASSWORD { get; set; }
        public string ROLE { get; set; }
        public string userDivision { get; set; }
        public Company CompanyInfo { get; set; }
        public List<MenuRight> MenuRights { get; set; } = new List<MenuRight>();

        public List<string> divisions
        {
            get { return (userDivision ?? "").Split(',').Select(x => x.Trim()).Where(x => x != "").ToList(); }
        }
    }
}
