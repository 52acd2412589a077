// Stand-in for the game engine: shows a property in the editor only while a static predicate
// (named by its full path, taking the edited object) answers true, or false when inverted.
using System;

namespace Paris.Engine.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class ConditionalPropertyAttribute : Attribute
    {
        public ConditionalPropertyAttribute(string predicatePath, bool invert = false, string propertyName = null)
        {
            PredicatePath = predicatePath;
            Invert = invert;
            PropertyName = propertyName;
        }

        public string PredicatePath { get; private set; }

        public bool Invert { get; private set; }

        public string PropertyName { get; private set; }
    }
}
