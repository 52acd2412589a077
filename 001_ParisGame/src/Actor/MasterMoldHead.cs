using Paris.Engine.GameObject;

namespace Paris.Game.Actor
{
    /// <summary>
    /// The head of the Master Mold boss; it has no settings beyond the animated object's.
    /// </summary>
    public class MasterMoldHead : AnimatedGameObject
    {    }
}
