// Stand-in for the game engine: helper functions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Paris.Engine.Helper
{
    public static class Helpers
    {
        /// <summary>Finds a type by its assembly-qualified or full name in the loaded assemblies; null when none has it.</summary>
        public static Type GetType(string typeName)
        {
            Type type = Type.GetType(typeName);
            if (type != null)
                return type;

            string fullName = typeName.Split(',')[0].Trim();
            return AppDomain.CurrentDomain.GetAssemblies()
                .Select(assembly => assembly.GetType(fullName))
                .FirstOrDefault(found => found != null);
        }
            /// <summary>Puts the items in a random order (Fisher-Yates), drawing from the randomizer.</summary>
        public static void Shuffle<T>(this IList<T> list, Random randomizer)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = randomizer.Next(i + 1);
                T item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }

        /// <summary>Removes the first item and answers it.</summary>
        public static T PopFront<T>(this List<T> list)
        {
            T item = list[0];
            list.RemoveAt(0);
            return item;
        }

        /// <summary>Cuts the list to the size, or fills it up to the size with the value.</summary>
        public static void Resize<T>(this List<T> list, int size, T value)
        {
            if (list.Count > size)
                list.RemoveRange(size, list.Count - size);
            while (list.Count < size)
                list.Add(value);
        }

        /// <summary>The item at the index, or the type's default when the index is outside the list.</summary>
        public static T ValueOrDefault<T>(this IList<T> list, int index)
        {
            return list != null && index >= 0 && index < list.Count ? list[index] : default(T);
        }

        /// <summary>Whether every bit of the flag is set in the value (flags of two enums naming the same bits compare by number).</summary>
        public static bool HasBit(this Enum value, Enum flag)
        {
            long bits = Convert.ToInt64(flag);
            return (Convert.ToInt64(value) & bits) == bits;
        }
    }
}
