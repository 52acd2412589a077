// Stand-in for the game engine: the base of the global settings (engine's and game's). The engine
// creates one of each at start; the settings files are editor content that is not here, so each
// keeps the values its class starts with.
using System;
using System.Linq;
using System.Reflection;

namespace Paris.Engine.Data
{
    public class GlobalSettings
    {
        /// <summary>Creates every kind of global settings found in the loaded assemblies.</summary>
        public static void LoadAll()
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(type => type != null).ToArray();
                }

                foreach (Type type in types.Where(type => type.IsSubclassOf(typeof(GlobalSettings)) && !type.IsAbstract && !type.ContainsGenericParameters))
                    Activator.CreateInstance(type);
            }
        }
    }
}
