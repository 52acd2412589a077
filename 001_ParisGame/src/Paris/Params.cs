using Paris;
using System;
using System.ComponentModel.DataAnnotations;

namespace Paris
{
    /// <summary>
    /// Marks a value with the enum type that lists its options.
    /// </summary>
    public class ParamOptionsAttribute : System.Attribute
    {
        /// <summary>
        /// enumType is stored as given, without checking that it is an enum.
        /// </summary>
        public ParamOptionsAttribute(Type enumType)
        {
            OptionType = enumType;
        }
        /// <summary>
        /// A public setter lets attribute usages also assign this by name.
        /// </summary>
        public Type OptionType { get; set; }
    }

    class Params
    {
       
    }
}
