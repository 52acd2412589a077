// Stand-in for the game engine: helper functions.
using System;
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
    }
}
