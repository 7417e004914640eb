/*
 * Supplies three fixed discount-status strings as an observable list, in the order they are added.
 */
using System.Collections.ObjectModel;

namespace POS.Repository
{
    class DicountRepository : ObservableCollection<string>
    {
        public DicountRepository()
        {
            Add("DISCOUNTABLE");
            Add("DISCOUNTED");
            Add("NONDISCOUNT");
        }
    }
}
