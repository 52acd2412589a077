// Stand-in for the game engine: the base of a player's save; the game derives its own.
namespace Paris.Engine.Save
{
    public class PlayerSave
    {
        /// <summary>Writes the save's state to the log (for debugging).</summary>
        public virtual void LogDump()
        {
        }
    }
}
