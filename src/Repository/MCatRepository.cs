/*
 * Fills an observable list with the MENUCAT value of every MCAT row, read once at construction, in
 * no set order.
 */
using Dapper;
using ImsPosLibraryCore.Helper;
using System.Collections.ObjectModel;
using System.Data.SqlClient;

namespace POS.Repository
{
   internal class MCatRepository : ObservableCollection<object>
    {
        public MCatRepository()
        {
            using (var cn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                var list = cn.Query<dynamic>("SELECT MENUCAT FROM MCAT");
                foreach (var item in list)
                {
                    // Only the column value is stored, not the row, so consumers get plain values.
                    Add(item.MENUCAT);
                }
            }
        }

    }
}
