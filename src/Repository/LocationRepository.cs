/*
 * Loads the LOCATION rows of type Shelf, sorted by name, into an observable Location list once,
 * when constructed.
 */
using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.ObjectModel;
using System.Data.SqlClient;

namespace POS.Repository
{
    public class LocationRepository : ObservableCollection<Location>
    {
        public LocationRepository()
        {
            using (var cn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                // Dapper maps the six selected columns to Location members by name, and opens the
                // closed connection itself; unselected members keep defaults.
                var location = cn.Query<Location>("SELECT NAME,REMARKS,PARENT,TYPE,Warehouse,Description FROM LOCATION WHERE TYPE='Shelf' ORDER BY NAME");
                foreach (var item in location)
                {
                    Add(item);
                }
            }
        }
    }
}
