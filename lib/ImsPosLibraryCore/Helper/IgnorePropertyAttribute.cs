using System;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>
    /// Marks a property that is view state, not a column: code that maps a model onto a table
    /// leaves out the properties for which Ignore is true.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnorePropertyAttribute : Attribute
    {
        public bool Ignore { get; }

        public IgnorePropertyAttribute(bool ignore)
        {
            Ignore = ignore;
        }
    }
}
