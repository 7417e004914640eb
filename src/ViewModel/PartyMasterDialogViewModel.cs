/*
 * Extends the party master view model for use in a dialog. It builds the base with false for
 * loadTree, then fills PartyGroupList with the party group accounts so the dialog can offer them.
 */
using ImsPosLibraryCore.Models;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using ImsPosLibraryCore.Helper;

namespace POS.ViewModel
{
  public class PartyMasterDialogViewModel:PartyMasterViewModel
  {
        public PartyMasterDialogViewModel():base(false)
        {
            // Runs after the base constructor, so the lookup lists the base loads are already set
            // when the group list is queried.
            LoadPartyGroupList();
        }

        ObservableCollection<Account> _PartyGroupList;
        public ObservableCollection<Account> PartyGroupList
        {
            get
            {
                return _PartyGroupList;
            }
            set
            {
                _PartyGroupList = value;
                OnPropertyChanged("PartyGroupList");
            }
        }
        private void LoadPartyGroupList()
        {
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                // Group rows have TYPE 'G' and an ACID starting with 'PA', the same ACID prefix
                // that LoadTree in the base uses for its synthetic party root.
                var qry = @"SELECT * from RMD_ACLIST where TYPE = 'G' and LEFT(ACID,2)= 'PA'";
                var rqueryResultList =con.Query<NAccount>(qry);
                PartyGroupList = new ObservableCollection<Account>(rqueryResultList);
            }
        }
    }
}
