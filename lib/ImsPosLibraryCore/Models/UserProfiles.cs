using ImsPosLibraryCore.Helper;
using System.Collections.Generic;
using System.Linq;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of the USERPROFILES table, with the divisions the user may log into (userDivision holds
    /// their initials, separated by commas), the user's warehouse, the company and the user's menu
    /// rights. In the user
    /// settings the users form a tree: groups (TYPE "G": the roles) hold users (TYPE "A"), each
    /// naming its group in PARENT.
    /// </summary>
    public class UserProfiles : TreeNodeModel
    {
        public string UNAME { get; set; }

        /// <summary>The user's name (UNAME), as the vouchers record who entered or posted them.</summary>
        public string username => UNAME;

        public string PASSWORD { get; set; }
        public string ROLE { get; set; }
        public string userDivision { get; set; }
        public string userWarehouse { get; set; }
        public string TYPE { get; set; }
        public string PARENT { get; set; }
        public decimal DISLIMIT { get; set; }
        public string DESCRIPTION { get; set; }
        public string ACCOUNT { get; set; }
        public string email { get; set; }

        /// <summary>1 for a user who may no longer log in.</summary>
        public byte Discontinue { get; set; }

        /// <summary>The password as typed in the user settings; only its encryption (PASSWORD) is stored.</summary>
        public string FLATPASSWORD { get; set; }
        public Company CompanyInfo { get; set; }
        public List<MenuRight> MenuRights { get; set; } = new List<MenuRight>();
        public List<userRight> userRights { get; set; } = new List<userRight>();

        /// <summary>The user's rights on the entries of the bill screen's menu.</summary>
        public List<MenuRight> BillMenuRights { get; set; } = new List<MenuRight>();

        /// <summary>
        /// The initials in userDivision. Setting them writes userDivision: the division it names
        /// first (the default) stays first, then the given ones.
        /// </summary>
        public IEnumerable<string> divisions
        {
            get { return (userDivision ?? "").Split(',').Select(x => x.Trim()).Where(x => x != "").ToList(); }
            set { userDivision = string.Join(",", divisions.Take(1).Concat(value ?? Enumerable.Empty<string>()).Distinct()); }
        }

        public override string NodeID => UNAME;
        public override string NodeCode => UNAME;
        public override string NodeName => UNAME;
        public override string NodeAttr1 => ROLE;
        public override string ParentID => PARENT;
        public override bool IsGroup => TYPE == "G";
    }
}
