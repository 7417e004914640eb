/*
 * Snapshots StaticCollection.DivisionList into an observable list when constructed.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.ObjectModel;

namespace POS.Repository
{
    public class DivisionRepository : ObservableCollection<object>
    {
        public DivisionRepository()
        {
            // The typed foreach casts each element to TDivision, so a non-TDivision element
            // throws.
            foreach (TDivision div in StaticCollection.DivisionList)
            {
                Add(div);
            }
        }
    }
}
