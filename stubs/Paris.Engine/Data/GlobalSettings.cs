// Stand-in for the game engine: the base of the global settings (engine's and game's). The engine
// creates one of each at start. A settings file shipped as Content/Data/<class name>.json beside the
// program gives the values it holds; every other value, and every settings class without a file, keeps
// the value its class starts with.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace Paris.Engine.Data
{
    public class GlobalSettings
    {
        /// <summary>Creates every kind of global settings found in the loaded assemblies, each read from its shipped file when there is one.</summary>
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
                {
                    string path = Path.Combine(AppContext.BaseDirectory, "Content", "Data", type.Name + ".json");
                    if (File.Exists(path))
                        JsonSerializer.Deserialize(File.ReadAllText(path), type);
                    else
                        Activator.CreateInstance(type);
                }
            }
        }
    }
}
