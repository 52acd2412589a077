// Stand-in for the game engine: the save system. Headless, it reads and writes no storage device.
namespace Paris.Engine.Save
{
    public class SaveSystemBase
    {
        public static SaveSystemBase Singleton { get; } = new SaveSystemBase();

        /// <summary>True while a save is being read.</summary>
        public bool Loading { get; protected set; }
    }
}
