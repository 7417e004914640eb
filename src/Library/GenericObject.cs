/*
 * Holds an observable list of name/value properties. The constructor appends the given properties
 * in argument order, and callers change the list later through the exposed collection.
 */
using System.Collections.ObjectModel;

namespace POS.Library
{
    public class GenericObject
    {
        private readonly ObservableCollection<GenericProperty> properties = new ObservableCollection<GenericProperty>();

        public GenericObject(params GenericProperty[] properties)
        {
            foreach (GenericProperty p in properties)
            {
                Properties.Add(p);
            }
        }

        public ObservableCollection<GenericProperty> Properties
        {
            get { return properties; }
        }
    }
}
