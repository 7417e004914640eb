using System.Collections.Generic;
using System.Dynamic;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>
    /// A dynamic object over a dictionary: each key reads as a member of that name, and the keys
    /// are its member names (so it serializes to JSON as an object with those properties).
    /// </summary>
    public class MyDynObject : DynamicObject
    {
        private readonly Dictionary<string, object> values;

        public MyDynObject(Dictionary<string, object> values)
        {
            this.values = values;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            return values.TryGetValue(binder.Name, out result);
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return values.Keys;
        }
    }
}
