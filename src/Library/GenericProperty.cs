/*
 * Pairs a name fixed at construction with a value that any caller may replace.
 */
namespace POS.Library
{
    public class GenericProperty
    {
        public GenericProperty(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; set; }
    }
}
